using System;
using System.Text;
using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// 
    /// </summary>
    public partial class Emission : IValueUnit<double>
    {
        /// <summary>
        /// 
        /// </summary>
        private SharedItems ShrItems { get; set; }      

        /// <summary>
        /// 
        /// </summary>
        public Gas Gas { get; private set; }
        
        /// <summary>
        /// 
        /// </summary>
        public NotationKey NotationKey { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        public Object Tag { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gas"></param>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        public Emission(Gas gas, double value, Unit unit, NotationKey nk)
        {
            this.ShrItems = SharedItems.Instance;

            this.Gas = gas;
            this.Value = value;
            this.Unit = unit;
            this.NotationKey = nk;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gasId"></param>
        /// <param name="data"></param>
        public Emission(short gasId, IDataRecord data)
        {
            this.ShrItems = SharedItems.Instance;

            this.Gas = Managers.MngGas.GetItem(gasId);
            // A NULL emissions value reads as 0, so a missing number cannot be told from a real
            // zero except through the notation key.
            this.Value = data["emissions"] != System.DBNull.Value ? Convert.ToDouble(data["emissions"]) : 0;
            this.Unit = UnitManager.Instance.getUnitInstance((short)data["em_unit_id"]);
            // A NULL notation key is looked up by the empty abbreviation, the same key the +
            // operator gives when keys mix.
            this.NotationKey = Managers.MngNK.GetItem("Abbr", data["e_nk"] == DBNull.Value ? string.Empty : (string)data["e_nk"]);
        }               

        //
        // Overload constructors
        //

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gas"></param>
        /// <param name="value"></param>
        /// <param name="unitID"></param>
        public Emission(Gas gas, double value, int unitID)            
            : this(gas, value, UnitManager.Instance.getUnitInstance(unitID), Managers.MngNK.GetItem((short)1))
        { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gasId"></param>
        /// <param name="value"></param>
        /// <param name="unitID"></param>
        public Emission(short gasId, double value, int unitID)
            : this(Managers.MngGas.GetItem(gasId), value, UnitManager.Instance.getUnitInstance(unitID), Managers.MngNK.GetItem((short)1))
        { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gasId"></param>
        /// <param name="value"></param>
        /// <param name="unitID"></param>
        public Emission(short gasId, double value, int unitID, string nkAbbr)
            : this(Managers.MngGas.GetItem(gasId), value, UnitManager.Instance.getUnitInstance(unitID), Managers.MngNK.GetItem("Abbr", nkAbbr))
        { }

        /// <summary>
        /// Constructs an emission with 0 emission value
        /// </summary>
        /// <param name="gas">The gas</param>
        /// <param name="unitAbbr">The unit Abbreviation, i.e. Mg, Gg etc</param>
        public Emission(Gas gas, string unitAbbr)
            : this(gas, 0.00, UnitManager.Instance.getUnitInstance(unitAbbr), Managers.MngNK.GetItem((short)1))
        { }

        /// <summary>
        /// Constructs an emission with 0 emission value
        /// </summary>
        /// <param name="gasId">The gas ID</param>
        /// <param name="unitAbbr">The unit Abbreviation, i.e. Mg, Gg etc</param>
        public Emission(short gasId, string unitAbbr)
            : this(Managers.MngGas.GetItem(gasId), 0.00, UnitManager.Instance.getUnitInstance(unitAbbr), Managers.MngNK.GetItem((short)1))
        { }

        /// <summary>
        /// Constructs an Emission instance with the given value.
        /// </summary>
        /// <param name="gas">The gas</param>
        /// <param name="value">The emission value</param>
        /// <param name="unitAbbr">The unit Abbreviation, i.e. Mg, Gg etc</param>
        public Emission(Gas gas, double value, string unitAbbr)
            : this(gas, value, UnitManager.Instance.getUnitInstance(unitAbbr), Managers.MngNK.GetItem((short)1))
        { }
        
        /// <summary>
        /// Constructs an Emission instance with the given value.
        /// </summary>
        /// <param name="gasId">The gas ID</param>
        /// <param name="value">The emission value</param>
        /// <param name="unitAbbr">The unit Abbreviation, i.e. Mg, Gg etc</param>
        public Emission(short gasId, double value, string unitAbbr)
            : this(Managers.MngGas.GetItem(gasId), value, UnitManager.Instance.getUnitInstance(unitAbbr), Managers.MngNK.GetItem((short)1))
        { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gas"></param>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        public Emission(Gas gas, double value, Unit unit)
            : this(gas, value, unit, Managers.MngNK.GetItem((short)1))
        {

        }

        public Emission(Gas gas, Unit unit)
            : this(gas, 0, unit, Managers.MngNK.GetItem((short)1))
        { }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Emission ToGg()
        {
            // The Gg copy is built with value 0 and then filled by converting this instance into
            // it; this instance is left as it was.
            Emission emissionGg = new Emission(this.Gas, UnitManager.Instance.getUnitInstance("Gg"));
            ValueUnitConvertor.Convert(this, emissionGg);
            return emissionGg;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gasId"></param>
        /// <returns></returns>
        public Emission ToGgCO2Equivalent(short gasId)
        {
            Emission em = ToGg();

            // This multiplies by the GWP of the gasId passed in, not of this.Gas, so passing a
            // different id gives a wrong CO2-equivalent value.
            em.Value *= ShrItems.GwpType.GetGwpValue(gasId);

            return em;
        }        

        /// <summary>
        /// 
        /// </summary>
        /// <param name="leftValue"></param>
        /// <param name="rightValue"></param>
        /// <returns></returns>
        public static Emission operator +(Emission leftValue, Emission rightValue)
        {
            // A null left side lets a running total start from null: null + x gives a copy of x. A
            // null right side throws.
            if (leftValue == null)
            {
                return new Emission(rightValue.Gas, rightValue.Value, rightValue.Unit, rightValue.NotationKey);
            }

            // Gases are compared by reference, so two Gas objects with equal data but different
            // instances cannot be added.
            if (leftValue.Gas != rightValue.Gas)
            {
                throw new ArgumentOutOfRangeException("Unable to sum emissions from different type of gases");
            }

            double resultValue = 0;

            if (rightValue.Unit == leftValue.Unit)
            {
                resultValue = leftValue.Value + rightValue.Value;
            }
            else
            {
                // The result keeps the left unit: the right value is converted into it before it
                // is added.
                resultValue = leftValue.Value + (ValueUnitConvertor.getConversionFactor(rightValue.Unit, leftValue.Unit) *
                    rightValue.Value);
            }

            // The result is "NE" only when both sides are "NE"; every other pairing, two equal
            // non-NE keys included, gives the empty key.
            NotationKey nk = Managers.MngNK.GetItem("Abbr", "NE");

            // if both notation keys are different
            if (leftValue.NotationKey != nk || leftValue.NotationKey != rightValue.NotationKey)
            {
                nk = Managers.MngNK.GetItem("Abbr", string.Empty);
            }

            return new Emission(leftValue.Gas, 
                resultValue, leftValue.Unit, nk);
        }

        /// <summary>
        /// 
        /// </summary>
        public double Value { set; get; }

        /// <summary>
        /// 
        /// </summary>
        public Unit Unit { set; get; }
    }
}
