/*
 * Edits the current country's HWP parameters as an eleven-row parameter and value table. LoadData
 * reads the parameters object and builds both this table and the approach list. Each committed
 * cell edit raises RowChanged, and its handler converts the value by row position into that same
 * object and saves it. OnLoad attaches the approach drop-down to the second row. The row order in
 * LoadData, the switch cases and the row index checked in OnLoad must stay in step.
 */
using System;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_Params: the country's harvested wood products parameters (starting year,
    /// approach, half-lives, carbon conversion factors, growth rate), one row per parameter; a
    /// changed value is saved through the HWP parameter provider at once.
    /// </summary>
    public class ucTPHWP_Params : ucTPHWPBase
    {
        private readonly UltraDropDown uddApproach = new UltraDropDown();
        /// <summary>
        /// Set by LoadData. The RowChanged handler writes into this object and saves it, so
        /// LoadData must run before any edit.
        /// </summary>
        private HWPParameters hwpParameters;

        public ucTPHWP_Params(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - Parameters")
        {
        }

        /// <summary>
        /// Shows the parameters of the country as name and value rows.
        /// </summary>
        protected override void LoadData()
        {
            hwpParameters = Data4HWPUC.HWPParameterProvider.GetHWPParameters(ShrItems.Country.Code);
            DataTable approaches = new DataTable();
            SqlParams.AddColumns(approaches, "id", typeof(int), "approach", typeof(string));
            Data4HWPUC.MngHwpApproach.LoopAndExecute((HWPApproach approach) => approaches.Rows.Add(approach.Id, approach.Approach));
            // Each approach row stores its id and displays its name, so the approach cell holds an
            // int id after a choice.
            uddApproach.DataSource = approaches;
            uddApproach.DisplayMember = "approach";
            uddApproach.ValueMember = "id";

            DataTable table = new DataTable("hwp_parameters");
            SqlParams.AddColumns(table, "parameter", typeof(string), "value", typeof(object));
            // Row positions are fixed, from index 0 (starting year) to index 10 (growth rate).
            // They match the cases in table_RowChanged and the index 1 check in OnLoad.
            table.Rows.Add(getText(937), hwpParameters.StartingYear);
            table.Rows.Add(getText(1609), hwpParameters.Approach);
            table.Rows.Add(getText(5148), hwpParameters.SolidWoodProductsHalfLife);
            table.Rows.Add(getText(5149), hwpParameters.PaperProductsHalfLife);
            table.Rows.Add(getText(5150), hwpParameters.CFSawnwood);
            table.Rows.Add(getText(5151), hwpParameters.CFWoodBasedPanels);
            table.Rows.Add(getText(5152), hwpParameters.CFPaperProcucts);
            table.Rows.Add(getText(5153), hwpParameters.CFCharcoal);
            table.Rows.Add(getText(5154), hwpParameters.CFBark);
            table.Rows.Add(getText(5155), hwpParameters.IncludeOtherIndustrialRoundwood);
            table.Rows.Add(getText(5156), hwpParameters.EstimatedHWPGrowthRate);
            // The rows start out unchanged, and the handler is attached only afterwards, so
            // building the table triggers no save.
            table.AcceptChanges();
            table.RowChanged += table_RowChanged;
            Grid.DataSource = null;
            Grid.DataSource = table;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "parameter", getText(5147), false);
            band.Columns["value"].Header.Caption = getText(NeutralTextId.Value);
        }

        /// <summary>
        /// Writes the changed value into the parameters and saves them; a value that does not
        /// convert is refused with the worksheet's message.
        /// </summary>
        private void table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Only edits of existing rows are handled; additions and commits pass through without
            // conversion or saving.
            if (e.Action != DataRowAction.Change) return;
            DataTable table = (DataTable)sender;
            object value = e.Row["value"];
            try
            {
                // The row's position selects the property. An index outside 0 to 10 matches no
                // case and falls through to the save with nothing changed.
                switch (table.Rows.IndexOf(e.Row))
                {
                    // A text such as "2x" throws FormatException here and ends in the catch block.
                    case 0: hwpParameters.StartingYear = Convert.ToInt16(value); break;
                    case 1: hwpParameters.Approach = Convert.ToInt32(value); break;
                    case 2: hwpParameters.SolidWoodProductsHalfLife = Convert.ToDouble(value); break;
                    case 3: hwpParameters.PaperProductsHalfLife = Convert.ToDouble(value); break;
                    case 4: hwpParameters.CFSawnwood = Convert.ToDouble(value); break;
                    case 5: hwpParameters.CFWoodBasedPanels = Convert.ToDouble(value); break;
                    case 6: hwpParameters.CFPaperProcucts = Convert.ToDouble(value); break;
                    case 7: hwpParameters.CFCharcoal = Convert.ToDouble(value); break;
                    case 8: hwpParameters.CFBark = Convert.ToDouble(value); break;
                    // Convert.ToBoolean accepts text such as "True" or "false"; the strings "yes"
                    // or "1" throw FormatException.
                    case 9: hwpParameters.IncludeOtherIndustrialRoundwood = Convert.ToBoolean(value); break;
                    case 10: hwpParameters.EstimatedHWPGrowthRate = Convert.ToDouble(value); break;
                }
            }
            catch (FormatException)
            {
                System.Windows.Forms.MessageBox.Show(getText(1559), getText(122),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                // Returning skips SaveChanges, so a value that fails conversion is never saved.
                return;
            }
            // Every accepted edit saves the whole parameters object at once; there is no separate
            // save step.
            Data4HWPUC.HWPParameterProvider.SaveChanges(hwpParameters);
        }

        /// <summary>
        /// The approach is chosen from the list.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The check for row index 1 ties the drop-down to the approach row, which LoadData
            // adds second.
            grid.InitializeRow += (sender, args) =>
            {
                if (args.Row.Index == 1)
                    args.Row.Cells["value"].ValueList = uddApproach;
            };
        }
    }
}
