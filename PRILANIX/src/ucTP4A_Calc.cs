/*
 * Shows the yearly decay table that ws4A_Calc fills for one waste component picked in a combo box.
 * The combo box is filled from the visible components of every composition type. Picking another
 * item calls LoadData again, and the base class passes the country's waste parameters to
 * FillTable. The grid shows the worksheet's columns read-only, with the generated methane
 * highlighted.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4A_Calc: the first order decay of the waste component chosen here, year by year:
    /// deposited DDOCm, DDOCm not reacted, decomposed and accumulated, and the methane generated.
    /// </summary>
    public class ucTP4A_Calc : ucTP4AWasteBase
    {
        private readonly ComboBox cbxSelection = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(560, 18), Size = new Size(200, 21) };

        public ucTP4A_Calc(IEventDistributor eventDistributor)
            : base(eventDistributor, "4.A Methane Calculations")
        {
            gbxData.Controls.Add(cbxSelection);
            // SelectionChangeCommitted is raised only when the user picks an item, not when
            // FillTable sets SelectedIndex, so choosing the first item there does not start a
            // second load.
            cbxSelection.SelectionChangeCommitted += (sender, e) => LoadData();
        }

        /// <summary>
        /// Offers the visible components of all composition types and computes the chosen one.
        /// </summary>
        protected override bool FillTable(IpccDataTable table, WasteParameters wasteParameters)
        {
            // The list is filled only while it is empty, so later reloads keep the user's choice;
            // if no component is visible, the list stays empty and each load tries again.
            if (cbxSelection.Items.Count == 0)
            {
                Data4WasteUC.WasteCompositionTypes.LoopAndExecute((WasteCompositionType type) =>
                {
                    foreach (WasteCompositionComponent component in type.Components)
                        if (component.Visible) cbxSelection.Items.Add(component);
                });
                cbxSelection.DisplayMember = "Name";
                if (cbxSelection.Items.Count > 0)
                    cbxSelection.SelectedIndex = 0;
            }
            ws4A_Calc worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_Calc;
            WasteCompositionComponent selected = cbxSelection.SelectedItem as WasteCompositionComponent;
            // Returning false makes the base LoadData return before it rebinds the grid.
            if (worksheet == null || selected == null) return false;
            worksheet.FillWorksheetData(table, wasteParameters, selected);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "year", getText(259), false);
            ShowColumn(band, "deposited", getText(982) + " [Gg]", false);
            ShowColumn(band, "mcf", getText(5300), false);
            ShowColumn(band, "decomposable", getText(5301) + " [Gg]", false);
            ShowColumn(band, "not_reacted", getText(5302) + " [Gg]", false);
            ShowColumn(band, "decomposed_year", getText(5303) + " [Gg]", false);
            ShowColumn(band, "accumulated", getText(5304) + " [Gg]", false);
            ShowColumn(band, "decomposed", getText(5305) + " [Gg]", false);
            ShowColumn(band, "ch4_generated", getText(993) + " [Gg]", false).CellAppearance.BackColor = Color.LightGreen;
        }
    }
}
