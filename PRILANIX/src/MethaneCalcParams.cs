/*
 * Holds the inputs for one waste component's decay-based methane calculation, plus factors derived
 * from them. The constructor copies the shared DOCf, CH4 fraction and delay time from
 * WasteParameters. It then picks DOC and k by the component's Id, and reads the process start from
 * the component for the country held in SharedItems.
 */
using System;

namespace PRILANIX
{
    public class MethaneCalcParams
    {
        #region genParams

        public double DOC { get; set; }
        public double DOCf { get; set; }
        public double k { get; set; }
        /// <summary>
        /// Half-life from the rate, e.g. k = 0.0693 gives h ≈ 10; k = 0 gives positive infinity
        /// rather than an exception.
        /// </summary>
        public double h { get { return Math.Log(2) / k; } }
        public double exp1 { get { return Math.Exp(-k); } }
        public int ProcessStart { get; set; }
        public double DelayTime { get; set; }
        public double exp2
        {
            get
            {
                // A delay of 6 or less measures from ProcessStart to 13, otherwise to 25, in
                // twelfths. For example, ProcessStart 7 gives 0.5 or 1.5 respectively.
                if (DelayTime <= 6)
                    return Math.Exp(-k * ((13 - ProcessStart) / 12.0));
                else
                    return Math.Exp(-k * ((25 - ProcessStart) / 12.0));
            }

        }
        public double CH4Fraction { get; set; }
        #endregion
        public MethaneCalcParams(WasteParameters wasteParams, WasteCompositionComponent wasteComponent)
        {
            DOCf = wasteParams.DOCf;
            CH4Fraction = wasteParams.CH4Fraction;
            DelayTime = wasteParams.DelayTime;
            // SharedItems.Instance.Country must already be set when this object is built.
            ProcessStart = wasteComponent.GetProcessStart(SharedItems.Instance.Country);
            switch (wasteComponent.Id)
            {
                case 1:
                    DOC = wasteParams.DocPaperWaste;
                    k = wasteParams.MgrPaperWaste;
                    break;
                case 2:
                    DOC = wasteParams.DocTextilesWaste;
                    k = wasteParams.MgrTextilesWaste;
                    break;
                case 3:
                    DOC = wasteParams.DocFoodWaste;
                    k = wasteParams.MgrFoodWaste;
                    break;
                case 4:
                    DOC = wasteParams.DocWoodWaste;
                    k = wasteParams.MgrWoodWaste;
                    break;
                case 5:
                    DOC = wasteParams.DocGardenWaste;
                    k = wasteParams.MgrGardenWaste;
                    break;
                case 6:
                    DOC = wasteParams.DocNappiesWaste;
                    k = wasteParams.MgrNappiesWaste;
                    break;
                case 12:
                    DOC = wasteParams.DocIndustrialWaste;
                    k = wasteParams.MgrIndustrialWaste;
                    break;
                case 13:
                    DOC = wasteParams.DocSludgeWaste;
                    k = wasteParams.MgrSludgeWaste;
                    break;
                case 17:
                    DOC = wasteParams.DocBulkMSW;
                    k = wasteParams.MgrBulkMSW;
                    break;
                // Ids without a case get DOC and k of zero, so exp1 and exp2 become 1 and h
                // becomes infinite.
                default:
                    DOC = 0;
                    k = 0;
                    break;
            }
        }
    }
}
