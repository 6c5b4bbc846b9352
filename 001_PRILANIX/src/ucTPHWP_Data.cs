using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// View of ws3D1_Data: production, imports and exports of the wood product groups per year
    /// (FAO data); the approaches compute from these rows.
    /// </summary>
    public class ucTPHWP_Data : ucTPHWPBase
    {
        public ucTPHWP_Data(IEventDistributor eventDistributor)
            : base(eventDistributor, "3.D.1 Harvested Wood Products - Data")
        {
        }

        /// <summary>
        /// The rows are the worksheet's own table of years.
        /// </summary>
        protected override void LoadData()
        {
            Data4UC.FillData(this);
        }

        protected override void LayoutBand(UltraGridBand band)
        {
            foreach (UltraGridColumn column in band.Columns)
            {
                column.MinWidth = 80;
                if (column.Key == "hwp_year")
                {
                    column.Header.Caption = "Year";
                    column.CellActivation = Activation.NoEdit;
                }
                else if (Utilities.IsNumeric(column.DataType))
                {
                    column.MinValue = 0;
                }
            }
        }
    }
}
