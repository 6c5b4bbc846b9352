/*
 * Shows the yearly methane that ws4A_Recovery fills from the country's waste parameters. The user
 * enters the methane recovered each year, and the grid computes the emissions column itself.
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
    /// View of ws4A_Recovery: methane generated per year with the methane recovered and the
    /// fraction oxidised (of the waste parameters); emissions = (generated - R) * (1 - OX).
    /// </summary>
    public class ucTP4A_Recovery : ucTP4AWasteBase
    {
        public ucTP4A_Recovery(IEventDistributor eventDistributor)
            : base(eventDistributor, "4.A Methane Recovery")
        {
        }

        protected override bool FillTable(IpccDataTable table, WasteParameters wasteParameters)
        {
            ws4A_Recovery worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_Recovery;
            // Returning false makes the base LoadData stop before it rebinds the grid.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, wasteParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "year", getText(259), false);
            ShowColumn(band, "total", getText(993) + " [Gg]", false);
            ShowColumn(band, "recovery", getText(1629) + " (R) [Gg]", true);
            ShowColumn(band, "oxidised", getText(942), false);
            // Example: total 10 Gg, recovery 2 Gg and oxidised 0.1 give (10 - 2) * (1 - 0.1) = 7.2
            // Gg.
            AddFormulaColumn(band, "emissions", getText(1013) + " [Gg]", "([total] - [recovery]) * (1 - [oxidised])", false);
        }
    }
}
