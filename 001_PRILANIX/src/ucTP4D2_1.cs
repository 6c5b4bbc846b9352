using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D2_1: industry sectors with their total organics in wastewater, TOW = P * W *
    /// COD.
    /// </summary>
    public class ucTP4D2_1 : ucTPWorksheetBase
    {
        public ucTP4D2_1(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.2 Industry Sectors and TOWs")
        {
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "sector", getText(1069), true);
            ShowColumn(band, "product", "P [t/yr]", true);
            ShowColumn(band, "ww_generated", "W [m3/t]", true);
            ShowColumn(band, "cod", "COD [kg COD/m3]", true);
            AddFormulaColumn(band, "tow", string.Format("{0}{1}(TOWi){1}(kg COD/yr)", getText(1073), Environment.NewLine), "[product] * [ww_generated] * [cod]", true);
        }
    }
}
