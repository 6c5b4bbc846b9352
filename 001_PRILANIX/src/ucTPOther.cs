using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of wsOther: other sources entered by the user, emissions = activity * EF.
    /// </summary>
    public class ucTPOther : ucTPWorksheetBase
    {
        public ucTPOther(IEventDistributor eventDistributor)
            : base(eventDistributor, "", "Other")
        {
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "source", "Source", true);
            ShowColumn(band, "activity", "Activity", true);
            ShowColumn(band, "activity_unit", "Unit", true);
            ShowColumn(band, "ef_value", getText(220), true);
            AddFormulaColumn(band, "emissions", "Emissions", "[activity] * [ef_value]", true);
        }
    }
}
