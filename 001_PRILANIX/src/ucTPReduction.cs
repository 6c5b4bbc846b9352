using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of wsReduction: amounts captured and stored or otherwise reduced per gas of the
    /// category; they are subtracted from its emissions.
    /// </summary>
    public class ucTPReduction : ucTPWorksheetBase
    {
        public ucTPReduction(IEventDistributor eventDistributor)
            : base(eventDistributor, "", "Capture and storage or other reduction")
        {
        }

/// <summary>
        /// The rows follow the gases of the category.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        protected override void LayoutBand(UltraGridBand band)
        {
            if (band.Columns.Exists("gas")) ShowColumn(band, "gas", getText(247), false);
            ShowColumn(band, "captured", "Captured [Gg]", true);
            ShowColumn(band, "reduced", "Reduced [Gg]", true);
            AddFormulaColumn(band, "total", "Total [Gg]", "[captured] + [reduced]", true);
        }
    }
}
