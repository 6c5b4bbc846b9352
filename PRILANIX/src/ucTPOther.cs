/*
 * Lets the user enter rows of source, activity, unit and emission factor, with an emissions column
 * computed per row and summed over all rows. A button opens the time series entry dialog for the
 * shared worksheet and reactivates the view once the dialog closes.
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
    /// View of wsOther: other sources entered by the user, emissions = activity * EF.
    /// </summary>
    public class ucTPOther : ucTPWorksheetBase
    {
        private Button btnTSEntry;

        public ucTPOther(IEventDistributor eventDistributor)
            : base(eventDistributor, "", "Other")
        {
            // Placed in the data box at x 543, just right of the hidden Save button, which ends at
            // x 537.
            btnTSEntry = new Button { Name = "btnTSEntry", Text = "Time Series data entry...", Location = new Point(543, 17), Size = new Size(144, 23) };
            btnTSEntry.Click += btnTSEntry_Click;
            gbxData.Controls.Add(btnTSEntry);
        }

        protected override void changeStaticTexts()
        {
            base.changeStaticTexts();
            // The fixed English text stays until Data4UC is assigned, because getText reads
            // through it.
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

        protected override void LayoutBand(UltraGridBand band)
        {
            ShowColumn(band, "source", "Source", true);
            ShowColumn(band, "activity", "Activity", true);
            ShowColumn(band, "activity_unit", "Unit", true);
            ShowColumn(band, "ef_value", getText(NeutralTextId.EmissionFactor), true);
            // For example, activity 10 with ef_value 2.5 gives emissions 25. The true flag adds a
            // sum of this column over all rows.
            AddFormulaColumn(band, "emissions", "Emissions", "[activity] * [ef_value]", true);
        }
    }
}
