using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4C2_1: municipal solid waste open-burned, MSW_B = P * P_frac * MSW_P * B_frac *
    /// 365 * 10^-6 (Gg/yr).
    /// </summary>
    public class ucTP4C2_1 : ucTPWorksheetBase
    {
        public ucTP4C2_1(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.C.2 Amount of Waste Openburned")
        {
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "population", "P", true);
            // Fractions are capped at 1.
            ShowColumn(band, "p_fract", "P frac", true).MaxValue = 1;
            ShowColumn(band, "msw_p", "MSW P [kg/person/day]", true);
            ShowColumn(band, "b_fract", "B frac", true).MaxValue = 1;
            ShowColumn(band, "day", "365", true);
            // Dividing by 10^6 turns kg into Gg. For example, 1,000,000 * 0.5 * 0.5 * 0.6 * 365 /
            // 10^6 = 54.75 Gg/yr.
            AddFormulaColumn(band, "amount", "MSW B [Gg/yr]", "[population] * [p_fract] * [msw_p] * [b_fract] * [day] / 1000000", true);
        }
    }
}
