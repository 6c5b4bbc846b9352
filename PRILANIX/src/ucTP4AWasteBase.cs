using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// Frame of the 4.A solid waste disposal views whose rows the worksheet computes year by year
    /// from the waste parameters (as in ucTP4A_HWP): the worksheet fills the shared worksheet table
    /// and the grid shows it.
    /// </summary>
    public class ucTP4AWasteBase : ucTPWorksheetBase, IWasteWorksheetUC, IWindowOperation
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

        public IUCWindowManager UCWindowMng { get; set; }

        /// <summary>
        /// Shows the rows only when the country's waste parameters are saved; otherwise asks, as
        /// ucTP4A_HWP does, whether to switch to the waste parameters.
        /// </summary>
        public override void OnUCActivate()
        {
            Grid.DataSource = null;
            if (Data4WasteUC.WasteParameterProvider.GetWasteParameters(ShrItems.Country.Code).Loaded)
                base.OnUCActivate();
            else if (MessageBox.Show(getText(1017), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                MessageBox.Show(getText(1018), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            else if (UCWindowMng != null)
                UCWindowMng.SwitchToUCWindow(ShrItems.IpccCategory.IpccCode, "waste_parameters");
        }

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

        /// <summary>
        /// Text ids of the column headers of the year tables of 4.A (activity data, results, stored carbon).
        /// </summary>
        private static readonly Dictionary<string, int> Captions = new Dictionary<string, int>
        {
            { "year", 259 }, { "population", 5200 }, { "waste_per_capita", 5201 }, { "total_msw", 5202 },
            { "perc_to_swds", 5203 }, { "food", 976 }, { "garden", 952 }, { "paper", 948 }, { "wood", 977 },
            { "textile", 949 }, { "nappies", 979 }, { "other", 5204 }, { "gdp", 5205 }, { "waste_gen_rate", 5206 },
            { "total_industrial", 5207 }, { "documentation", 484 }, { "bulk_msw", 5208 }, { "sludge", 954 },
            { "industrial", 955 }, { "recovery", 5209 }, { "msw", 1007 }, { "c_industry", 1008 },
            { "paper_industry", 1009 }, { "wood_industry", 1010 }, { "long_term_c", 1011 }, { "long_term_c_acc", 1012 }
        };

        /// <summary>
        /// Gives the band's columns their headers (the row label column none; stored C in Gg).
        /// </summary>
        protected void SetCaptions(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
                if (column.Key == "row_label")
                    column.Header.Caption = "";
                else if (Captions.ContainsKey(column.Key))
                    column.Header.Caption = getText(Captions[column.Key]) + (column.Key.StartsWith("long_term_c") ? " [Gg]" : "");
        }
    }
}
