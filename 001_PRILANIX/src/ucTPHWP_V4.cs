using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_V4. Carbon in the annual flows of the product groups from domestic harvest, in
    /// Gg C.
    /// </summary>
    public class ucTPHWP_V4 : ucTPHWPBase
    {
        public ucTPHWP_V4(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - V4")
        {
        }

        protected override bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            ws3D1_V4 worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws3D1_V4;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, hwpParameters);
            return true;
        }
    }
}
