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
    /// View of wsReduction: amounts captured and stored or otherwise reduced per gas of the
    /// category; they are subtracted from its emissions.
    /// </summary>
    public class ucTPReduction : ucTPWorksheetBase
    {
        private Button btnTSEntry;

        public ucTPReduction(IEventDistributor eventDistributor)
            : base(eventDistributor, "", "Capture and storage or other reduction")
        {
            btnTSEntry = new Button { Name = "btnTSEntry", Text = "Time Series data entry...", Location = new Point(543, 17), Size = new Size(144, 23) };
            btnTSEntry.Click += btnTSEntry_Click;
            gbxData.Controls.Add(btnTSEntry);
        }

        protected override void changeStaticTexts()
        {
            base.changeStaticTexts();
            if (Data4UC != null)
                btnTSEntry.Text = getText(ResourcesIds.TimeSeriesDataEntry);
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            // Values entered for the years show in the grid after the dialog closes.
            OnUCActivate();
        }

/// <summary>
        /// The rows follow the gases of the category.
        /// </summary>
        protected override bool AllowRowEdit { get { return false; } }

        protected override void LayoutBand(UltraGridBand band)
        {
            if (band.Columns.Exists("gas")) ShowColumn(band, "gas", getText(NeutralTextId.Gas), false);
            ShowColumn(band, "captured", "Captured [Gg]", true);
            ShowColumn(band, "reduced", "Reduced [Gg]", true);
            AddFormulaColumn(band, "total", "Total [Gg]", "[captured] + [reduced]", true);
        }
    }
}
