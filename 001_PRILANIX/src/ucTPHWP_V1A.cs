using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V1A. Approach 1 (A): carbon inflow, outflow, stock and stock change of solid
    /// wood and paper products per year.
    /// </summary>
    public class ucTPHWP_V1A : ucTPHWPBase
    {
        public ucTPHWP_V1A(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V1A")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V1A worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V1A;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }
    }
}
