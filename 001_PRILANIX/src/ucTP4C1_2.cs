using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4C1_2: incineration of fossil liquid waste, CO2 = amount * CC * OF * 44/12.
    /// </summary>
    public class ucTP4C1_2 : ucTPWorksheetBase
    {
        public ucTP4C1_2(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.C.1 Fossil liquid incineration")
        {
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "waste_type", "Waste", true);
            if (band.Columns.Exists("fixed")) band.Columns["fixed"].Hidden = true;
            ShowColumn(band, "amount_incinerated", "Amount incinerated [Gg]", true);
            ShowColumn(band, "carbon_content", "CC", true).MaxValue = 1;
            ShowColumn(band, "oxidation_factor", "OF", true).MaxValue = 1;
            AddFormulaColumn(band, "emissions", "CO2 [Gg]", "[amount_incinerated] * [carbon_content] * [oxidation_factor] * 44.0 / 12.0", true);
        }
    }
}
