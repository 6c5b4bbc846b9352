using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D2_2: treatment types of industrial wastewater with B0 and MCF, EF = B0 * MCF.
    /// </summary>
    public class ucTP4D2_2 : ucTPWorksheetBase
    {
        public ucTP4D2_2(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.2 Emission Factors")
        {
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "treatment_type", getText(1066), true);
            ShowColumn(band, "b0", "B0 [kg CH4/kg COD]", true);
            ShowColumn(band, "mcf", "MCF", true).MaxValue = 1;
            AddFormulaColumn(band, "ef", string.Format("{0}{1}[kg CH4/kg COD]", getText(220), Environment.NewLine), "[b0] * [mcf]", false);
        }
    }
}
