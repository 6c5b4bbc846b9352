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
        /// The computed values cannot be edited; the captions name the columns.
        /// </summary>
        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
            {
                column.CellActivation = Activation.NoEdit;
                if (column.Key == "row_type")
                    column.Hidden = true;
            }
            SetCaptions(band);
        }

        /// <summary>
        /// Words of the column keys of the HWP tables (a key is read part by part, e.g. sw_imp).
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> Words = new System.Collections.Generic.Dictionary<string, string>
        {
            { "hwp", "" }, { "year", "Year" }, { "tspan", "Time span" }, { "rw", "Roundwood" }, { "sw", "Sawnwood" },
            { "wbp", "Wood-based panels" }, { "pp", "Paper and paperboard" }, { "wp", "Wood pulp" }, { "ir", "Industrial roundwood" },
            { "oir", "Other industrial roundwood" }, { "chips", "Wood chips" }, { "char", "Charcoal" }, { "res", "Wood residues" },
            { "swp", "Solid wood" }, { "prod", "production" }, { "imp", "imports" }, { "exp", "exports" }, { "sc", "stock change" },
            { "rel", "relative" }, { "cons", "consumption" }, { "c", "C" }, { "app", "" }, { "af", "atmospheric flow" },
            { "sd", "simple decay" }, { "h", "harvest" }, { "r", "release" }, { "percentage", "%" }
        };

        /// <summary>
        /// Names the band's columns from their keys and keeps them wide enough to read.
        /// </summary>
        protected static void SetCaptions(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
            {
                System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
                foreach (string part in column.Key.Split('_'))
                {
                    string word = Words.ContainsKey(part) ? Words[part] : part;
                    if (word.Length > 0) words.Add(word);
                }
                string caption = string.Join(" ", words.ToArray());
                if (caption.Length > 0)
                    column.Header.Caption = char.ToUpper(caption[0]) + caption.Substring(1);
                column.MinWidth = 80;
            }
        }
    }
}
