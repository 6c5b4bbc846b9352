using System;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws4D1_Tow: regions of the population with their total organics in wastewater, TOW =
    /// P * BOD * 0.001 * I * 365.
    /// </summary>
    public class ucTP4D1_Tow : ucTPWorksheetBase
    {
        public ucTP4D1_Tow(IEventDistributor eventDistributor)
            : base(eventDistributor, "Waste", "4.D.1 Regions and TOWs")
        {
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "region", getText(1085), true);
            ShowColumn(band, "population", "P", true);
            ShowColumn(band, "bod", "BOD [g/person/day]", true);
            ShowColumn(band, "i_factor", "I", true);
            AddFormulaColumn(band, "tow", string.Format("{0}{1}[{2}]", getText(1063), Environment.NewLine, getText(1064)), "[population] * [bod] * 0.001 * [i_factor] * 365", true);
        }
    }
}
