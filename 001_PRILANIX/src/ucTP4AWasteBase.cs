using System.Windows.Forms;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// Frame of the 4.A solid waste disposal views whose rows the worksheet computes year by year
    /// from the waste parameters (as in ucTP4A_HWP): the worksheet fills the shared worksheet table
    /// and the grid shows it.
    /// </summary>
    public class ucTP4AWasteBase : ucTPWorksheetBase, IWasteWorksheetUC
    {
        /// <summary>
        /// Designer support.
        /// </summary>
        public ucTP4AWasteBase()
        {
        }

        public ucTP4AWasteBase(IEventDistributor eventDistributor, string sheet)
            : base(eventDistributor, "Waste", sheet)
        {
        }

        public IData4WasteUC Data4WasteUC { get; set; }

        /// <summary>
        /// The rows are the years of the inventory period.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        /// <summary>
        /// Lets the worksheet fill the table for the country's waste parameters and binds it.
        /// </summary>
        protected override void LoadData()
        {
            IpccDataTable table = Utilities.Instance.DataTable;
            if (!FillTable(table, Data4WasteUC.WasteParameterProvider.GetWasteParameters(ShrItems.Country.Code)))
                return;
            Grid.DataSource = null;
            Grid.DataSource = table;
            Data4UC.FillData(Data4UC.GetWorksheet(ShrItems.Worksheet));
        }

        /// <summary>
        /// Fills the table; false when there is nothing to show.
        /// </summary>
        protected virtual bool FillTable(IpccDataTable table, WasteParameters wasteParameters)
        {
            return false;
        }
    }
}
