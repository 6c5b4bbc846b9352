/*
 * Builds an emissions table with one row per IPCC category and one column per gas, and shows it
 * both in an Infragistics grid and on an Excel worksheet. CreateColumns4DataSource lays out the
 * DataTable schema. Every later step walks the same gas sequence through LoopAllGases, so column
 * names, Excel header positions and grid groups all line up by gas id. Aggregated rows are filled
 * by summing the gas values of their non-aggregated descendant categories, which are found through
 * the IPCC category tree. A per-column "used" extended property decides which gas columns are
 * hidden in the grid and skipped in the Excel header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;

namespace PRILANIX
{
	public class BackgroundIPPUCrateReportHandler211 : AbstractCrateReportHandler
	{
		/// <summary>
		/// Passes 2 to the base constructor along with the name and the reLoop callback. The table
		/// is stored as given and may be null, which InitializeDataSource and
		/// CreateColumns4DataSource both check for.
		/// </summary>
		public BackgroundIPPUCrateReportHandler211(string reportName, DataTable dataSource, Action reLoop)
			: base(2, reportName, reLoop)
		{
			this.DataSource = dataSource;
		}

		private string Categories
		{
			get { return this.getText(481); }
		}

		private string OtherHFCs
		{
			// Produces the first text, the literal "(2)", a line break and then the second text,
			// so the caption wraps onto two lines.
			get { return string.Format("{1}(2){0}{2}", System.Environment.NewLine, this.getText(558), this.getText(464)); }
		}

		private string OtherPFCs
		{
			get { return string.Format("{1}(2){0}{2}", System.Environment.NewLine, this.getText(559), this.getText(464)); }
		}

		private string OtherHalogenatedGases
		{
			get { return string.Format("{1}(2){0}{2}", System.Environment.NewLine, this.getText(560), this.getText(464)); }
		}

		private string Total
		{
			get { return this.getText(520); }
		}

		private string TotalHFCs
		{
			get { return string.Format("{0} HFCs", this.getText(520)); }
		}

		private string TotalPFCs
		{
			get { return string.Format("{0} PFCs", this.getText(520)); }
		}

		private string CO2EqConvFactor
		{
			get { return string.Format("{0} (1)", this.getText(218)); }
		}

		private string EmissionInOriginalMassUnit
		{
			get { return string.Format("{0} ({1})", this.getText(561), this.getText(158)); }
		}

		private string EmissionInCO2EqUnit
		{
			get { return string.Format("{0} (Gg CO2)", this.getText(562)); }
		}

		private string EmissionsForGHGsWithoutCO2ConfFactor
		{
			get { return string.Format("{0} ({1})", this.getText(565), this.getText(158)); }
		}

		/// <summary>
		/// Kinds of column that LoopAllGases reports; the handlers below switch on it to treat
		/// per-gas values and total columns differently.
		/// </summary>
		private enum ColumnType { gas, total };

		public override string TabText
		{
			get
			{
				return getText(1386);
			}
		}

		/// <summary>
		/// Rebuilding the schema also empties the table, and AcceptChanges then leaves it with no
		/// pending row changes.
		/// </summary>
		public override void InitializeDataSource()
		{
			if (this.DataSource == null)
				return;

			this.CreateColumns4DataSource();
			this.DataSource.AcceptChanges();
		}

		public override void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor)
		{
			// Row 0 holds the inventory-year caption in column A, so the column headers start on
			// row 1.
			ws.GetCell("A1").Value = this.getText(91) + ": " + PRILANIX.SharedItems.Instance.CurrentInventory.Year;

			WorksheetMergedCellsRegion cellRegion = ws.MergedCellsRegions.Add(1, 0, 1, 0);
			UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
			cellRegion.Value = Categories;
			// The header column counter advances only for columns that are written, so skipped
			// gases leave no gap. With gas A used, B marked unused and C used, A lands in column 1
			// and C in column 2.
			int actualColumnId = 1;
			this.LoopAllGases((columnType, columnName, columnCaption) =>
			{
				// Only an explicit used = false skips a column; a column without the flag still
				// gets a header.
				if (this.DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used") && ((bool) this.DataSource.Columns[columnName].ExtendedProperties["used"]) == false)
				{
					return;
				}
				cellRegion = ws.MergedCellsRegions.Add(1, actualColumnId, 1, actualColumnId);
				actualColumnId++;
				UltraUtilities.SetCellFormat(cellRegion.CellFormat, headerBackColor, headerForeColor);
				cellRegion.Value = columnCaption;
			});
		}

		public override void InitializeLayout(InitializeLayoutEventArgs e, string initializationType)
		{
			e.Layout.Override.AllowAddNew = AllowAddNew.No;
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			e.Layout.Override.RowSizing = RowSizing.AutoFree;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

			UltraGridGroup group = null;
			// Group layout is built only for on-screen display. Export keeps plain column headers,
			// and every later group lookup is guarded by the same test.
			if (initializationType != "export")
			{
				e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
				e.Layout.Bands[0].ColHeadersVisible = false;
				e.Layout.Bands[0].Groups.Add("grpCategories", this.Categories);
				e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCategories"];
				UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], System.Drawing.Color.LightGray);
			}
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["category"], System.Drawing.Color.LightGray, 300, 300);

			// Each gas column gets its own group, named after the column, which hideUnusedColumns
			// later looks up by that name. The companion e_nk_ text column of each gas stays
			// hidden.
			this.LoopAllGases(
				 (columnType, columnName, columnCaption) =>
				 {
					 if (initializationType != "export")
					 {
						 group = e.Layout.Bands[0].Groups.Add(columnName, columnCaption);
						 e.Layout.Bands[0].Columns[columnName].RowLayoutColumnInfo.ParentGroup = group;
					 }
					 UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns[columnName], System.Drawing.Color.Silver, 70, HAlign.Right);
					 switch (columnType)
					 {
						 case ColumnType.gas:
							 e.Layout.Bands[0].Columns[string.Format("e_nk_{0}", columnName)].Hidden = true;
							 break;
						 case ColumnType.total:
							 break;
					 }
				 });

			e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
			e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;
			e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
			e.Layout.Bands[0].Columns["co2Eq"].Hidden = true;
			e.Layout.Bands[0].Columns["flag"].Hidden = true;

			// This must run after the groups above exist, because when not exporting it hides
			// groups by column name.
			this.hideUnusedColumns(e, initializationType);

			if (initializationType != "export")
			{
				this.ApplyStyleToGrid(e.Layout.Grid, null);
				e.Layout.Bands[0].Groups["grpCategories"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 70);
			}
		}

		public override void InitializeRow(InitializeRowEventArgs e)
		{
			DataRowView drv = (DataRowView)e.Row.ListObject;
			// ipcc_level has no default, so rows added without a level, such as the EmOrUnit row
			// from BeforeDataReloading, hold DBNull here; that is why the cast is guarded.
			if (e.Row.Cells["ipcc_level"].Value != DBNull.Value && (int)e.Row.Cells["ipcc_level"].Value <= 1)
			{
				e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
			}
			// These three marker rows are bolded by their code rather than by their level.
			// EmOrUnit is the label row that BeforeDataReloading appends.
			if ((e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "CO2Eq")
				 || (e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "EmOrUnit")
				 || (e.Row.Cells["ipcc_code"].Value != DBNull.Value && (string)e.Row.Cells["ipcc_code"].Value == "EmCO2Unit"))
			{
				e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
			}

			// This unguarded cast relies on the aggregated column's default of false, so that rows
			// created from this schema carry a value.
			if ((bool)e.Row.Cells["aggregated"].Value)
			{
				// Aggregated rows hold computed sums, so all of their gas cells get the
				// computed-cell look and are disabled.
				this.LoopAllGases((columnType, columnName, columnCaption) =>
				{
					this.ApplyStyleToCell(e.Row.Cells[columnName]);
					e.Row.Cells[columnName].Activation = Activation.Disabled;
				});
			}
			else
			{
				this.LoopAllGases((columnType, columnName, columnCaption) =>
				{
					switch (columnType)
					{
						case ColumnType.gas:
							this.EnableCell(e.Row.Cells[columnName]);
							// ApplyNKToolTip works from the gas cell and its e_nk_ companion
							// column. Whatever it returns is written back into the underlying
							// DataRow unless that exact object is already stored.
							object nkTooltip = this.ApplyNKToolTip(e.Row, columnName, string.Format("e_nk_{0}", columnName));
							if (drv.Row[columnName] != nkTooltip)
							{
								drv.Row[columnName] = nkTooltip;
							}
							break;
						case ColumnType.total:
							e.Row.Cells[columnName].Appearance.FontData.Bold = DefaultableBoolean.True;
							break;
					}
				});
			}
		}

		public override void SaveChanges()
		{
		}

		public override void SetColumnFormat(ColumnsCollection columnsCollection, string format)
		{
			// Only the gas value columns get the format; the category, e_nk_ and helper columns
			// keep their own.
			this.LoopAllGases((columnType, columnName, columnCaption) =>
			{
				columnsCollection[columnName].Format = format;
			});
		}

		public override void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args)
		{
			// The shared grid styling runs first. The computed-cell colours are then laid on top
			// for the category and gas cells of aggregated rows, matching what InitializeRow
			// applies.
			UltraUtilities.ApplyStyle2Grid(sender, args);
			if (sender is UltraGrid)
			{
				UltraGrid grid = (UltraGrid)sender;
				if (grid.DataSource != null)
				{
					foreach (UltraGridRow row in grid.Rows)
					{
						// The DBNull guard lets a row that lacks an aggregated value pass as
						// non-aggregated.
						if (row.Cells["aggregated"].Value != DBNull.Value && (bool)row.Cells["aggregated"].Value)
						{
							this.ApplyStyleToCell(row.Cells["category"]);
							this.LoopAllGases((columnType, columnName, columnCaption) =>
							{
								this.ApplyStyleToCell(row.Cells[columnName]);
							});
						}
					}
				}
			}
		}

		protected override void ComputeAggregatedValues()
		{
			//First level will inherits computed values from its childs.
			for (int i = 0; i < this.DataSource.Rows.Count; i++)
			{
				if ((bool)this.DataSource.Rows[i]["aggregated"])
				{
					this.LoopAllGases((colType, colName, colCaption) =>
					{
						switch (colType)
						{
							case ColumnType.gas:
							case ColumnType.total:
								this.setDefaultValue(this.DataSource.Rows[i], colName);
								break;
						}

					});
					this.ComputeAggregatedValue4Row((string)this.DataSource.Rows[i]["ipcc_code"], this.DataSource.Rows[i]);
				}
			}
		}

		/// <summary>
		/// Adds every non-aggregated row that isChild places under aggIpccCode, at any depth, into
		/// aggRow's gas columns through sum. Each call scans the whole table, and each candidate
		/// row walks the category tree.
		/// </summary>
		public void ComputeAggregatedValue4Row(string aggIpccCode, DataRow aggRow)
		{
			for (int i = 0; i < this.DataSource.Rows.Count; i++)
			{
				DataRow row = this.DataSource.Rows[i];
				if (!(bool)row["aggregated"] && this.isChild(aggIpccCode, (string)row["ipcc_code"]))
				{
					this.LoopAllGases((colType, colName, colCaption) =>
					{
						switch (colType)
						{
							case ColumnType.gas:
							case ColumnType.total:
								this.sum(aggRow, row, colName);
								break;
						}

					});
				}
			}
		}

		/// <summary>
		/// Accumulates one column. DBNull and string values in the added row are skipped, and a
		/// DBNull total counts as 0. Example: a DBNull total plus 1.5 gives 1.5, a text value
		/// leaves it at 1.5, and adding 2 then gives 3.5.
		/// </summary>
		private void sum(DataRow aggRow, DataRow addRow, string columnName)
		{
			if (addRow[columnName] != DBNull.Value && !(addRow[columnName] is string))
			{
				aggRow[columnName] = (aggRow[columnName] == DBNull.Value ? 0d : Convert.ToDouble(aggRow[columnName])) + Convert.ToDouble(addRow[columnName]);
			}
		}

		/// <summary>
		/// Walks the entries that the TreeIndex lookup returns for the parent code, and descends
		/// only into entries whose code is a substring of the child code. Example with parent 2.B
		/// and child 2.B.10: entry 2.B.1 is contained in 2.B.10 but not equal to it, so the search
		/// recurses into it. If that finds nothing, the loop moves on to entry 2.B.10, which
		/// matches and returns true.
		/// </summary>
		private bool isChild(string ipccParentCode, string ipccChildCode)
		{
			foreach (IpccCategory ipccCategory in Managers.MngIpccCategory.GetItems("TreeIndex", ipccParentCode))
			{
				if (ipccChildCode.Contains(ipccCategory.IpccCode))
				{
					if (ipccChildCode.Equals(ipccCategory.IpccCode))
					{
						return true;
					}
					else
					{
						if (this.isChild(ipccCategory.IpccCode, ipccChildCode))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		protected override void BeforeDataReloading()
		{
			// The appended label row keeps the column defaults: co2Eq and aggregated are false and
			// ipcc_level is DBNull.
			DataRow newRow = this.DataSource.NewRow();
			newRow["ipcc_code"] = "EmOrUnit";
			newRow["category"] = this.EmissionsForGHGsWithoutCO2ConfFactor;
			this.DataSource.Rows.Add(newRow);
		}

		protected override void ExtendCategoryLabel()
		{
			// Appends extended_text from report_row_extend to the category labels of matching rows
			// for this report. The report name is bound as a parameter, with DBNull when it is
			// null.
			var cmd = CmdFactory.getDbCommand();
			String selectSt = String.Empty;
			selectSt = "SELECT ipcc_code, extended_text FROM report_row_extend WHERE report_name = @reportName";

			cmd.CommandText = selectSt;
			var reportNameParameter = cmd.CreateParameter();
			reportNameParameter.ParameterName = "@reportName";
			reportNameParameter.Value = (object)this.ReportName ?? DBNull.Value;
			cmd.Parameters.Add(reportNameParameter);

			// The index is built before any reading, so an empty table returns early and the query
			// never runs.
			Dictionary<TempKey, DataRow> indexIpcc = this.createTempIndex(this.DataSource);
			if (indexIpcc.Count == 0)
			{
				return;
			}
			// These locals are shared across reader callbacks, and each callback assigns them
			// before using them.
			string ipccCode = string.Empty;
			DataRow row = null;
			TempKey tk = null;
			CmdExecutor.executeReader(cmd, (data) =>
			{
				ipccCode = (string)data["ipcc_code"];
				// Normally only the co2Eq = false row of a code receives the text.
				tk = new TempKey() { IpccCode = (string)data["ipcc_code"], CO2Eq = false };
				if (indexIpcc.ContainsKey(tk))
				{
					row = indexIpcc[tk];
					row["category"] = string.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
				}

				// Code 2.B.10 is the one case whose co2Eq = true row also receives the extended
				// text, so the same suffix appears on both of its rows.
				if (ipccCode == "2.B.10")
				{
					tk = new TempKey() { IpccCode = (string)data["ipcc_code"], CO2Eq = true };
					if (indexIpcc.ContainsKey(tk))
					{
						row = indexIpcc[tk];
						row["category"] = string.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
					}
				}
			});
		}

		protected override void hideUnusedColumns(InitializeLayoutEventArgs e, string initializationType)
		{
			// A total column shows only when some gas column since the previous total, or since
			// the start, has data. A gas with data clears hideTotal, and it is reset after each
			// total. Example: A empty, B with data, then total T, which shows. Next C empty, then
			// total U, which hides; U's used flag becomes false, so CreateHeader skips it in
			// Excel.
			bool hideTotal = true;
			this.LoopAllGases((columnType, columnName, columnCaption) =>
			{
				switch (columnType)
				{
					case ColumnType.gas:
						if (this.containRelevatData(columnName))
						{
							hideTotal = false;
						}
						else
						{
							// Groups exist only in the non-export layout, so only then are they
							// hidden.
							if (initializationType != "export")
							{
								e.Layout.Bands[0].Groups[columnName].Hidden = true;
							}
							e.Layout.Bands[0].Columns[columnName].Hidden = true;
						}
						break;
					case ColumnType.total:
						if (hideTotal)
						{
							if (initializationType != "export")
							{
								e.Layout.Bands[0].Groups[columnName].Hidden = true;
							}
							e.Layout.Bands[0].Columns[columnName].Hidden = true;
							if (this.DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
							{
								this.DataSource.Columns[columnName].ExtendedProperties["used"] = false;
							}
						}
						else
						{
							if (this.DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
							{
								this.DataSource.Columns[columnName].ExtendedProperties["used"] = true;
							}
						}
						hideTotal = true;
						break;
				}

			});
		}

		private bool containRelevatData(string columnName)
		{
			// A gas counts as having data only when its column exists and carries a used flag set
			// to true; a missing column or a missing flag reads as no data.
			if (!this.DataSource.Columns.Contains(columnName)
					|| !this.DataSource.Columns[columnName].ExtendedProperties.ContainsKey("used"))
			{
				return false;
			}
			return (bool)this.DataSource.Columns[columnName].ExtendedProperties["used"];
		}
		#region inner members

		/// <summary>
		/// A composite dictionary key that pairs an IPCC code with the co2Eq flag, so one code can
		/// index two rows, one for each flag value.
		/// </summary>
		private class TempKey
		{
			public String IpccCode { get; set; }
			public bool CO2Eq { get; set; }

			public override bool Equals(object obj)
			{
				if (!(obj is TempKey))
				{
					return false;
				}
				TempKey other = (TempKey)obj;
				if (this.IpccCode.Equals(other.IpccCode))
				{
					return this.CO2Eq.Equals(other.CO2Eq);
				}
				return false;
			}

			/// <summary>
			/// Hash is built from the code plus the flag text, matching Equals, which compares both
			/// fields; a null IpccCode makes Equals throw.
			/// </summary>
			public override int GetHashCode()
			{
				return (this.IpccCode + this.CO2Eq.ToString()).GetHashCode();
			}
		}

		#endregion
		/// <summary>
		/// Maps each row by its (ipcc_code, co2Eq) pair. The casts rely on these columns' defaults,
		/// an empty string and false, for rows built from this schema.
		/// </summary>
		private Dictionary<TempKey, DataRow> createTempIndex(DataTable table)
		{
			Dictionary<TempKey, DataRow> indexIpcc = new Dictionary<TempKey, DataRow>(table.Rows.Count);
			foreach (DataRow row in table.Rows)
			{
				// Dictionary.Add throws on a duplicate (ipcc_code, co2Eq) pair, so each code
				// may appear at most once per co2Eq value in the table.
				indexIpcc.Add(new TempKey() { IpccCode = (string)row["ipcc_code"], CO2Eq = (bool)row["co2Eq"] }, row);
			}
			return indexIpcc;
		}

		/// <summary>
		/// The computed-cell colours and gradient come from application settings; InitializeRow and
		/// ApplyStyleToGrid both use this for aggregated rows.
		/// </summary>
		private void ApplyStyleToCell(UltraGridCell cell)
		{
			cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
			cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
			cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
			cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
		}

		private void CreateColumns4DataSource()
		{
			if (this.DataSource == null)
				return;

			// Rows are cleared before columns. Then come category, then an object-typed value
			// column for each gas from LoopAllGases, so it can hold numbers or text. Gas-type
			// columns are each followed by a string e_nk_ companion, and the helper columns come
			// last.
			this.DataSource.Clear();
			this.DataSource.Columns.Clear();

			DataColumn col = null;
			col = new DataColumn("category", System.Type.GetType("System.String"));
			col.Caption = "Categories";
			col.DefaultValue = string.Empty;
			this.DataSource.Columns.Add(col);

			// LoopAllGases iterates the GasGroupId index, so the index is created on first use,
			// keyed on GroupId.
			if (!Managers.MngGas.Exist("GasGroupId"))
			{
				Managers.MngGas.CreateSecondaryIndex("GasGroupId", true, "GroupId");
			}
			this.LoopAllGases((colType, colName, colCaption) =>
			{
				col = new DataColumn(colName, System.Type.GetType("System.Object"));
				this.DataSource.Columns.Add(col);
				// Every gas column starts unused. containRelevatData, CreateHeader and
				// hideUnusedColumns read this flag.
				col.ExtendedProperties.Add("used", false);
				switch (colType)
				{
					case ColumnType.gas:
						col = new DataColumn(string.Format("e_nk_{0}", colName), System.Type.GetType("System.String"));
						this.DataSource.Columns.Add(col);
						break;
				}
			});

			col = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
			col.DefaultValue = string.Empty;
			this.DataSource.Columns.Add(col);

			col = new DataColumn("co2Eq", System.Type.GetType("System.Boolean"));
			col.DefaultValue = false;
			this.DataSource.Columns.Add(col);

			col = new DataColumn("ipcc_level", System.Type.GetType("System.Int32"));
			this.DataSource.Columns.Add(col);

			col = new DataColumn("aggregated", System.Type.GetType("System.Boolean"));
			col.DefaultValue = false;
			this.DataSource.Columns.Add(col);

			col = new DataColumn("flag", System.Type.GetType("System.Boolean"));
			col.DefaultValue = false;
			this.DataSource.Columns.Add(col);
		}

		private void LoopAllGases(Action<ColumnType, string, string> action)
		{
			// Every schema, layout, header and aggregation step follows this sequence. The set of
			// gases must therefore stay the same between building the columns and using them, or
			// lookups by column name will miss.
			int groupId = -1;
			int changeGroup = -1;
			string groupAbbrevation = string.Empty;
			string groupName = string.Empty;

			// Gases are visited per group key in the order listed, with group 7 passed after 10,
			// so its columns come last.
			Managers.MngGas.LoopAndExecute("GasGroupId", (gas) =>
			{
				if (changeGroup == -1)
				{
					changeGroup = gas.GroupId;
				}

				if (changeGroup != gas.GroupId
					&& changeGroup != 7)
				{
					changeGroup = gas.GroupId;
				}

				if (groupId != gas.GroupId)
				{
					groupId = gas.GroupId;
				}

				// Gases for which the current GwpType reports a value through HasGwpValue get no
				// column.
				if (this.shrItems.GwpType.HasGwpValue(gas.Id))
					return;

				// The column name is the gas id as text. HFC-group gases are captioned by name and
				// all others by formula.
				action.Invoke(ColumnType.gas, gas.Id.ToString(), (gas.GroupId == GasGroupId.HFC) ? gas.Name : gas.Formulae);
			}, new object[] { (short)1 }, new object[] { (short)2 }, new object[] { (short)3 }, new object[] { (short)4 }, new object[] { (short)5 }, new object[] { (short)6 }, new object[] { (short)8 }, new object[] { (short)9 }, new object[] { (short)10 }, new object[] { (short)7 });
		}
	}
}
