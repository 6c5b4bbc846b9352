using MimeVex.Common.Events;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// Frame of the harvested wood products views: the worksheet computes its rows from the
    /// country's HWP parameters (IHWPWorksheetUC) and the grid shows them read-only, one row per
    /// year.
    /// </summary>
    public class ucTPHWPBase : ucTPWorksheetBase, IHWPWorksheetUC
    {
        /// <summary>
        /// Designer support.
        /// </summary>
        public ucTPHWPBase()
        {
        }

        public ucTPHWPBase(IEventDistributor eventDistributor, string sheet)
            : base(eventDistributor, "Agriculture, Forestry, and Other Land Use", sheet)
        {
            Category = "Other";
        }

        public IData4HWPUC Data4HWPUC { get; set; }

        protected override bool AllowRowEdit { get { return false; } }

        /// <summary>
        /// Lets the worksheet fill the shared worksheet table and binds it.
        /// </summary>
        protected override void LoadData()
        {
            IpccDataTable table = Utilities.Instance.DataTable;
            if (!FillTable(table, Data4HWPUC.HWPParameterProvider.GetHWPParameters(ShrItems.Country.Code)))
                return;
            Grid.DataSource = null;
            Grid.DataSource = table;
            Data4UC.FillData(Data4UC.GetWorksheet(ShrItems.Worksheet));
        }

        /// <summary>
        /// Fills the table; false when there is nothing to show.
        /// </summary>
        protected virtual bool FillTable(IpccDataTable table, HWPParameters hwpParameters)
        {
            return false;
        }

        /// <summary>
        /// The computed values cannot be edited.
        /// </summary>
        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
            {
                column.CellActivation = Activation.NoEdit;
                if (column.Key == "row_type")
                    column.Hidden = true;
                // The year tables have many columns: each stays wide enough to read.
                column.MinWidth = 80;
            }
        }
    }
}
