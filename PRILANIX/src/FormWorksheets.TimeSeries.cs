using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinChart;

namespace PRILANIX
{
    /// Elements specific to the IData4ChartUC data source interfaca (provides data for TimeSeries charting UC - name of UC doesn't have to be generic)
    ///
    ///
    public partial class FormWorksheets : System.Windows.Forms.Form, ITranslatable, IData4WorksheetUC, IData4ChartUC, IData43BMatrixUC, IData4UC, IUCWindowManager
    {
        #region IData4ChartUC implementation

        /// <summary>
        /// Selects the gas shown in the time series chart
        /// </summary>
        public void setGasWTS(Gas gas)
        {
            // Raises comGasWTS_SelectedIndexChanged, which refills the time series for this gas.
            comGasWTS.SelectedItem = gas;
        }

        public EfLimits GetEmissionFactorLimits(object emissionFactor)
        {
            return util.DataTable.GetEmissionFactorLimits(emissionFactor);
        }

        public void ConversionTypeChange(string conversionType)
        {
            util.DataTable.SetConversionFactorType(conversionType);
        }

        ///
        /// Fills the list of closure intervals with their emission factors
        /// for the current inventory year.
        ///
        public void FillClosureIntervalList(UltraGrid uGrid)
        {
            // The list is created once per grid and emptied on every call.
            if (!uGrid.DisplayLayout.ValueLists.Exists("ClosureInterval"))
                uGrid.DisplayLayout.ValueLists.Add("ClosureInterval");

            // set which style the drop down box will use in this column
            ValueList ilvEf = uGrid.DisplayLayout.ValueLists["ClosureInterval"];

            ilvEf.DisplayStyle = ValueListDisplayStyle.DisplayTextAndPicture;

            // Build the list of emission factors, already validated
            ilvEf.ValueListItems.Clear();

            string mySqlCommand;
            System.Data.OleDb.OleDbCommand myOleDbCommand = new System.Data.OleDb.OleDbCommand("", DatabaseManager.Instance.Connection);
            System.Data.OleDb.OleDbDataReader myOleDbDataReader = null;
            try
            {
                mySqlCommand = "SELECT ef_id, inventory_year, closure_interval, value ";
                mySqlCommand += "FROM default_ef_1B1ai3 WHERE ";
                mySqlCommand += "inventory_year = ? ";
                mySqlCommand += "ORDER BY ef_id";      // values should be ordered by name
                myOleDbCommand.CommandText = mySqlCommand;
                // OleDb binds "?" placeholders by position, so the parameter name is not used.
                myOleDbCommand.Parameters.AddWithValue("@inventory_year", ShrItems.CurrentInventory.Year);
                myOleDbDataReader = myOleDbCommand.ExecuteReader();
                ClosureInterval el;
                while (myOleDbDataReader.Read())
                {
                    el = new ClosureInterval();
                    // Each cast needs the exact column type (int, short, string, double). A null
                    // or other type throws and ends in the message box below.
                    el.EfId = (int)myOleDbDataReader["ef_id"];
                    el.InventoryYear = (short)myOleDbDataReader["inventory_year"];
                    el.Interval = (string)myOleDbDataReader["closure_interval"];
                    el.EmissionFactor = (double)myOleDbDataReader["value"];
                    ilvEf.ValueListItems.Add(el, el.Interval);
                }
                myOleDbDataReader.Close();
            }
            catch (Exception E)
            {
                // The reader is closed on both the normal and the error path.
                if (myOleDbDataReader != null && !myOleDbDataReader.IsClosed) myOleDbDataReader.Close();
                MessageBox.Show(string.Format("{0} {1}", getText(1325), E.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void initChart(UltraChart uChart)
        {
            // fill list of all years within timeseries, mark the base year with an asterisk
            decimal rowNum = ShrItems.YearEnd - ShrItems.YearStart + 1;
            // One label is made per year from YearStart to YearEnd inclusive, with YearBaseKP
            // marked by "*". For example, 1990 to 1992 with base 1990 gives 3 labels: "*1990",
            // "1991", "1992". A YearEnd below YearStart - 1 makes the length negative and throws.
            string[] ss = new string[(int)rowNum];

            int i = 0;
            for (decimal j = ShrItems.YearStart; j <= ShrItems.YearEnd; j++)
            {
                if (j == ShrItems.YearBaseKP)
                    ss[i++] = "*" + j.ToString();
                else
                    ss[i++] = j.ToString();
            }

            // set labels of row labels
            uChart.Data.SetRowLabels(ss);
            // add status to footer
            uChart.TitleBottom.Text = getText(1591) + ": " + ShrItems.YearBaseUA.ToString();
        }

        public void FillGases(BindingSource bsGases)
        {
            // MngGas must be set before FormWorksheets_Load, which calls this.
            MngGas.LoopAndExecute((gas) => { bsGases.Add(gas); });
        }

        public TimeSeriesDataTable getTSTable()
        {
            // Refills the one shared table that is also bound to chartWorksheet, so the side chart
            // changes too.
            util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, ShrItems.Gas);
            return util.TimeSeriesTable;
        }

        public TimeSeriesDataTable getTSTable(Gas gas)
        {
            util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, gas);
            return util.TimeSeriesTable;
        }

        #endregion IData4ChartUC implementation

    }
}
