using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// The cement worksheet view (2.A.1) in the worksheets window, its grid bound by the window to the
    /// worksheet's table: formula columns, summaries and values typed into the grid on screen; the lists
    /// dropped by grid cells and by the land-type window's default-value fields.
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
        public void ClosingTheDatabaseDropsAnEditOfASavedRowAndClosesTheWindowWithoutAsking()
        {
            FormWorksheets form = OpenWorksheet("grid-close-database", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                DataGridView view = (DataGridView)FindView<ucTP2A1>(form).Grid.Controls[0];
                view.Focus();
                Type(view, 0, "cement_type", "Portland");
                view.CurrentCell = view.Rows[1].Cells[0];
                Type(view, 0, "cement_type", "White");
                int closed = ClosedBoxes;
                DatabaseManager.Instance.CloseDatabase();
                Application.DoEvents();
                Assert.Equal(closed, ClosedBoxes);
                Assert.True(form.IsDisposed);
            }
            finally
            {
                if (!form.IsDisposed)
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
        public void ARowSavedWithoutNotationKeysIsShownWithItsMissingFactor()
        {
            FormWorksheets form = OpenWorksheet("grid-null-nk", "2.B.2", GasId.N2O, "worksheet_2B2", () =>
                TestDatabase.Insert("INSERT INTO worksheet_2B2 (inventory_id, ipcc_code, gas_id, na_produced, ef_value, a_nk, e_nk) VALUES (?, '2.B.2', ?, 1000, NULL, NULL, NULL)",
                    SharedItems.Instance.CurrentInventory.InventoryId, GasId.N2O));
            try
            {
                UltraGridRow row = FindView<ucTP2B2>(form).Grid.Rows[0];
                Assert.Equal(1000.0, (double)row.Cells["na_produced"].Value, 9);
                Assert.Equal(Activation.AllowEdit, row.Cells["na_produced"].Activation);
                Assert.NotEqual("", ((DataRowView)row.ListObject).Row.GetColumnError("ef_value"));
            }
            finally
            {
                form.Close();
            }
        }

        [Theory]
        [InlineData("worksheet_2B5b", "2.B.5", GasId.CO2, "activity")]
        [InlineData("worksheet_2B8d", "2.B.8.d", GasId.CO2, "produced", "proc_type", "Air")]
        [InlineData("worksheet_2B8e", "2.B.8.e", GasId.CO2, "produced", "proc_type", "Direct")]
        [InlineData("worksheet_2B9", "2.B.9.a", GasId.HFC23, "produced")]
        [InlineData("worksheet_2B9ab", "2.B.9.b", GasId.SF6, "produced", "gas_id", GasId.SF6, "prod_type", "SF6")]
        [InlineData("worksheet_2F2", "2.F.2", GasId.HFC134a, "c_closed", "year", (short)2020)]
        [InlineData("worksheet_2B5a", "2.B.5", GasId.CO2, "activity")]
        [InlineData("worksheet_2B8a", "2.B.8.a", GasId.CO2, "meth_produced", "proc_type", "Conventional")]
        [InlineData("worksheet_2B8b", "2.B.8.b", GasId.CO2, "eth_produced", "feedstock", "Naphtha")]
        [InlineData("worksheet_2B8f", "2.B.8.f", GasId.CO2, "produced", "proc_type", "Furnace")]
        [InlineData("worksheet_2C", "2.C.1", GasId.CO2, "produced", "activity_type", "BOF")]
        [InlineData("worksheet_2D", "2.D.1", GasId.CO2, "activity")]
        [InlineData("worksheet_2E", "2.E.1", GasId.CF4, "man_capacity", "gas_id", GasId.CF4)]
        [InlineData("worksheet_2F456", "2.F.4", GasId.HFC134a, "quantity", "gas_id", GasId.HFC134a)]
        [InlineData("worksheet_2A4", "2.A.4.a", GasId.CO2, "carbonate_consumed", "type_of_use", "Bricks")]
        [InlineData("worksheet_2B4", "2.B.4", GasId.N2O, "ch_produced")]
        [InlineData("worksheet_2B6", "2.B.6", GasId.CO2, "produced")]
        [InlineData("worksheet_2G1", "2.G.1.b", GasId.SF6, "activity")]
        [InlineData("worksheet_1B2", "1.B.2.a.ii", GasId.CH4, "a_activity", "category", "Oil Production", "subcategory", "Conventional Oil")]
        [InlineData("worksheet_2F3", "2.F.3", GasId.HFC23, "production", "year", (short)2020)]
        [InlineData("worksheet_1A", "1.A.1.a.i", GasId.CO2, "a_consumption", "b_conversion_factor", 40.0)]
        [InlineData("worksheet_1B1_2", "1.B.1.a.i.4", GasId.CH4, "a_methane_combusted")]
        public void TheActivityKeyIEClearsTheSavedActivityOfTheActiveRow(string worksheet, string ipccCode, short gasId, string column, params object[] others)
        {
            FormWorksheets form = OpenWorksheet("grid-nk-" + worksheet, ipccCode, gasId, worksheet, () =>
            {
                // 2.F.2 lists the years from the gas's introduction on.
                if (worksheet == "worksheet_2F2")
                    new Gas2F2Data(SharedItems.Instance.Country, SharedItems.Instance.IpccCategory, SharedItems.Instance.Gas) { IntroYear = 2020 }.Save();
                if (worksheet == "worksheet_2F3")
                    new Gas2F3Data(SharedItems.Instance.Country, SharedItems.Instance.IpccCategory, SharedItems.Instance.Gas) { IntroYear = 2020 }.Save();
                IWorksheet ws = WSManager.CreateWSByName(worksheet);
                IpccDataTable table = TestDatabase.Reload(ws, worksheet);
                // Loaded rows count as unchanged, as IpccDataTable.FillData leaves them. A worksheet
                // without rows of a new inventory gets one, with the other values it needs.
                table.AcceptChanges();
                DataRow row = table.Rows.Count > 0 ? table.Rows[0] : table.NewRow();
                for (int i = 0; i < others.Length; i += 2)
                    row[(string)others[i]] = others[i + 1];
                row[column] = 1000.0;
                if (worksheet == "worksheet_1A")
                    row["fuel"] = Managers.MngFuel.GetItem(1);
                // In 1.B.1.a.i.4 the key goes to every row: the second row has an activity too.
                if (worksheet == "worksheet_1B1_2")
                    table.Rows[1][column] = 1000.0;
                if (row.RowState == DataRowState.Detached)
                    table.Rows.Add(row);
                ws.SaveIpccDataTable(table);
            });
            // The notation-key window is answered with IE and OK, and its question, where it asks one, with Yes.
            bool picked = false;
            Answer = box =>
            {
                if (box.Controls.Find("lstNotationKeys", true).Length == 0)
                {
                    box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                    return;
                }
                if (picked)
                    return;
                picked = true;
                ListBox list = (ListBox)box.Controls.Find("lstNotationKeys", true)[0];
                list.SelectedItem = list.Items.OfType<NotationKey>().First(nk => nk.NotationKeyAbbreviation == "IE");
                // Clicked from the window's own loop, so that a question it asks is answered on the next turn.
                box.BeginInvoke(new System.Action(((Button)box.Controls.Find("btnOK", true)[0]).PerformClick));
            };
            try
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = FindView<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form);
                tabs.SelectedTab = tabs.Tabs[worksheet];
                Application.DoEvents();
                Control view = FindView(form, "ucTP" + worksheet.Substring("worksheet_".Length));
                UltraGrid grid = FindView<UltraGrid>(view);
                ((DataGridView)grid.Controls[0]).Focus();
                // The saved row's cell is made current, as a click on it does.
                UltraGridRow row = grid.Rows.Cast<UltraGridRow>().First(r => !(r.Cells[column].Value is System.DBNull) && System.Convert.ToDouble(r.Cells[column].Value) == 1000.0);
                grid.ActiveCell = row.Cells[column];
                Assert.Equal(1000.0, System.Convert.ToDouble(grid.ActiveCell.Value), 9);

                view.GetType().GetMethod("grid_Activity_NK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { null, null });

                string key = row.Cells.Exists("a_nk") ? "a_nk" : row.Cells.Exists("notation_key") ? "notation_key" : column + "_nk";
                foreach (UltraGridRow keyed in worksheet == "worksheet_1B1_2" ? grid.Rows.Cast<UltraGridRow>() : new[] { row })
                {
                    Assert.Equal("IE", keyed.Cells[key].Value);
                    Assert.Equal(System.DBNull.Value, keyed.Cells[column].Value);
                }
            }
            finally
            {
                Answer = null;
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
        public void AWasteNamedInTheNewOpenBurningRowIsComputedSavedAndReadBack()
        {
            FormWorksheets form = OpenWorksheet("grid-open-burning-named", "4.C.2", GasId.CO2, "worksheet_4C2_2");
            try
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = FindView<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form);
                tabs.SelectedTab = tabs.Tabs["worksheet_4C2_2"];
                Application.DoEvents();
                UltraGrid grid = FindView<ucTP4C2_2>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                // The new-row line below the seeded rows: a waste of the user's own, 5 Gg burned, its factors 0.5.
                int line = view.RowCount - 1;
                Type(view, line, "waste_composition_type", "Other");
                Type(view, line, "waste_component", "Tyres");
                Type(view, line, "amount", "5");
                foreach (string key in new[] { "dm_content", "dm_c_fraction", "fossil_c_fraction", "factor" })
                    Type(view, line, key, "0.5");
                view.CurrentCell = view.Rows[line + 1].Cells[0];

                // Computed on screen and by the model (5 * 0.5^4 * 44 / 12), stored and read back under its names.
                IWorksheet ws = WSManager.CreateWSByName("worksheet_4C2_2");
                DataRow saved = TestDatabase.Reload(ws, "worksheet_4C2_2").Select("waste_component = 'Tyres'").Single();
                Assert.Equal("Other", saved["waste_composition_type"]);
                Assert.Equal(5.0, (double)saved["amount"], 9);
                UltraGridRow shown = grid.Rows.Cast<UltraGridRow>().Single(row => "Tyres".Equals(row.Cells["waste_component"].Value));
                Assert.Equal(0.3125 * 44 / 12, System.Convert.ToDouble(shown.Cells["emissions"].Value), 9);
                Assert.Equal(0.3125 * 44 / 12, ws.ComputeEmissions(2020, new System.Collections.ArrayList { "4.C.2" }, GasId.CO2).ToGg().Value, 9);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void OnFossilLiquidIncinerationTheSeededNamesAreLockedAndANewRowIsNamed()
        {
            FormWorksheets form = OpenWorksheet("grid-fossil-names", "4.C.1", GasId.CO2, "worksheet_4C1_2");
            try
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = FindView<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form);
                tabs.SelectedTab = tabs.Tabs["worksheet_4C1_2"];
                Application.DoEvents();
                UltraGrid grid = FindView<ucTP4C1_2>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                // The seeded Lubricants row's name takes no edit; the new-row line's name is typed and stored.
                view.CurrentCell = view.Rows[0].Cells[0];
                Assert.Equal("Lubricants", grid.ActiveCell.Value);
                Assert.False(view.BeginEdit(true));
                int line = view.RowCount - 1;
                Type(view, line, "waste_type", "Tar");
                view.CurrentCell = view.Rows[line + 1].Cells[0];

                Assert.Single(TestDatabase.Reload(WSManager.CreateWSByName("worksheet_4C1_2"), "worksheet_4C1_2").Select("waste_type = 'Tar' AND fixed = false"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void OnFossilLiquidIncinerationASeededRowIsNotDeletedAndAUserRowIs()
        {
            FormWorksheets form = OpenWorksheet("grid-fossil-delete", "4.C.1", GasId.CO2, "worksheet_4C1_2");
            try
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = FindView<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form);
                tabs.SelectedTab = tabs.Tabs["worksheet_4C1_2"];
                Application.DoEvents();
                ucTP4C1_2 uc = FindView<ucTP4C1_2>(form);
                DataGridView view = (DataGridView)uc.Grid.Controls[0];
                view.Focus();
                int line = view.RowCount - 1;
                Type(view, line, "waste_type", "Tar");
                view.CurrentCell = view.Rows[line + 1].Cells[0];
                // The grid's delete of the selected row keeps the seeded Lubricants row (a warning tells so, closed by the window's
                // box closer) and deletes the user's Tar row; the grid's Yes/No prompt is left out, as the closer would answer it No.
                foreach (string name in new[] { "Lubricants", "Tar" })
                {
                    uc.Grid.Selected.Rows.Clear();
                    uc.Grid.Rows.Cast<UltraGridRow>().First(row => name.Equals(row.Cells["waste_type"].Value)).Selected = true;
                    uc.Grid.DeleteSelectedRows(false);
                }

                Assert.Equal(new[] { "Lubricants", "Solvents", "Waste oil" }, uc.Grid.Rows.Cast<UltraGridRow>().Where(row => !row.IsAddRow).Select(row => row.Cells["waste_type"].Value));
                Assert.Equal(new[] { "Lubricants", "Solvents", "Waste oil" }, TestDatabase.Reload(WSManager.CreateWSByName("worksheet_4C1_2"), "worksheet_4C1_2").Rows.Cast<DataRow>().Select(row => row["waste_type"]));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void OnWasteIncinerationASeededRowIsNotDeletedAndAUserRowIs()
        {
            FormWorksheets form = OpenWorksheet("grid-incineration-delete", "4.C.1", GasId.CO2, "worksheet_4C1_1");
            try
            {
                ucTP4C1_1 uc = FindView<ucTP4C1_1>(form);
                DataGridView view = (DataGridView)uc.Grid.Controls[0];
                view.Focus();
                int line = view.RowCount - 1;
                Type(view, line, "composition_type", "Other");
                Type(view, line, "component", "Tyres");
                view.CurrentCell = view.Rows[line + 1].Cells[0];
                // As on the fossil liquid tab: the seeded Glass row is kept (its warning closed by the box closer), Tyres deleted.
                foreach (string name in new[] { "Glass", "Tyres" })
                {
                    uc.Grid.Selected.Rows.Clear();
                    uc.Grid.Rows.Cast<UltraGridRow>().First(row => name.Equals(row.Cells["component"].Value)).Selected = true;
                    uc.Grid.DeleteSelectedRows(false);
                }

                Assert.Single(uc.Grid.Rows.Cast<UltraGridRow>().Where(row => "Glass".Equals(row.Cells["component"].Value)));
                DataTable saved = TestDatabase.Reload(WSManager.CreateWSByName("worksheet_4C1_1"), "worksheet_4C1_1");
                Assert.Single(saved.Select("component = 'Glass'"));
                Assert.Empty(saved.Select("component = 'Tyres'"));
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

        [Fact]
        public void AClickThatCommitsAPendingManureSystemEditsTheClickedAnimal()
        {
            var livestock = new List<int>();
            FormWorksheets form = OpenWorksheet("grid-click-commits", "3.A.1.a.i", GasId.CH4, "worksheet_3A_calculations", () =>
            {
                // Region North with Cows A (30) and Cows B (45) under it, Dry lot in use.
                string country = SharedItems.Instance.Country.Code;
                int inventory = SharedItems.Instance.CurrentInventory.InventoryId;
                TestDatabase.Insert("INSERT INTO custom_mms (country_code, system, default_id, selected) VALUES (?, 'Dry lot', 4, 1)", country);
                int region = TestDatabase.Insert("INSERT INTO custom_regions (custom_region, country_code, temperature) VALUES ('North', ?, 18)", country);
                int row = TestDatabase.Insert("INSERT INTO worksheet_3A_regions (inventory_id, country_code, ipcc_code, custom_region_id) VALUES (?, ?, '3.A.1.a.i', ?)", inventory, country, region);
                foreach (string name in new[] { "Cows A", "Cows B" })
                {
                    int type = TestDatabase.Insert("INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (?, 1, ?)", country, name);
                    livestock.Add(TestDatabase.Insert("INSERT INTO livestock (livestock_type_id, inventory_id, country_code, livestock_category_id, amount, mass, excretion_rate) VALUES (?, ?, ?, 1, 100, 600, 0.5)",
                        type, inventory, country));
                    TestDatabase.Insert("INSERT INTO worksheet_3A_animals (ws3A_region_id, livestock_id, livestock_amount) VALUES (?, ?, ?)", row, livestock[livestock.Count - 1], name == "Cows A" ? 30 : 45);
                }
            });
            try
            {
                UltraGrid grid = FindView<ucTP3ACalculations>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                // North, its animal line, Cows A, Cows A's MMS line, Cows B: Dry lot and 0 typed into the MMS line, the 0 still edited.
                Type(view, 3, "custom_mms_id", "Dry lot");
                Type(view, 3, "fract_manure", "0");
                view.BeginEdit(true);
                int amount = Enumerable.Range(0, view.ColumnCount).First(i => view.Columns[i].HeaderText.Contains("Number of animals"));
                // A click on Cows B's number commits the MMS row, and 50 typed goes to Cows B.
                view.CurrentCell = view.Rows[4].Cells[amount];
                Raise(view, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(amount, 4, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                view.EditingControl.Text = "50";
                view.NotifyCurrentCellDirty(true);
                view.CurrentCell = view.Rows[0].Cells[0];
                Application.DoEvents();

                var animals = new DataTable();
                var ws = (ws3ACalculations)WSManager.CreateWSByName("worksheet_3A_calculations");
                ws.InitializeAnimalsTable(animals);
                ws.FillAnimalsData(animals, (id, count) => { });
                Assert.Equal(50.0, System.Convert.ToDouble(animals.Select("livestock_id = " + livestock[1])[0]["livestock_amount"]), 9);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void TheManureSystemListOfAnAnimalIsNotNarrowedByTheSameAnimalOfAnotherRegion()
        {
            int mms = 0;
            FormWorksheets form = OpenWorksheet("grid-mms-per-region", "3.A.1.a.i", GasId.CH4, "worksheet_3A_calculations", () =>
            {
                // Cows under North and under South, Dry lot used by North's Cows only.
                string country = SharedItems.Instance.Country.Code;
                int inventory = SharedItems.Instance.CurrentInventory.InventoryId;
                mms = TestDatabase.Insert("INSERT INTO custom_mms (country_code, system, default_id, selected) VALUES (?, 'Dry lot', 4, 1)", country);
                int type = TestDatabase.Insert("INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (?, 1, 'Cows')", country);
                int livestock = TestDatabase.Insert("INSERT INTO livestock (livestock_type_id, inventory_id, country_code, livestock_category_id, amount, mass, excretion_rate) VALUES (?, ?, ?, 1, 100, 600, 0.5)",
                    type, inventory, country);
                foreach (string name in new[] { "North", "South" })
                {
                    int region = TestDatabase.Insert("INSERT INTO custom_regions (custom_region, country_code, temperature) VALUES (?, ?, 18)", name, country);
                    int row = TestDatabase.Insert("INSERT INTO worksheet_3A_regions (inventory_id, country_code, ipcc_code, custom_region_id) VALUES (?, ?, '3.A.1.a.i', ?)", inventory, country, region);
                    int animal = TestDatabase.Insert("INSERT INTO worksheet_3A_animals (ws3A_region_id, livestock_id, livestock_amount) VALUES (?, ?, 50)", row, livestock);
                    if (name == "North")
                        TestDatabase.Insert("INSERT INTO worksheet_3A_mms (animal_id, custom_mms_id, fract_manure) VALUES (?, ?, 1)", animal, mms);
                }
            });
            try
            {
                ucTP3ACalculations view = FindView<ucTP3ACalculations>(form);
                UltraGrid grid = view.Grid;
                // North's Cows, then South's Cows: South's Cows has no system yet, so Dry lot is offered.
                grid.Rows[0].ChildBands[0].Rows[0].Activate();
                grid.Rows[1].ChildBands[0].Rows[0].Activate();

                var systems = (UltraDropDown)typeof(ucTP3ACalculations).GetField("uddCustomMMS", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                Assert.False(systems.Rows.Cast<UltraGridRow>().Single(r => (int)r.Cells["custom_mms_id"].Value == mms).Hidden);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AClickOnAManureSystemsTickSetsAndClearsItAndSaveStoresIt()
        {
            StartSession(TestDatabase.CreateNew("grid-mms-tick"));
            // The livestock manager as the main window opens it, on its Manure Management Systems tab.
            FormLivestock form = new FormLivestock(Program.Translator);
            form.Show();
            try
            {
                var tabs = (Infragistics.Win.UltraWinTabControl.UltraTabControl)form.Controls.Find("uGbxRegionsControls", true)[0];
                tabs.SelectedTab = tabs.Tabs["mms"];
                Application.DoEvents();
                UltraGrid grid = (UltraGrid)form.Controls.Find("uGridMMS", true)[0];
                DataGridView view = (DataGridView)grid.Controls[0];
                Button save = (Button)form.Controls.Find("uBtnMMSSave", true)[0];
                int id = (int)grid.Rows[0].Cells["id"].Value;
                var stored = new DataTable();
                var manager = new LivestockManager();
                manager.tableCustomMMSInitialize(stored);
                // The tick column is the first without a caption (the delete buttons come after it).
                int tick = Enumerable.Range(0, view.ColumnCount).First(i => grid.DisplayLayout.Bands[0].Columns["selected"].Header.Caption == view.Columns[i].HeaderText);
                // A click on the first system's tick, then Save; a second click and Save clear it.
                foreach (bool ticked in new[] { true, false })
                {
                    view.Focus();
                    view.CurrentCell = view.Rows[0].Cells[tick];
                    Raise(view, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(tick, 0, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                    save.Focus();
                    ExchangeTests.Answering(null, save.PerformClick);
                    manager.LoadCustomMMS(stored);
                    Assert.Equal(ticked, stored.Select("id = " + id)[0]["selected"]);
                }
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void TheSpaceKeyOnAManureSystemsTickSetsItAndSaveStoresIt()
        {
            StartSession(TestDatabase.CreateNew("grid-mms-tick-space"));
            // The livestock manager as the main window opens it, on its Manure Management Systems tab.
            FormLivestock form = new FormLivestock(Program.Translator);
            form.Show();
            try
            {
                var tabs = (Infragistics.Win.UltraWinTabControl.UltraTabControl)form.Controls.Find("uGbxRegionsControls", true)[0];
                tabs.SelectedTab = tabs.Tabs["mms"];
                Application.DoEvents();
                UltraGrid grid = (UltraGrid)form.Controls.Find("uGridMMS", true)[0];
                DataGridView view = (DataGridView)grid.Controls[0];
                int id = (int)grid.Rows[0].Cells["id"].Value;
                int tick = Enumerable.Range(0, view.ColumnCount).First(i => grid.DisplayLayout.Bands[0].Columns["selected"].Header.Caption == view.Columns[i].HeaderText);
                view.Focus();
                view.CurrentCell = view.Rows[0].Cells[tick];

                // Space on the first system's tick, then Save.
                Press(view, Keys.Space);
                Button save = (Button)form.Controls.Find("uBtnMMSSave", true)[0];
                save.Focus();
                ExchangeTests.Answering(null, save.PerformClick);

                var stored = new DataTable();
                var manager = new LivestockManager();
                manager.tableCustomMMSInitialize(stored);
                manager.LoadCustomMMS(stored);
                Assert.Equal(true, stored.Select("id = " + id)[0]["selected"]);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void TheManureSystemsTickColumnIsShownFirst()
        {
            StartSession(TestDatabase.CreateNew("grid-mms-tick-first"));
            FormLivestock form = new FormLivestock(Program.Translator);
            form.Show();
            try
            {
                var tabs = (Infragistics.Win.UltraWinTabControl.UltraTabControl)form.Controls.Find("uGbxRegionsControls", true)[0];
                tabs.SelectedTab = tabs.Tabs["mms"];
                Application.DoEvents();
                UltraGrid grid = (UltraGrid)form.Controls.Find("uGridMMS", true)[0];
                DataGridView view = (DataGridView)grid.Controls[0];
                // customMMS_InitializeLayout sets the tick column's VisiblePosition to 0.
                view.CurrentCell = view.Rows[0].Cells[0];
                Assert.Equal("selected", grid.ActiveCell.Column.Key);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AnAnimalRowIsStoredOnlyWithItsAnimalAndADeleteRemovesIt()
        {
            FormWorksheets form = OpenWorksheet("grid-child-without-key", "3.A.2.c", GasId.N2O, "worksheet_3A_calculations", () =>
            {
                // Region North stored, Sheep A kept in the inventory.
                string country = SharedItems.Instance.Country.Code;
                int inventory = SharedItems.Instance.CurrentInventory.InventoryId;
                int region = TestDatabase.Insert("INSERT INTO custom_regions (custom_region, country_code, temperature) VALUES ('North', ?, 12)", country);
                TestDatabase.Insert("INSERT INTO worksheet_3A_regions (inventory_id, country_code, ipcc_code, custom_region_id) VALUES (?, ?, '3.A.2.c', ?)", inventory, country, region);
                int type = TestDatabase.Insert("INSERT INTO livestock_type (country_code, livestock_category_id, livestock_type) VALUES (?, 4, 'Sheep A')", country);
                TestDatabase.Insert("INSERT INTO livestock (livestock_type_id, inventory_id, country_code, livestock_category_id, amount, mass, excretion_rate) VALUES (?, ?, ?, 4, 1000, 40, 0.5)",
                    type, inventory, country);
            });
            try
            {
                UltraGrid grid = FindView<ucTP3ACalculations>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                // North and its animal line: Sheep A typed (no number yet) is stored, then deleted as the Delete key does.
                Type(view, 1, "livestock_id", "Sheep A");
                view.CurrentCell = view.Rows[0].Cells[0];
                grid.Rows[0].ChildBands[0].Rows[0].Selected = true;
                grid.DeleteSelectedRows(false);
                Application.DoEvents();
                // 100 animals typed into the line without an animal: leaving the row does not store it.
                Type(view, 1, "livestock_amount", "100");
                view.CurrentCell = view.Rows[0].Cells[0];
                Application.DoEvents();

                System.Data.Common.DbCommand count = DatabaseManager.Instance.CommandFactory.getDbCommand();
                count.CommandText = "SELECT COUNT(*) FROM worksheet_3A_animals";
                Assert.Equal(0, System.Convert.ToInt32(DatabaseManager.Instance.CommandExecutor.executeScalar(count)));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ANewRowMadeByDownIsDroppedByEscape()
        {
            FormWorksheets form = OpenWorksheet("grid-escape", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                UltraGrid grid = FindView<ucTP2A1>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                Type(view, 0, "cement_type", "Grey");
                Type(view, 0, "clinker_produced", "1000");
                // Down on the last row enters the new-row line: a new row.
                view.CurrentCell = view.Rows[1].Cells[view.CurrentCell.ColumnIndex];
                Application.DoEvents();
                Assert.Equal(2, grid.Rows.Count);

                Press(view, Keys.Escape);
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal(2, view.RowCount);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AfterEscapeDropsANewRowTheFirstUpMovesToTheRowAbove()
        {
            FormWorksheets form = OpenWorksheet("grid-escape-up", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                DataGridView view = (DataGridView)FindView<ucTP2A1>(form).Grid.Controls[0];
                view.Focus();
                Type(view, 0, "cement_type", "Grey");
                view.CurrentCell = view.Rows[1].Cells[view.CurrentCell.ColumnIndex];
                Application.DoEvents();
                Press(view, Keys.Escape);

                Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Up));
                Assert.Equal(0, view.CurrentCell.RowIndex);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AfterEscapeInACellTheKeysGoToTheGridAgain()
        {
            FormWorksheets form = OpenWorksheet("grid-escape-keys", "2.A.1", GasId.CO2, "worksheet_2A1");
            try
            {
                UltraGrid grid = FindView<ucTP2A1>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                Type(view, 0, "clinker_produced", "1000");
                view.BeginEdit(true);
                view.EditingControl.Text = "7";
                Press(view.EditingControl, Keys.Escape);

                Assert.Equal(1000.0, (double)grid.Rows[0].Cells["clinker_produced"].Value, 9);
                // The view, not the editor it dropped, has the keyboard.
                Assert.True(view.Focused);
            }
            finally
            {
                form.Close();
            }
        }

        /// <summary>The message boxes (and other modal windows) the worksheets window opened, closed by the test.</summary>
        private static int ClosedBoxes;

        /// <summary>Answers the modal windows the worksheets window opens in place of closing them, where a test sets it.</summary>
        private static System.Action<Form> Answer;

        [Fact]
        public void AfterAPickFromACellListTheKeysGoToTheGridAgain()
        {
            FormWorksheets form = OpenWorksheet("grid-list-pick", "4.D.2", GasId.CH4, "worksheet_4D2_1");
            try
            {
                UltraGrid grid = FindView<ucTP4D2_1>(form).Grid;
                DataGridView view = (DataGridView)grid.Controls[0];
                view.Focus();
                Type(view, 0, "product", "100");
                view.CurrentCell = view.Rows[0].Cells[0];
                // A click on the industry cell's button drops its list; a click in the list picks the fourth industry.
                var bounds = view.GetCellDisplayRectangle(0, 0, false);
                Raise(view, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(0, 0, bounds.Width - 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                ListBox list = (ListBox)((ToolStripControlHost)KeyboardCapture().Items[0]).Control;
                list.SelectedIndex = 3;
                Raise(list, "OnClick", System.EventArgs.Empty);

                Assert.Equal("Dairy products", grid.Rows[0].Cells["sector"].Text);
                // Mono's message loop gives the keys to a drop-down that holds them: the closed list holds none.
                Assert.Null(KeyboardCapture());
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ALandTypeDefaultValueListFillsItsFieldFromAPickedRowOnly()
        {
            TestDatabase.CreateNew("grid-land-type-lists");
            // The land-type window as the main window opens it, on the forest land type of a new database.
            FormLandType form = new FormLandType(new CrateLandType
            {
                MngLandType = Managers.MngLandType,
                MngSoilType = ManagersAfolu.MngSoilType,
                MngClimateRegion = ManagersAfolu.MngClimateRegion,
                MngForestType = ManagersAfolu.MngForestType,
                MngContinentType = ManagersAfolu.MngContinentType,
                MngAgeClass = ManagersAfolu.MngAgeClass,
                MngGSL = ManagersAfolu.MngGrowingStockLevel
            });
            form.Initialize();
            form.Show();
            var forest = ((Infragistics.Win.UltraWinTree.UltraTree)form.Controls.Find("uTreeLandTypes", true)[0]).Nodes[0].Nodes[0];
            forest.Selected = true;
            Application.DoEvents();
            try
            {
                var fraction = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)form.Controls.Find("uneCarbonFraction", true)[0];
                var stock = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)form.Controls.Find("uneReferenceCarbonStock", true)[0];

                // Opening the list changes nothing; it shows its three rows below the field, none cut off.
                UltraGrid grid = DropDown(fraction);
                DataGridView view = (DataGridView)grid.Controls[0];
                int header = view.ColumnHeadersHeight;
                Assert.Equal(0.5, (double)fraction.Value, 9);
                Assert.Equal(System.Drawing.Point.Empty, grid.Location);
                Assert.Equal(3, view.DisplayedRowCount(false));
                // A click on a row, also on the first one shown as the current row, fills the field and closes the list.
                view.Rows[0].Selected = true;
                Assert.Equal(0.47, (double)fraction.Value, 9);
                Assert.False(grid.Parent.Visible);
                // So does a click on the row picked before, and on another row; the header keeps its height.
                DropDown(fraction);
                Assert.Equal(header, view.ColumnHeadersHeight);
                view.Rows[0].Selected = true;
                Assert.False(grid.Parent.Visible);
                DropDown(fraction);
                view.CurrentCell = view.Rows[1].Cells[0];
                Assert.Equal(0.48, (double)fraction.Value, 9);
                // The R list, with columns wider than the form had left the grid, shows all its three rows too.
                DropDown((Infragistics.Win.UltraWinEditors.UltraNumericEditor)form.Controls.Find("uneRatio", true)[0]);
                Assert.Equal(3, view.DisplayedRowCount(false));
                view.Rows[0].Selected = true;

                // The only row of a list, shown as the current one, is taken by Enter.
                DropDown(stock);
                Press(grid.Parent, Keys.Enter);
                Assert.Equal(95.0, (double)stock.Value, 9);
                Assert.Null(KeyboardCapture());
            }
            finally
            {
                // Undone, the land type lets the window close without asking.
                ((IVersionControl<ICustomLandType>)forest.Tag).Reset();
                form.Close();
            }
        }

        /// <summary>Enters the field and clicks its drop-down button; gives the grid it drops.</summary>
        private static UltraGrid DropDown(Infragistics.Win.UltraWinEditors.UltraNumericEditor field)
        {
            field.Focus();
            Application.DoEvents();
            ((Button)field.Controls[0]).PerformClick();
            Application.DoEvents();
            return (UltraGrid)((Infragistics.Win.UltraWinEditors.DropDownEditorButton)field.ButtonsRight[0]).Control;
        }

        /// <summary>A key press as the message loop hands it to the control before the control's window gets it.</summary>
        private static void Press(Control control, Keys key)
        {
            Message message = Message.Create(control.Handle, 0x100, (System.IntPtr)key, System.IntPtr.Zero);
            control.PreProcessControlMessage(ref message);
            Application.DoEvents();
        }

        /// <summary>The drop-down Mono's message loop gives the keys to, if any.</summary>
        private static ToolStrip KeyboardCapture()
        {
            return (ToolStrip)typeof(Application).GetProperty("KeyboardCapture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
        }

        /// <summary>Raises a control's event as its window does on a mouse click.</summary>
        private static void Raise(Control control, string method, System.EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>
        /// The session's user and preferences dialog, which the start sets and the windows read. The dialog
        /// is left unbuilt: it reads its presets beside the executable, which the test host is not.
        /// </summary>
        internal static void StartSession(User user)
        {
            typeof(Program).GetProperty("currentUser").SetValue(null, user);
            if (Program.frmPreferences == null)
                typeof(Program).GetProperty("frmPreferences").SetValue(null, FormatterServices.GetUninitializedObject(typeof(FormPreferences)));
        }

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
            StartSession(user);
            Properties.Settings.Default.AutoNavigateToLastVisitedIpccCategory = true;
            Properties.Settings.Default.LastVisitedIpccCategory = ipccCode;

            FormWorksheets form = new FormWorksheets();
            form.MngGas = Managers.MngGas;
            // A message box the window opens would stop the test; it is closed (or answered, where the
            // test answers it) so that the test goes on.
            var closer = new Timer { Interval = 300 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (open.Modal)
                    {
                        if (Answer != null)
                            Answer(open);
                        else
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

        private static Control FindView(Control parent, string typeName)
        {
            foreach (Control child in parent.Controls)
            {
                Control found = child.GetType().Name == typeName ? child : FindView(child, typeName);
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
