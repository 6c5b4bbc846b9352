/*
 * Builds and shows a read-only report table of activity amounts with CH4 and N2O emissions, one
 * row per category code, and exports it to Excel. InitializeDataSource rebuilds the DataTable
 * schema, and the grid and export code then look up those exact column names.
 * ComputeAggregatedValues fills each row flagged "aggregated" by summing the numeric values of
 * every non-aggregated row whose ipcc_code starts with its code. InitializeLayout, InitializeRow
 * and ApplyStyleToGrid rely on the hidden helper columns to style, lock and sort rows.
 * CreateHeader writes a two-row Excel header whose cells match the grid's group headings.
 */
using System;
using System.Data;

using System.Drawing;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
	class BackgroundAFOLUCrateReportHandler39 : AbstractCrateReportHandler
	{
		private string Categories { get { return getText(481); } }
		private string MissingValue { get { return getText(166); } }
		private string ActivityData { get { return getText(551); } }
		private string Emissions { get { return getText(311); } }
		private string EmissionsWithAddLabel { get { return String.Format("{0} (3)", Emissions); } }
		/// <summary>
		/// Header text for the activity column, with the unit "(ha)" appended to the localized
		/// label.
		/// </summary>
		private string LegendAmount { get { return String.Format("{0} (ha)",getText(895)); } }
		public BackgroundAFOLUCrateReportHandler39(string reportName, DataTable dataSource, Action loopMethod):base(3/* for the ipcc code lenght*/,reportName, loopMethod)
		{
			this.DataSource = dataSource;
		}

		public override string TabText
		{
			get
			{
				return getText(1370);
			}
		}

		/// <summary>
		/// With no table it does nothing; otherwise the schema is rebuilt and AcceptChanges leaves
		/// the emptied table with no pending changes.
		/// </summary>
		public override void InitializeDataSource()
		{
			if (DataSource == null)
			{
				return;
			}
			CreateColumns4DataSource();
			DataSource.AcceptChanges();
		}

		public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
		{
			// Cell A1 holds the inventory year, and the header uses sheet rows 1 and 2
			// (zero-based), so Add takes first row, first column, last row, last column.
			// Categories spans both rows in column 0, Emissions spans columns 2–3 on row 1, and
			// row 2 holds the unit captions below them.
			ws.GetCell("A1").Value = getText(91) + ": " + SharedItems.Instance.CurrentInventory.Year;

			WorksheetMergedCellsRegion mcr = null;
			mcr = ws.MergedCellsRegions.Add(1, 0, 2, 0);
			UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
			mcr.Value = Categories;

			mcr = ws.MergedCellsRegions.Add(1, 1, 1, 1);
			UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
			mcr.Value = ActivityData;

			mcr = ws.MergedCellsRegions.Add(1, 2, 1, 3);
			UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
			mcr.Value = Emissions;

			mcr = ws.MergedCellsRegions.Add(2, 1, 2, 1);
			UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
			mcr.Value = LegendAmount;

			mcr = ws.MergedCellsRegions.Add(2, 2, 2, 2);
			UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
			mcr.Value = "CH4 (Gg)";

			mcr = ws.MergedCellsRegions.Add(2, 3, 2, 3);
			UltraUtilities.SetCellFormat(mcr.CellFormat, headerBackColor, headerForeColor);
			mcr.Value = "N2O (Gg)";
		}

		public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
		{
			e.Layout.Override.AllowAddNew = AllowAddNew.No;

			e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			e.Layout.Override.RowSizing = RowSizing.AutoFree;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

			// Only the on-screen grid uses the nested group layout: grp0, grp1 and grp2 form the
			// top heading row, and the grpCategories, grpAmount, grpCH4 and grpN2O groups sit
			// beneath them and hold the columns. Export keeps flat columns.
			if (initializationType != "export")
			{
				e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
				e.Layout.Bands[0].ColHeadersVisible = false;
				e.Layout.Bands[0].Groups.Add("grp0", "");
				e.Layout.Bands[0].Groups.Add("grp1", ActivityData);
				e.Layout.Bands[0].Groups.Add("grp2", Emissions);
				UltraGridGroup grp;
				grp = e.Layout.Bands[0].Groups.Add("grpCategories", Categories);
				grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp0"];
				grp = e.Layout.Bands[0].Groups.Add("grpAmount", LegendAmount);
				grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
				grp = e.Layout.Bands[0].Groups.Add("grpCH4", "CH4 (Gg)");
				grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];
				grp = e.Layout.Bands[0].Groups.Add("grpN2O", "N2O (Gg)");
				grp.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2"];

			}

			//Categories
			if (initializationType != "export")
			{
				e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
				e.Layout.Bands[0].Columns["category"].CellMultiLine = DefaultableBoolean.True;
				UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray);
			}
			else
			{
				// For export the category column has no group and is given explicit sizes of 300.
				UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], Color.LightGray, 300, 300);
			}

			//Amount
			if (initializationType != "export")
				e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAmount"];
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["amount"], Color.Silver, 70, HAlign.Right);

			//EM_CH4
			if (initializationType != "export")
				e.Layout.Bands[0].Columns["em_CH4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_CH4"], Color.Silver, 70, HAlign.Right);

			//EM_N2O
			if (initializationType != "export")
				e.Layout.Bands[0].Columns["em_N2O"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["em_N2O"], Color.Silver, 70, HAlign.Right);

			// These helper columns drive styling, notation keys and aggregation, but the user
			// never sees them.
			e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
			e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
			e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
			e.Layout.Bands[0].Columns["e_nk_CH4"].Hidden = true;
			e.Layout.Bands[0].Columns["e_nk_N2O"].Hidden = true;
			e.Layout.Bands[0].Columns["a_nk_CH4"].Hidden = true;
			e.Layout.Bands[0].Columns["a_nk_N2O"].Hidden = true;

			e.Layout.Bands[0].Columns["sort_order"].Hidden = true;
			// The ascending indicator on the hidden sort_order column orders the rows by that
			// value rather than by category text.
			e.Layout.Bands[0].Columns["sort_order"].SortIndicator = SortIndicator.Ascending;

			if (initializationType != "export")
			{
				ApplyStyleToGrid(e.Layout.Grid, null);
				// Fixed label heights for the top heading row and the Categories heading.
				e.Layout.Bands[0].Groups["grp0"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 30);
				e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 50);
			}
		}

		/// <summary>
		/// Called for each grid row; it styles the row and, for detail rows, may write values back
		/// into the underlying DataRow.
		/// </summary>
		public override void InitializeRow(InitializeRowEventArgs e)
		{
			DataRowView drv;
			drv = (DataRowView)e.Row.ListObject;

			//top levels bold
			if ((int)e.Row.Cells["ipcc_level"].Value <= 1)
			{
				e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
			}

			// Aggregated rows hold computed totals, so their value cells get the computed-cell
			// colours and are disabled.
			if ((bool)e.Row.Cells["aggregated"].Value)
			{
				ApplyStyleToCell(e.Row.Cells["amount"]);
				e.Row.Cells["amount"].Activation = Activation.Disabled;
				ApplyStyleToCell(e.Row.Cells["em_CH4"]);
				e.Row.Cells["em_CH4"].Activation = Activation.Disabled;
				ApplyStyleToCell(e.Row.Cells["em_N2O"]);
				e.Row.Cells["em_N2O"].Activation = Activation.Disabled;
			}
			else
			{
				//apply tool tips on notation keys
				drv.Row["em_CH4"] = ApplyNKToolTip(e.Row, "em_CH4", "e_nk_CH4") ?? drv.Row["em_CH4"];
				drv.Row["em_N2O"] = ApplyNKToolTip(e.Row, "em_N2O", "e_nk_N2O") ?? drv.Row["em_N2O"];

				EnableCell(e.Row.Cells["amount"]);
				EnableCell(e.Row.Cells["em_CH4"]);
				EnableCell(e.Row.Cells["em_N2O"]);
			}

			// The amount column is typed Object, so a string value here is a notation key rather
			// than a number. It is shown in red bold.
			if (e.Row.Cells["amount"].Value is string)
			{
				e.Row.Cells["amount"].Appearance.ForeColor = Color.Red;
				e.Row.Cells["amount"].Appearance.FontData.Bold = DefaultableBoolean.True;
			}

		}

		public override void SaveChanges() { }

		public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
		{
			columnsCollection["amount"].Format = format;
			columnsCollection["em_CH4"].Format = format;
			columnsCollection["em_N2O"].Format = format;

		}

		/// <summary>
		/// Applies the shared grid style, then recolours the cells of aggregated rows.
		/// InitializeLayout calls it with null arguments; a sender that is not an UltraGrid stops
		/// after the shared style.
		/// </summary>
		public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
		{
			UltraUtilities.ApplyStyle2Grid(sender, args);
			if (!(sender is UltraGrid)) { return; }
			UltraGrid grid = (UltraGrid)sender;
			if (grid.DataSource != null)
			{
				foreach (UltraGridRow row in grid.Rows)
				{
					if ((bool)row.Cells["aggregated"].Value)
					{
						ApplyStyleToCell(row.Cells["amount"]);
						ApplyStyleToCell(row.Cells["em_CH4"]);
						ApplyStyleToCell(row.Cells["em_N2O"]);
					}
				}
			}
		}

		/// <summary>
		/// The value columns of each aggregated row are set to their default, then that row's total
		/// is recomputed. Totals add up detail rows only, never other aggregated rows, so the
		/// result does not depend on row order and no value is counted twice.
		/// </summary>
		protected override void ComputeAggregatedValues()
		{
			for (int i = 0; i < DataSource.Rows.Count; i++)
			{
				if ((bool)DataSource.Rows[i]["aggregated"])
				{
					setDefaultValue(DataSource.Rows[i], "amount");
					setDefaultValue(DataSource.Rows[i], "em_CH4");
					setDefaultValue(DataSource.Rows[i], "em_N2O");
					ComputeAggregatedValue4Row((string)DataSource.Rows[i]["ipcc_code"], DataSource.Rows[i]);
				}
			}
		}

		private void CreateColumns4DataSource()
		{
			if (DataSource == null) { return; }
			DataSource.Clear();
			DataSource.Columns.Clear();
			DataColumn col = null;

			// The three value columns are typed Object so that each can hold either a number or a
			// notation-key string. The sum and InitializeRow methods test for strings to tell the
			// two apart.
			col = new DataColumn("category", System.Type.GetType("System.String"));
			col.Caption = "Categories";
			col.AllowDBNull = false;
			DataSource.Columns.Add(col);

			col = new DataColumn("amount", System.Type.GetType("System.Object"));
			col.Caption = "Amount";
			DataSource.Columns.Add(col);
			col = new DataColumn("em_CH4", System.Type.GetType("System.Object"));
			col.Caption = "Emissions CH4";
			DataSource.Columns.Add(col);
			col = new DataColumn("em_N2O", System.Type.GetType("System.Object"));
			col.Caption = "Emissions N2O";
			DataSource.Columns.Add(col);
			
			col = new DataColumn("e_nk_CH4", System.Type.GetType("System.String"));
			DataSource.Columns.Add(col);
			col = new DataColumn("e_nk_N2O", System.Type.GetType("System.String"));
			DataSource.Columns.Add(col);
			col = new DataColumn("a_nk_CH4", System.Type.GetType("System.String"));
			// The a_nk columns default to an empty string instead of DBNull for new rows.
			col.DefaultValue = string.Empty;
			DataSource.Columns.Add(col);
			col = new DataColumn("a_nk_N2O", System.Type.GetType("System.String"));
			col.DefaultValue = string.Empty;
			DataSource.Columns.Add(col);

			col = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
			DataSource.Columns.Add(col);
			col = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
			DataSource.Columns.Add(col);
			col = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
			DataSource.Columns.Add(col);

			col = new DataColumn("sort_order", System.Type.GetType("System.Int32"));
			DataSource.Columns.Add(col);
		}

		private void ApplyStyleToCell(UltraGridCell cell)
		{
			// The colours come from the application settings, so a change in preferences shows up
			// the next time this is applied.
			cell.Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
			cell.Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
			cell.Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
			cell.Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
		}

		/// <summary>
		/// Scans the whole table for each aggregate, so a full computation costs aggregated rows ×
		/// total rows. Example: aggregate "3A" picks up detail rows "3A1" and "3A2a" but not "3B1".
		/// </summary>
		public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
		{
			DataRow detailRow;
			for (int i = 0; i < DataSource.Rows.Count; i++)
			{
				detailRow = DataSource.Rows[i];
				if (!(bool)detailRow["aggregated"])
				{
					if (isChild(aggIpccCode, (string)detailRow["ipcc_code"]))
					{
						sum(aggRow, detailRow, "amount");
						sum(aggRow, detailRow, "em_CH4");
						sum(aggRow, detailRow, "em_N2O");
					}
				}
			}
		}

		private void sum(DataRow aggRow, DataRow addRow, string columnName)
		{
			// DBNull and notation-key strings in the detail row are skipped, so they add nothing
			// to the total; any other value is converted to double.
			if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
			{
				aggRow[columnName] = aggRow[columnName] == DBNull.Value ? 0d : Convert.ToDouble(aggRow[columnName]) + Convert.ToDouble(addRow[columnName]);
			}
		}

		private bool isChild(string ipccParentCode, string ipccChildCode)
		{
			// This is a case-insensitive prefix test over the parent code's length. For example,
			// "3a" against "3A1b" compares "3a" with "3A" and returns true. A child code shorter
			// than the parent does not match.
			return String.Compare(ipccParentCode, 0, ipccChildCode, 0, ipccParentCode.Length, true) == 0;
		}
	}

}
