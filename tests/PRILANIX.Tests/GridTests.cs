using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// The cement worksheet view (2.A.1) in the worksheets window, its grid bound by the window to the
    /// worksheet's table: formula columns, summaries and values typed into the grid on screen.
    /// </summary>
    public class GridTests
    {
        [Fact]
        public void FormulaColumnsAndSummariesFollowTheValuesOfTwoRows()
        {
            FormWorksheets form = OpenWorksheet("grid-formulas", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                UltraGrid grid = FindView<ucTP2A1>(form).Grid;
                DataTable table = (DataTable)grid.DataSource;
                foreach (string cementType in new[] { "Portland", "Masonry" })
                {
                    DataRow row = table.NewRow();
                    row["cement_type"] = cementType;
                    table.Rows.Add(row);
                }
                grid.Rows[0].Cells["clinker_produced"].Value = 1000.0;
                grid.Rows[0].Cells["ef_value"].Value = 0.52;
                grid.Rows[1].Cells["clinker_produced"].Value = 500.0;
                grid.Rows[1].Cells["ef_value"].Value = 0.5;
                Application.DoEvents();

                // em_tonne = clinker * EF: 1000 * 0.52 = 520 and 500 * 0.5 = 250; em_gg = em_tonne / 1000
                Assert.Equal(520.0, (double)grid.Rows[0].Cells["em_tonne"].Value, 9);
                Assert.Equal(0.25, (double)grid.Rows[1].Cells["em_gg"].Value, 9);
                // The summaries row on screen: clinker 1500 t, 770 t = 0.77 Gg
                Assert.Superset(new HashSet<string> { "1,500", "770", "0.77" }, SummaryTexts(grid));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ValuesTypedIntoTheNewRowLineAreSavedWhenTheRowIsLeft()
        {
            FormWorksheets form = OpenWorksheet("grid-typing", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                UltraGrid grid = FindView<ucTP2A1>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                Type(view, 0, "cement_type", "Portland");
                Type(view, 0, "clinker_produced", "1000");
                // Entering the new-row line below commits the row; the worksheet saves it (AfterRowUpdate).
                view.CurrentCell = view.Rows[1].Cells[0];

                DataRow saved = TestDatabase.Reload(WSManager.CreateWSByName("worksheet_2A1"), "worksheet_2A1").Rows[0];
                Assert.Equal("Portland", saved["cement_type"]);
                Assert.Equal(1000.0, (double)saved["clinker_produced"], 9);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void OnCementProductionBothGridsShowTheirRows()
        {
            FormWorksheets form = OpenWorksheet("grid-cement", "2.A.1", GasId.CO2, "worksheet_2A1", () =>
            {
                CalculationType cement = null;
                Managers.MngCalcType.FillCalculationType(ct => { if (ct.Abbreviation == "CEM") cement = ct; }, "2.A.1", "worksheet_2A1");
                Managers.MngCalcType.UpdateSelectedCalculationType(SharedItems.Instance.CurrentInventory.InventoryId, "2.A.1", "worksheet_2A1", cement);
                TestDatabase.Insert("INSERT INTO worksheet_2A1 (inventory_id, ipcc_code, gas_id, cement_type, cement_produced, clinker_fraction) VALUES (?, '2.A.1', 1, 'Portland', 1000, 0.75)",
                    SharedItems.Instance.CurrentInventory.InventoryId);
            });
            try
            {
                ucTP2A1 view = FindView<ucTP2A1>(form);
                // The cement row and the new-row line above; below, the clinker row with C = A * B = 750 t.
                Assert.Equal(2, ((DataGridView)view.Grid.Controls[0]).DisplayedRowCount(false));
                Assert.Equal(1, ((DataGridView)view.GridCem.Controls[0]).DisplayedRowCount(false));
                Assert.Equal(750.0, (double)view.GridCem.Rows[0].Cells["clinker_produced"].Value, 9);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ChangingTheCalculationTypeAsksOnce()
        {
            FormWorksheets form = OpenWorksheet("grid-calculation-type", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                ComboBox calculationType = (ComboBox)FindView<ucTP2A1>(form).Controls.Find("cbxCalcType", true)[0];
                int closed = ClosedBoxes;
                calculationType.SelectedIndex = 1 - calculationType.SelectedIndex;
                Assert.Equal(closed + 1, ClosedBoxes);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AnAnimalTypedUnderANewRegionRowIsSavedUnderThatRegion()
        {
            FormWorksheets form = OpenWorksheet("grid-child-rows", "3.A.2.b", GasId.N2O, "worksheet_3A_calculations", () =>
            {
                // A region and a buffalo category as the livestock manager stores them.
                string country = SharedItems.Instance.Country.Code;
                TestDatabase.Insert("INSERT INTO custom_regions (custom_region, country_code, temperature) VALUES ('North', ?, 18)", country);
                int type = TestDatabase.Insert("INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (?, 3, 'Buffalo 1')", country);
                TestDatabase.Insert("INSERT INTO livestock (livestock_type_id, inventory_id, country_code, livestock_category_id, amount, mass, excretion_rate) VALUES (?, ?, ?, 3, 100, 400, 0.32)",
                    type, SharedItems.Instance.CurrentInventory.InventoryId, country);
            });
            try
            {
                DataGridView view = (DataGridView)FindView<ucTP3ACalculations>(form).Grid.Controls[0];
                view.Focus();
                Type(view, 0, "custom_region_id", "North");
                // Entering the animal line under the region commits the region row, and leaving the animal commits it.
                Type(view, 1, "livestock_id", "Buffalo 1");
                view.CurrentCell = view.Rows[0].Cells[0];

                // The worksheet loads the animals of the category's regions only (joined on the region's key).
                var animals = new DataTable();
                var ws = (ws3ACalculations)WSManager.CreateWSByName("worksheet_3A_calculations");
                ws.InitializeAnimalsTable(animals);
                ws.FillAnimalsData(animals, (livestock, amount) => { });
                Assert.Single(animals.Rows);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AnAnimalTypedUnderARegionStillBeingAddedIsSavedWithBothKeys()
        {
            int livestock = 0;
            FormWorksheets form = OpenWorksheet("grid-child-of-new-row", "3.A.2.b", GasId.N2O, "worksheet_3A_calculations", () =>
            {
                string country = SharedItems.Instance.Country.Code;
                TestDatabase.Insert("INSERT INTO custom_regions (custom_region, country_code, temperature) VALUES ('North', ?, 18)", country);
                int type = TestDatabase.Insert("INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (?, 3, 'Buffalo 1')", country);
                livestock = TestDatabase.Insert("INSERT INTO livestock (livestock_type_id, inventory_id, country_code, livestock_category_id, amount, mass, excretion_rate) VALUES (?, ?, ?, 3, 100, 400, 0.32)",
                    type, SharedItems.Instance.CurrentInventory.InventoryId, country);
            });
            try
            {
                DataGridView view = (DataGridView)FindView<ucTP3ACalculations>(form).Grid.Controls[0];
                view.Focus();
                // The new region row is shown with its animal line before the region is typed, so that
                // leaving the region cell does not commit the row: it is still being added.
                view.CurrentCell = view.Rows[0].Cells[0];
                Application.DoEvents();
                Type(view, 0, "custom_region_id", "North");
                Type(view, 1, "livestock_id", "Buffalo 1");
                view.CurrentCell = view.Rows[0].Cells[0];

                var animals = new DataTable();
                var ws = (ws3ACalculations)WSManager.CreateWSByName("worksheet_3A_calculations");
                ws.InitializeAnimalsTable(animals);
                ws.FillAnimalsData(animals, (id, amount) => { });
                Assert.Equal(livestock, ((DataRow)Assert.Single(animals.Rows))["livestock_id"]);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void OpenBurningShowsTheEmissionsItsCalculationTypeCounts()
        {
            IWorksheet ws = null;
            FormWorksheets form = OpenWorksheet("grid-open-burning", "4.C.2", GasId.CO2, "worksheet_4C2_2", () =>
            {
                // Food waste and Bulk MSW alike; on dry weight (the default) Bulk MSW is the sum of the components.
                ws = WSManager.CreateWSByName("worksheet_4C2_2");
                IpccDataTable table = TestDatabase.Reload(ws, "worksheet_4C2_2");
                table.AcceptChanges();
                foreach (DataRow row in table.Select("waste_component_id IN (3, 17)"))
                {
                    row["amount"] = 10.0;
                    foreach (string key in new[] { "dm_content", "dm_c_fraction", "fossil_c_fraction", "factor" })
                        row[key] = 0.5;
                }
                ws.SaveIpccDataTable(table);
            });
            try
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = FindView<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form);
                tabs.SelectedTab = tabs.Tabs["worksheet_4C2_2"];
                Application.DoEvents();

                // The grid counts the food waste only, as the model: 10 * 0.5^4 * 44 / 12
                double shown = FindView<ucTP4C2_2>(form).Grid.Rows.Cast<UltraGridRow>().Sum(row => System.Convert.ToDouble(row.Cells["emissions"].Value));
                Assert.Equal(0.625 * 44 / 12, ws.ComputeEmissions(2020, new System.Collections.ArrayList { "4.C.2" }, GasId.CO2).ToGg().Value, 9);
                Assert.Equal(0.625 * 44 / 12, shown, 9);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AnAnimalAddedUnderARegionStaysShownWhenAnotherAnimalIsClicked()
        {
            FormWorksheets form = OpenWorksheet("grid-child-stays", "3.A.2.b", GasId.N2O, "worksheet_3A_calculations", () =>
            {
                // Region South with Buffalo A under it, Buffalo B to be added.
                string country = SharedItems.Instance.Country.Code;
                int inventory = SharedItems.Instance.CurrentInventory.InventoryId;
                int region = TestDatabase.Insert("INSERT INTO custom_regions (custom_region, country_code, temperature) VALUES ('South', ?, 18)", country);
                var livestock = new List<int>();
                foreach (string name in new[] { "Buffalo A", "Buffalo B" })
                {
                    int type = TestDatabase.Insert("INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (?, 3, ?)", country, name);
                    livestock.Add(TestDatabase.Insert("INSERT INTO livestock (livestock_type_id, inventory_id, country_code, livestock_category_id, amount, mass, excretion_rate) VALUES (?, ?, ?, 3, 100, 400, 0.32)",
                        type, inventory, country));
                }
                int row = TestDatabase.Insert("INSERT INTO worksheet_3A_regions (inventory_id, country_code, ipcc_code, custom_region_id) VALUES (?, ?, '3.A.2.b', ?)", inventory, country, region);
                TestDatabase.Insert("INSERT INTO worksheet_3A_animals (ws3A_region_id, livestock_id, livestock_amount) VALUES (?, ?, 80)", row, livestock[0]);
            });
            try
            {
                DataGridView view = (DataGridView)FindView<ucTP3ACalculations>(form).Grid.Controls[0];
                view.Focus();
                // South, its animal line, Buffalo A: Buffalo B typed into the line is committed by editing Buffalo A.
                Type(view, 1, "livestock_id", "Buffalo B");
                int column = view.CurrentCell.ColumnIndex;
                view.CurrentCell = view.Rows[2].Cells[column + 1];
                view.BeginEdit(true);
                Application.DoEvents();

                Assert.Contains("Buffalo B", Enumerable.Range(0, view.RowCount).Select(i => view.Rows[i].Cells[column].FormattedValue));
            }
            finally
            {
                form.Close();
            }
        }

        /// <summary>The message boxes (and other modal windows) the worksheets window opened, closed by the test.</summary>
        private static int ClosedBoxes;

        /// <summary>
        /// A new database, the worksheet's inventory data as the new-inventory window makes it, and the
        /// worksheets window opened on the category as the main window opens it.
        /// </summary>
        internal static FormWorksheets OpenWorksheet(string name, string ipccCode, short gasId, string worksheet, System.Action prepare = null)
        {
            User user = TestDatabase.CreateNew(name);
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(gasId);
            WSManager.CreateWSByName(worksheet).InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            if (prepare != null)
                prepare();
            // The window reads the session's user and preferences dialog, which the start sets. The dialog
            // is left unbuilt: it reads its presets beside the executable, which the test host is not.
            typeof(Program).GetProperty("currentUser").SetValue(null, user);
            if (Program.frmPreferences == null)
                typeof(Program).GetProperty("frmPreferences").SetValue(null, FormatterServices.GetUninitializedObject(typeof(FormPreferences)));
            Properties.Settings.Default.AutoNavigateToLastVisitedIpccCategory = true;
            Properties.Settings.Default.LastVisitedIpccCategory = ipccCode;

            FormWorksheets form = new FormWorksheets();
            form.MngGas = Managers.MngGas;
            // A message box the window opens would stop the test; it is closed so that the test goes on.
            var closer = new Timer { Interval = 300 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (open.Modal)
                    {
                        open.Close();
                        ClosedBoxes++;
                    }
                }
            };
            closer.Start();
            form.FormClosed += (sender, e) => closer.Dispose();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static T FindView<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? FindView<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Types a text into the cell of the grid column as a user does: enter, edit, leave the cell.</summary>
        private static void Type(DataGridView view, int row, string key, string text)
        {
            UltraGrid grid = (UltraGrid)view.Parent;
            int column = 0;
            view.CurrentCell = view.Rows[row].Cells[column];
            // An empty line of a child band makes its row when a cell of that band begins to edit.
            while (!view.BeginEdit(true) || grid.ActiveCell == null || grid.ActiveCell.Column.Key != key)
                view.CurrentCell = view.Rows[row].Cells[++column];
            view.EditingControl.Text = text;
            view.NotifyCurrentCellDirty(true);
            view.EndEdit();
            Application.DoEvents();
        }

        private static HashSet<string> SummaryTexts(UltraGrid grid)
        {
            var texts = new HashSet<string>();
            foreach (DataGridViewCell cell in ((DataGridView)grid.Controls[1]).Rows[0].Cells)
                texts.Add(System.Convert.ToString(cell.Value));
            return texts;
        }
    }
}
