using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D1_eff1: nitrogen in the effluent, N = P * Protein * F_NPR * F_NON-CON * F_IND-
    /// COM - N_SLUDGE.
    /// </summary>
    public class ucTP4D1_eff1 : ucTPWorksheetBase
    {
        public ucTP4D1_eff1(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.1 N Effluent")
        {
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "population", "P", true);
            ShowColumn(band, "protein", "Protein [kg/person/yr]", true);
            ShowColumn(band, "f_npr", "F NPR [kg N/kg protein]", true);
            ShowColumn(band, "f_noncon", "F NON-CON", true);
            ShowColumn(band, "f_indcom", "F IND-COM", true);
            ShowColumn(band, "n_sludge", "N SLUDGE [kg N/yr]", true);
            // Example: 1,000,000 * 25 * 0.16 * 1.1 * 1.25 - 0 = 5,500,000 kg N/yr.
            AddFormulaColumn(band, "effluent", "N EFFLUENT [kg N/yr]", "[population] * [protein] * [f_npr] * [f_noncon] * [f_indcom] - [n_sludge]", true);
        }
    }
}
