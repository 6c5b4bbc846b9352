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
    /// View of ws4A_Results: the methane emitted per year by waste type and in total.
    /// </summary>
    public class ucTP4A_Results : ucTP4AWasteBase
    {
        public ucTP4A_Results(IEventDistributor eventDistributor)
            : base(eventDistributor, "4.A Results")
        {
        }

        protected override bool FillTable(IpccDataTable table, WasteParameters wasteParameters)
        {
            ws4A_Results worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_Results;
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, wasteParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
                column.CellActivation = Activation.NoEdit;
            AddFormulaColumn(band, "total", "Total [Gg]", "[food] + [garden] + [paper] + [wood] + [textile] + [nappies] + [bulk_msw] + [sludge] + [industrial] - [recovery]", false);
        }
    }
}
