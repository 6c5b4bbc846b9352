/*
 * Shows the carbon stored long term per year, as ws4A_StoredC fills it from the country's waste
 * parameters, in a read-only grid whose headers come from the shared caption table.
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
    /// View of ws4A_StoredC: the carbon stored long term in the solid waste disposal sites per
    /// year.
    /// </summary>
    public class ucTP4A_StoredC : ucTP4AWasteBase
    {
        public ucTP4A_StoredC(IEventDistributor eventDistributor)
            : base(eventDistributor, "4.A Long Term stored C in SWDS")
        {
        }

        protected override bool FillTable(IpccDataTable table, WasteParameters wasteParameters)
        {
            ws4A_StoredC worksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_StoredC;
            // Returning false makes the base LoadData return before binding.
            if (worksheet == null) return false;
            worksheet.FillWorksheetData(table, wasteParameters);
            return true;
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            // Every column is made read-only; SetCaptions then labels the known keys and adds [Gg]
            // to the long_term_c columns.
            foreach (UltraGridColumn column in band.Columns)
                column.CellActivation = Activation.NoEdit;
            SetCaptions(band);
        }
    }
}
