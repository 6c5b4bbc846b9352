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

        /// <summary>
        /// Column headers of the year tables of 4.A (activity data, results, stored carbon).
        /// </summary>
        private static readonly Dictionary<string, string> Captions = new Dictionary<string, string>
        {
            { "row_label", "" }, { "year", "Year" }, { "population", "Population [millions]" },
            { "waste_per_capita", "Waste per capita [t/cap/yr]" }, { "total_msw", "Total MSW [Gg]" },
            { "perc_to_swds", "% to SWDS" }, { "food", "Food" }, { "garden", "Garden" }, { "paper", "Paper" },
            { "wood", "Wood" }, { "textile", "Textiles" }, { "nappies", "Nappies" }, { "other", "Plastics, other inert" },
            { "gdp", "GDP [$ millions]" }, { "waste_gen_rate", "Waste generation rate [Gg/$m GDP/yr]" },
            { "total_industrial", "Total industrial waste [Gg]" }, { "documentation", "Documentation" },
            { "bulk_msw", "Bulk MSW" }, { "sludge", "Sewage sludge" }, { "industrial", "Industrial waste" },
            { "recovery", "Recovery [Gg]" }, { "msw", "MSW" }, { "c_industry", "Industrial waste" },
            { "paper_industry", "Paper (industrial)" }, { "wood_industry", "Wood (industrial)" },
            { "long_term_c", "Long-term stored C [Gg]" }, { "long_term_c_acc", "Accumulated stored C [Gg]" }, { "total", "Total [Gg]" }
        };

        /// <summary>
        /// Gives the band's columns their headers.
        /// </summary>
        protected static void SetCaptions(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
                if (Captions.ContainsKey(column.Key))
                    column.Header.Caption = Captions[column.Key];
        }
    }
}
