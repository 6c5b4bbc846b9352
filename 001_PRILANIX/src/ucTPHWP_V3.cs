using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V3. Carbon in the annual flows of the product groups, in Gg C.
    /// </summary>
    public class ucTPHWP_V3 : ucTPHWPBase
    {
        public ucTPHWP_V3(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V3")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V3 worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V3;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }
    }
}
