using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// Features common to the worksheets: the other and reduction worksheets, time series data entry,
    /// uncertainty limits, notation keys and remarks on rows.
    /// </summary>
    public class WorksheetFeatureTests
    {
        [Fact]
        public void OtherWorksheetKeepsRows()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_other", "2.A.5", GasId.CO2, out table);
            AddRow(table, "source", "Kiln A", "activity", 100.0, "activity_unit", "t", "ef_value", 0.5);
            AddRow(table, "source", "Kiln B", "activity", 40.0, "activity_unit", "t", "ef_value", 0.25);
            ws.SaveIpccDataTable(table);

            table = TestDatabase.Reload(ws, "worksheet_other");
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("Kiln B", table.Rows[1]["source"]);
            // 100 * 0.5 + 40 * 0.25 = 60 in the category's emission unit (Gg)
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.5" }, GasId.CO2);
            Assert.Equal(60.0, emission.ToGg().Value, 9);
        }

        [Fact]
        public void ReductionWorksheetKeepsRows()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_reduction", "2.C.3", GasId.CO2, out table);
            // The first visit brings one row per gas of the category (CO2, CF4, C2F6)
            Assert.Equal(3, table.Rows.Count);
            table.AcceptChanges();
            table.Rows[0]["captured"] = 1.5;
            table.Rows[0]["reduced"] = 0.5;
            ws.SaveIpccDataTable(table);

            Assert.Equal(1.5, (double)TestDatabase.Reload(ws, "worksheet_reduction").Rows[0]["captured"], 9);
            // Captured and reduced lower the emissions: -(1.5 + 0.5) = -2 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.C.3" }, GasId.CO2);
            Assert.Equal(-2.0, emission.ToGg().Value, 9);
        }

        [Fact]
        public void TimeSeriesIsSavedToEachYear()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_other", "2.A.5", GasId.CO2, out table);
            AddRow(table, "source", "Kiln A", "activity", 100.0, "ef_value", 0.5);
            ws.SaveIpccDataTable(table);
            Inventory year2 = new Inventory();
            year2.Year = 2021;
            year2.Insert();
            ws.CopyInventoryData(SharedItems.Instance.CurrentInventory, year2);

            // The data entry form's control, the activity parameter chosen, both years entered
            ucTimeSeriesDataEntry uc = new ucTimeSeriesDataEntry(null, "worksheet_other", new EventDistributor(), Program.Translator);
            uc.Data.SelectedParameter = uc.Data.Parameters[0];
            uc.Data.FillTimeseriesData();
            DataTable series = uc.Data.DataTable;
            Assert.Single(series.Rows);
            // The chart of the row, as the form draws it when the row becomes active, with a year left empty
            SetYear(series.Rows[0], "2021", null);
            uc.Data.GetChartData(series.DefaultView[0]);
            SetYear(series.Rows[0], "2020", 120.0);
            SetYear(series.Rows[0], "2021", 130.0);
            uc.Data.SaveTimeseriesData();

            Assert.Equal(120.0, (double)TestDatabase.Reload(ws, "worksheet_other").Rows[0]["activity"], 9);
            SharedItems.Instance.CurrentInventory.Copy(year2);
            Assert.Equal(130.0, (double)TestDatabase.Reload(ws, "worksheet_other").Rows[0]["activity"], 9);
        }

        [Fact]
        public void UncertaintyOfRowIsSavedAndCombined()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_other", "2.A.5", GasId.CO2, out table);
            AddRow(table, "source", "Kiln A", "activity", 100.0, "ef_value", 0.5);
            ws.SaveIpccDataTable(table);

            // As the row's uncertainty button opens it
            FormUncertainty form = new FormUncertainty();
            form.Worksheet = "worksheet_other";
            form.IpccCategory = SharedItems.Instance.IpccCategory;
            form.RecordId = (int)table.Rows[0]["record_id"];
            form.MngGas = Managers.MngGas;
            form.Show();
            // The gas box shows the first gas of the category
            Assert.NotNull(((ComboBox)form.Controls.Find("comGas", true)[0]).SelectedItem);
            UltraNumericEditor lower = (UltraNumericEditor)form.Controls.Find("ad_u_lower", true)[0];
            lower.Text = "-10";
            form.Controls.Find("ad_u_upper", true)[0].Text = "30";
            // A lower limit above the upper one is refused: the lower editor (-1000 to 0) keeps -10
            lower.Text = "40";
            Assert.Equal(-10.0, (double)lower.Value, 9);
            lower.Text = "-10";
            ((Button)form.Controls.Find("btnSave", true)[0]).PerformClick();

            AdLimits limits = new AdLimits();
            ws.FillAdUncertainties(limits, new CrateUncertaintyParams { InventoryId = SharedItems.Instance.CurrentInventory.InventoryId, IpccCategory = SharedItems.Instance.IpccCategory });
            Assert.Equal(-10.0, limits.LowerLimit, 9);
            Assert.Equal(30.0, limits.UpperLimit, 9);
            // Asymmetric limits combine to (|-10| + |30|) / 2 = 20 %
            Assert.Equal(20.0, Program.ComputeUncertainty(0, limits.LowerLimit, limits.UpperLimit, UncertaintyLimitType.PERCENT, UncertaintyComputeMethod.ASYMMETRIC), 9);
        }

        [Fact]
        public void NotationKeyAndRemarkOfRowComeBack()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_other", "2.A.5", GasId.CO2, out table);
            AddRow(table, "source", "Kiln A", "activity", 100.0, "ef_value", 0.5);
            ws.SaveIpccDataTable(table);

            // Set on the saved row as FormNotationKey and FormTextEditor give them back to the grid
            table = TestDatabase.Reload(ws, "worksheet_other");
            table.AcceptChanges();
            table.Rows[0]["a_nk"] = Managers.MngNK.GetItem("Abbr", "IE").NotationKeyAbbreviation;
            table.Rows[0]["documentation"] = "Reported under 2.A.1";
            ws.SaveIpccDataTable(table);

            DataRow row = TestDatabase.Reload(ws, "worksheet_other").Rows[0];
            Assert.Equal("IE", row["a_nk"]);
            Assert.Equal("Reported under 2.A.1", row["documentation"]);
        }

        [Fact]
        public void CustomLandTypeColumnSortsCellsWithoutALandTypeFirst()
        {
            TestDatabase.CreateNew("custom-land-type-sort");
            ICustomLandType forest = Managers.MngLandType.GetItem(LandTypeId.Forest).GetCustomLandType(1);
            ICustomLandType cropland = Managers.MngLandType.GetItem(LandTypeId.Cropland).GetCustomLandType(1);
            DataTable data = new DataTable();
            data.Columns.Add("CustomLandTypeFinal", typeof(object));
            foreach (object value in new object[] { forest, System.DBNull.Value, cropland, System.DBNull.Value })
                data.Rows.Add(value);

            // As the 3.B worksheets set the column's comparer, then a click on its header sorts it
            UltraGrid grid = new UltraGrid();
            grid.DataSource = data;
            UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns["CustomLandTypeFinal"];
            column.SortComparer = new CustomLandType4UltraGridCellComparer();
            column.SortIndicator = SortIndicator.Ascending;
            Assert.Equal(new object[] { System.DBNull.Value, System.DBNull.Value, cropland, forest },
                grid.Rows.Cast<UltraGridRow>().Select(row => row.Cells["CustomLandTypeFinal"].Value));
            column.SortIndicator = SortIndicator.Descending;
            Assert.Equal(new object[] { forest, cropland, System.DBNull.Value, System.DBNull.Value },
                grid.Rows.Cast<UltraGridRow>().Select(row => row.Cells["CustomLandTypeFinal"].Value));
        }

        [Fact]
        public void TypedRemarkIsKeptWhileAMessageBoxIsUp()
        {
            FormWorksheets form = GridTests.OpenWorksheet("remark-box", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                Control remark = form.Controls.Find("txtWorksheetRemark", true)[0];
                remark.Text = "Clinker from the plant survey";
                // Under Mono a modal box disables its owner form while it is up, then enables it again.
                form.Enabled = false;
                form.Enabled = true;
                Assert.Equal("Clinker from the plant survey", remark.Text);
            }
            finally
            {
                form.Close();
            }
        }

        /// <summary>
        /// Enters a value into a year cell of the time series table as the grid does: on a copy of the cell.
        /// </summary>
        private static void SetYear(DataRow row, string year, double? value)
        {
            ITimeseriesCell cell = ((ITimeseriesCell)row[year]).CreateCopy();
            cell.Value = value;
            row[year] = cell;
        }

        /// <summary>
        /// Adds a row with the given column/value pairs.
        /// </summary>
        private static void AddRow(IpccDataTable table, params object[] values)
        {
            DataRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
                row[(string)values[i]] = values[i + 1];
            table.Rows.Add(row);
        }
    }
}
