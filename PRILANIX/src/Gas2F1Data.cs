/*
 * Holds the per country, IPCC category and gas parameters for 2F1 calculations: intro year, growth
 * rate, lifetime, emission factor and destroyed share. The key constructor stores the three keys
 * and then calls Load, which reads one row of gas_2F1_data. The XML constructor fills the same
 * fields from child elements and does not use the database. Save writes the fields back by
 * updating the row and inserting one when nothing was updated, and ToXmlElement produces elements
 * with the names the XML constructor reads. Every database and XML operation first checks that all
 * three keys are set.
 */
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Xml;

using static PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>
    /// Class wrapping the data needed to perform tier-2 calculations for category 2F1-F-gases/emissions from refrigeraiton and air conditioning, which are
    /// unique for each country, gas and equipment
    /// </summary>
    public class Gas2F1Data : IGas2FData
    {

        #region Properties

        /// <summary>
        /// Assumed growth rate
        /// </summary>
        public double GrowthRate
        {
            get;
            set;
        }

        /// <summary>
        /// Assumed lifetime (years)
        /// </summary>
        public short Lifetime
        {
            get;
            set;
        }

        /// <summary>
        /// National estimated yearly emission factor (%) i.e. does not include the destruction factor  
        /// </summary>
        public double EmissionFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Percentile (%) of annual banked quatities assumed to be destroyed at decommissioning
        /// </summary>
        public double Destroyed
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance for the specified by the arg parameters
        /// It retrieves the data from the database.
        /// </summary>
        /// <param name="country"></param>
        /// <param name="ipccCategory"></param>
        /// <param name="gas"></param>
        public Gas2F1Data(Country country, IpccCategory ipccCategory, Gas gas)
        {
            // The keys have to be assigned before Load runs, because Load returns early with
            // zeroed fields if any of them is null.
            Country = country;
            IpccCategory = ipccCategory;
            Gas = gas;
            Load();
        }

        /// <summary>
        /// Creates an instance from arg data in XML format
        /// </summary>
        /// <param name="data"></param>
        public Gas2F1Data(XmlNodeList data)
        {
            // Nodes are matched by local name and any name not listed is ignored. A field whose
            // node is absent keeps its default: null for IntroYear and 0 for the others.
            foreach (XmlNode iter in data)
            {
                switch (iter.LocalName)
                {
                    case "countryCode":
                        Country = MngCountry.GetItem(iter.InnerText);
                        break;
                    case "ipccCode":
                        IpccCategory = MngIpccCategory.GetItem(iter.InnerText);
                        break;
                    case "gasId":
                        // The gas id text is parsed as a short and then looked up, so text that is
                        // not an integer throws a FormatException.
                        Gas = MngGas.GetItem(Convert.ToInt16(iter.InnerText));
                        break;
                    case "introYear":
                        // An element that has an attribute found under the name "xsi:nil" is
                        // skipped, which leaves IntroYear null. The numeric fields below handle
                        // this case the same way and stay at 0.
                        if (iter.Attributes["xsi:nil"] != null)
                        {
                            break;
                        }
                        IntroYear = Convert.ToInt16(iter.InnerText);
                        break;
                    case "growthRate":
                        if (iter.Attributes["xsi:nil"] != null)
                        {
                            break;
                        }
                        // Doubles are parsed with the invariant culture, so "0.5" gives the same
                        // result under any locale. This matches the invariant formatting used when
                        // writing.
                        GrowthRate = Convert.ToDouble(iter.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "lifetime":
                        if (iter.Attributes["xsi:nil"] != null)
                        {
                            break;
                        }
                        Lifetime = Convert.ToInt16(iter.InnerText);
                        break;
                    case "efValue":
                        if (iter.Attributes["xsi:nil"] != null)
                        {
                            break;
                        }
                        EmissionFactor = Convert.ToDouble(iter.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "destroyed":
                        if (iter.Attributes["xsi:nil"] != null)
                        {
                            break;
                        }
                        Destroyed = Convert.ToDouble(iter.InnerText, CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Helper properties

        /// <summary>
        /// The unit based (i.e. 1.00 = 100%) emission factor value 
        /// </summary>
        public double EmissionFactorFrac
        {
            // EmissionFactor is stored as a percentage, so for example 15 becomes 0.15.
            get { return EmissionFactor / 100.0; }
        }

        /// <summary>
        /// The unit based (i.e. 1.00 = 100%) destryed value 
        /// </summary>
        public double DestroyedFrac
        {
            // A stored value of 30 gives 0.3.
            get { return Destroyed / 100.0; }
        }

        #endregion

        #region Data for calculating stucture

        /// <summary>
        /// The needed Country
        /// </summary>
        public Country Country
        {
            get;
            set;
        }

        /// <summary>
        /// The needed IpccCategory
        /// </summary>
        public IpccCategory IpccCategory
        {
            get;
            set;
        }

        /// <summary>
        /// The needed Gas
        /// </summary>
        public Gas Gas
        {
            get;
            set;
        }

        /// <summary>
        /// The inventory year of introduction
        /// </summary>
        public short? IntroYear
        {
            get;
            set;
        }

        #endregion

        #region Load, Save, XmlElement

        /// <summary>
        /// Loads all the data from the database
        /// </summary>
        public void Load()
        {
            // initialize
            IntroYear = null;
            // Every field is reset first, so a missing row or a NULL column leaves the default
            // rather than a value from an earlier load.
            GrowthRate = 0.0;
            Lifetime = 0;
            EmissionFactor = 0.0;
            Destroyed = 0.0;

            // cannot load if the data for the ID is not set
            if (IpccCategory == null || Country == null || Gas == null)
            {
                // Returning here leaves all fields at the reset values.
                return;
            }

            // retrieve it from the database
            var cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader dbReader = null;

            // OleDb binds ? placeholders by position, not by name, so the parameters must be added
            // in the same order as the placeholders: country first, then IPCC code. The gas id is
            // written directly into the text.
            cmd.CommandText = "SELECT intro_year, growth_rate, " +
                "lifetime, ef_value, destroyed " +
                "FROM gas_2F1_data WHERE " +
                "country_code = ? AND " +
                "ipcc_code = ? AND " +
                "gas_id = " + Gas.Id.ToString();
            // A null code is sent as an empty string.
            cmd.Parameters.AddWithValue("@countryCode", Country.Code ?? string.Empty);
            cmd.Parameters.AddWithValue("@ipccCode", IpccCategory.IpccCode ?? string.Empty);

            dbReader = cmd.ExecuteReader();

            // Only the first matching row is read. If there is none, the fields keep their reset
            // values.
            if (dbReader.Read())
            {
                if (dbReader["intro_year"] != DBNull.Value)
                {
                    // The unboxing casts need the columns to come back as exactly short or double,
                    // otherwise they throw an InvalidCastException.
                    IntroYear = (short)dbReader["intro_year"];
                }

                if (dbReader["growth_rate"] != DBNull.Value)
                {
                    GrowthRate = (double)dbReader["growth_rate"];
                }

                if (dbReader["lifetime"] != DBNull.Value)
                {
                    Lifetime = (short)dbReader["lifetime"];
                }

                if (dbReader["ef_value"] != DBNull.Value)
                {
                    EmissionFactor = (double)dbReader["ef_value"];
                }

                if (dbReader["destroyed"] != DBNull.Value)
                {
                    Destroyed = (double)dbReader["destroyed"];
                }
            }

            dbReader.Close();
        }

        /// <summary>
        /// Saves all the data to the database
        /// </summary>
        public void Save()
        {
            // cannot save if the data for the ID is not set
            if (IpccCategory == null || Country == null || Gas == null)
            {
                return;
            }

            var cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            // try to update a record - if fails, insert a new one
            try
            {
                // Within the SET list a null IntroYear is written as SQL NULL. Doubles use
                // invariant formatting, so the decimal separator is always a point.
                cmd.CommandText = "UPDATE gas_2F1_data SET ";

                if (this.IntroYear != null)
                    cmd.CommandText += "intro_year = " + IntroYear.ToString() + ", ";
                else
                    cmd.CommandText += "intro_year = NULL, ";
                cmd.CommandText += "growth_rate = " + Utilities.ToCultureInvariantString(GrowthRate) + ", ";
                cmd.CommandText += "lifetime = " + Lifetime.ToString() + ", ";
                cmd.CommandText += "ef_value = " + Utilities.ToCultureInvariantString(EmissionFactor) + ", ";
                cmd.CommandText += "destroyed = " + Utilities.ToCultureInvariantString(Destroyed) + " ";
                cmd.CommandText += "WHERE ";
                cmd.CommandText += "gas_id = " + Gas.Id.ToString() + " AND ";
                // The placeholder order here, country then IPCC code, matches the order of the two
                // AddWithValue calls below.
                cmd.CommandText += "country_code = ? AND ";
                cmd.CommandText += "ipcc_code = ?";
                cmd.Parameters.AddWithValue("@countryCode", Country.Code ?? string.Empty);
                cmd.Parameters.AddWithValue("@ipccCode", IpccCategory.IpccCode ?? string.Empty);

                // If no row was affected, no record exists for this key. The INSERT reuses the
                // same command and its two parameters, and its two ? placeholders also appear in
                // the order country then IPCC code, so the existing bindings still line up.
                if (cmd.ExecuteNonQuery() == 0)
                {
                    cmd.CommandText = "INSERT INTO gas_2F1_data (gas_id, country_code, ipcc_code, intro_year, growth_rate, " +
                        "lifetime, ef_value, destroyed) VALUES (";
                    cmd.CommandText += Gas.Id.ToString() + ", ?, ?, ";
                    if (IntroYear != null)
                        cmd.CommandText += IntroYear.ToString() + ", ";
                    else
                        cmd.CommandText += "NULL" + ", ";
                    cmd.CommandText += Utilities.ToCultureInvariantString(GrowthRate) + ", " + Lifetime.ToString() + ", ";
                    cmd.CommandText += Utilities.ToCultureInvariantString(EmissionFactor) + ", ";
                    cmd.CommandText += Utilities.ToCultureInvariantString(Destroyed) + ")";

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns an instance of XmlElement representing this object
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns>The XmlElement describing this object</returns>
        public XmlElement ToXmlElement(XmlDocument xmlDoc)
        {
            // cannot create an element if the data for the ID is not set
            if (IpccCategory == null || Country == null || Gas == null)
            {
                // Callers get null instead of an element when any key is missing.
                return null;
            }

            // create all contained elements
            XmlElement gas2F1DataElem = null, elemDetail = null;
            // This is the XML Schema instance namespace, used for the nil attribute.
            const string attrNil = "http://www.w3.org/2001/XMLSchema-instance";

            // The child element names match the cases handled in the XML constructor, so this
            // output can be read back through it.
            gas2F1DataElem = xmlDoc.CreateElement("fGas2F1Data");

            elemDetail = xmlDoc.CreateElement("countryCode");
            elemDetail.InnerText = Country.Code;
            gas2F1DataElem.AppendChild(elemDetail);

            elemDetail = xmlDoc.CreateElement("ipccCode");
            elemDetail.InnerText = IpccCategory.IpccCode;
            gas2F1DataElem.AppendChild(elemDetail);

            elemDetail = xmlDoc.CreateElement("gasId");
            elemDetail.InnerText = Gas.Id.ToString();
            gas2F1DataElem.AppendChild(elemDetail);

            elemDetail = xmlDoc.CreateElement("introYear");
            if (IntroYear != null)
            {
                elemDetail.InnerText = IntroYear.ToString();
            }
            else
            {
                // A missing intro year is written as an empty element that has nil set to true.
                elemDetail.SetAttribute("nil", attrNil, "true");
            }
            gas2F1DataElem.AppendChild(elemDetail);

            elemDetail = xmlDoc.CreateElement("growthRate");
            if (IntroYear != null)
            {
                elemDetail.InnerText = Utilities.ToCultureInvariantString(GrowthRate);
            }
            else
            {
                elemDetail.SetAttribute("nil", attrNil, "true");
            }
            gas2F1DataElem.AppendChild(elemDetail);

            elemDetail = xmlDoc.CreateElement("lifetime");
            if (IntroYear != null)
            {
                elemDetail.InnerText = Lifetime.ToString();
            }
            else
            {
                elemDetail.SetAttribute("nil", attrNil, "true");
            }
            gas2F1DataElem.AppendChild(elemDetail);

            elemDetail = xmlDoc.CreateElement("efValue");
            if (IntroYear != null)
            {
                elemDetail.InnerText = Utilities.ToCultureInvariantString(EmissionFactor);
            }
            else
            {
                elemDetail.SetAttribute("nil", attrNil, "true");
            }
            gas2F1DataElem.AppendChild(elemDetail);

            elemDetail = xmlDoc.CreateElement("destroyed");
            if (IntroYear != null)
            {
                elemDetail.InnerText = Utilities.ToCultureInvariantString(Destroyed);
            }
            else
            {
                elemDetail.SetAttribute("nil", attrNil, "true");
            }
            gas2F1DataElem.AppendChild(elemDetail);

            return gas2F1DataElem;
        }

        #endregion
    }
}
