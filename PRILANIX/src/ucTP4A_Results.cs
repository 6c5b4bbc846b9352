/*
 * Shows the yearly methane by waste type that ws4A_Results fills from the waste parameters, all
 * read-only, with a total column computed by the grid.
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
    /// View of ws4A_Results: the methane emitted per year by waste type and in total (net of recovery, times 1 - OX).
    /// </summary>
    public class ucTP4A_Results : ucTP4AWasteBase
    {
        /// <summary>
        /// Set from the waste parameters in FillTable and kept so the total formula can hold the
        /// oxidation factor as a literal number.
        /// </summary>
        private double oxidationFactor;

        public ucTP4A_Results(IEventDistributor eventDistributor)
            : base(eventDistributor, "4.A Results")
        {
        }

        protected override bool FillTable(IpccDataTable table, WasteParameters wasteParameters)
        {
            ws4A_Results worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_Results;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, wasteParameters);
            oxidationFactor = wasteParameters.OxidationFactor;
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
                column.CellActivation = Activation.NoEdit;
            SetCaptions(band);
            // The factor is written with the invariant culture so the formula always gets a dot as
            // decimal separator; e.g. with 0.1 the sum of the waste columns, say 10 Gg, less 2 Gg
            // recovered gives 8 * 0.9 = 7.2 Gg.
            AddFormulaColumn(band, "total", getText(344) + " [Gg]", "([food] + [garden] + [paper] + [wood] + [textile] + [nappies] + [bulk_msw] + [sludge] + [industrial] - [recovery]) * (1 - " + oxidationFactor.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")", false);
        }
    }
}
