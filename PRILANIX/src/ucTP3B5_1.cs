/*
 * Shows one worksheet as a grouped UltraGrid whose rows come from the IData4WorksheetUC supplied
 * through Data4UC, and computes each row's loss as area times emission factor in an added formula
 * column. OnUCActivate loads land-type conversion data if it is empty, announces the gas, then
 * asks Data4UC to fill the grid, and grid_InitializeLayout builds the group headers and columns
 * when the layout is created. All visible text is looked up through Data4UC.getText, so Data4UC
 * must be set before the Load event or any text lookup. Language and colour events from the
 * distributor re-run the text and style steps.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System.Data.SqlClient;
using Infragistics.Win.UltraWinCalcManager;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
	public partial class ucTP3B5_1
			: UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{
		#region Fields

		/// <summary>
		/// Worksheet data source; every getText and FillData call goes through it, so it must be
		/// assigned before the control loads or is activated.
		/// </summary>
		private IData4WorksheetUC data4UC;
		/// <summary>
		/// Backing field for Initialization; OnUCActivate holds it true while the grid is being
		/// refilled.
		/// </summary>
		private bool initialization;

		#endregion

		#region Properties

		private SharedItems ShrItems { get; set; }
		
		private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

		#endregion

		/// <summary>
		/// Subscribes to the distributor's colour and language events; OnUCDeactivate removes these
		/// same two handlers. Passing a null distributor throws at the first subscription.
		/// </summary>
		public ucTP3B5_1(MimeVex.Common.Events.IEventDistributor eventDistributor)
		{
			InitializeComponent();

			this.ShrItems = SharedItems.Instance;

			this.Initialization = false;

			this.EventDistributor = eventDistributor;
			this.EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged += this.OnLanguageChanged;
		}

		#region event handling

		private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
		{
			// Static texts are relabelled first, then the grid headers, rows and footer.
			this.changeStaticTexts();
			this.changeDynamicTexts();
		}

		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
		{
			// The grid is null only if a colour event arrives before InitializeComponent has
			// assigned it.
			if (this.Grid != null)
			{
				UltraUtilities.ApplyStyle2Grid(this.Grid, e);
			}
		}

		#endregion
		#region UC

		/// <summary>
		/// Reloads the worksheet. Initialization stays true from the first step through FillData
		/// and is reset to false only after FillData returns; if FillData throws, it stays true.
		/// </summary>
		public void OnUCActivate()
		{
			this.Initialization = true;

			// Conversion data is built only when empty, so repeated activations reuse what is
			// already loaded.
			if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
			{
				this.ShrItems.IpccCategory.FillLandTypeConversionData();
			}

			// Listeners are told the gas before the data is filled.
			this.raiseSelectedGasChanged(this.SelectedGas);

			this.Data4UC.FillData(this);

			this.Initialization = false;
		}

		/// <summary>
		/// Detaches the two handlers added in the constructor; OnUCActivate does not add them
		/// again.
		/// </summary>
		public void OnUCDeactivate()
		{
			this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
		}

		#endregion

		public bool Initialization
		{
			get { return this.initialization; }
			set { this.initialization = value; }
		}

		public UltraGrid Grid
		{
			get { return this.grid3B5_1; }
		}

		public Button BtnRowSave
		{
			get { return this.btnRowSave; }
		}

		/// <summary>
		/// The grid layout sets AllowDelete to False and the control has no delete-rows button, so
		/// this returns null; callers using the interface have to allow for that.
		/// </summary>
		public Button BtnDelRows
		{
			get { return null; }
		}

		public Button BtnUncertainties
		{
			get { return this.btnUncertainties; }
		}

		public IData4WorksheetUC Data4UC
		{
			get { return this.data4UC; }
			set { this.data4UC = value; }
		}

		#region IWorksheet Members

		public string Sector
		{
			get { return this.lblSector.Text; }
		}

		public string Category
		{
			get { return this.lblCategory.Text; }
			// Whitespace is trimmed; a null value throws NullReferenceException from Trim.
			set { this.lblCategory.Text = value.Trim(); }
		}

		public string Sheet
		{
			get { return this.lblSheet.Text; }
		}

		public string SubCategory
		{
			get { return this.lblSubCategory.Text; }
			set { this.lblSubCategory.Text = value.Trim(); }
		}

		#endregion

		#region Texts

		private string Remark 
		{
			// The text properties below are re-read on each access, so they follow the current
			// language without caching.
			get { return this.getText(144); }
		}
		
		private string NK 
		{
			get { return this.getText(202); }
		}

		private string MissingValue 
		{
			get { return this.getText(166); }
		}
		
		private string NotEstimated 
		{
			get { return this.getText(214); }
		}

		private string Uncertainties 
		{
			get { return this.getText(174); }
		}

		private string IncludedElsewhere 
		{
			get { return this.getText(237); }
		}

		private string Confidential 
		{
			get { return this.getText(238); }
		}

		private string NotOccuring 
		{
			get { return this.getText(239); }
		}

		// ColumnHeaders
		private string Equation 
		{
			get { return this.getText(652); }
		}

		private string LandUseCategory 
		{
			get { return this.getText(653); }
		}

		private string Area 
		{
			// The unit goes on a second line so the header wraps.
			get { return this.getText(753) + Environment.NewLine + "(ha)"; }
		}

		private string EmissionFactor 
		{
			get { return this.getText(707) + Environment.NewLine + this.getText(708); }
		}

		private string AnnualLoss 
		{
			get { return this.getText(754) + Environment.NewLine + this.getText(663); }
		}

		private string InitLandUse 
		{
			get { return this.getText(664); }
		}

		private string FinalLandUse 
		{
			get { return this.getText(665); }
		}

		private string SubcategoriesForReportingYear 
		{
			get { return this.getText(666); }
		}

		private string Table63 
		{
			// The table number is appended to the translated word, so only the word changes with
			// language.
			get { return this.getText(762) + " 6.3"; }
		}

		private string AvailableArea
		{
			get { return this.getText(816) + Environment.NewLine + "(ha)"; }
		}

		#endregion

		#region grid events

		// muss da sein
		private void grid_AfterExitEditMode(object sender, EventArgs e)
		{
			UltraGridCell activeCell = this.Grid.ActiveCell;
		}

		
		/// <summary>
		/// Builds a three-level group header tree in band 0 and places each data column in a
		/// third-level group. Top level: the land-use category group (grp1), the equation group
		/// (grpB) and an untitled documentation group (grpDoc). Level two and three groups hang
		/// under these and carry sub-headings and the symbols A, EF and Lorganic. The column keys
		/// used here must exist in the bound data, except carbon_loss, which is added here; a
		/// missing key makes the indexer throw.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// New and deleted rows are not allowed, so the row set is fixed by what FillData
			// loads.
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
			e.Layout.Override.AllowAddNew = AllowAddNew.No;
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;

			e.Layout.Override.RowSizing = RowSizing.AutoFree;

			e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			// Column headers are hidden; the group headers built below act as the headers.
			e.Layout.Bands[0].ColHeadersVisible = false;

			e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
				e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.26");
					e.Layout.Bands[0].Groups.Add("grpDoc", "");

						e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
						e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];


						e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
						e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

			
						e.Layout.Bands[0].Groups.Add("grpAA1", this.AvailableArea);
						e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];


						e.Layout.Bands[0].Groups.Add("grpArea1", this.Area);
						e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

						e.Layout.Bands[0].Groups.Add("grpEF1", this.EmissionFactor);
						e.Layout.Bands[0].Groups["grpEF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

						e.Layout.Bands[0].Groups.Add("grpCarbonLoss1", this.AnnualLoss);
						e.Layout.Bands[0].Groups["grpCarbonLoss1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

	
						e.Layout.Bands[0].Groups.Add("grpDoc1", "");
						e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
						
						
							e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
							e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
							

							e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
							e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
							

							e.Layout.Bands[0].Groups.Add("grpAA2", "");
							e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];
							

							e.Layout.Bands[0].Groups.Add("grpArea2", "");
							e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
							

							e.Layout.Bands[0].Groups.Add("grpEF2", this.Table63);
							e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF1"];
							

							e.Layout.Bands[0].Groups.Add("grpCarbonLoss2", "Lorganic = A * EF");
							e.Layout.Bands[0].Groups["grpCarbonLoss2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss1"];
							

							e.Layout.Bands[0].Groups.Add("grpDoc2", "");
							e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

							
								e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
								e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
								
						
								e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
								e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
								

								e.Layout.Bands[0].Groups.Add("grpAA3", "");
								e.Layout.Bands[0].Groups["grpAA3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA2"];
								

								e.Layout.Bands[0].Groups.Add("grpArea3", "A");
								e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];

								
								e.Layout.Bands[0].Groups.Add("grpEF3", "EF");
								e.Layout.Bands[0].Groups["grpEF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF2"];
								

								e.Layout.Bands[0].Groups.Add("grpCarbonLoss3", "Lorganic");
								e.Layout.Bands[0].Groups["grpCarbonLoss3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonloss2"];
							

								e.Layout.Bands[0].Groups.Add("grpDoc3", "");
								e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

			
			// The record id is hidden; it stays in the data for the data layer.
			e.Layout.Bands[0].Columns["record_id"].Hidden = true;


			// When the initial and final land type ids are equal there is no conversion, so the
			// initial land type column is hidden; otherwise it is shown read-only in grey.
			if (this.ShrItems.IpccCategory.LandTypeIdInitial == this.ShrItems.IpccCategory.LandTypeIdFinal)
				e.Layout.Bands[0].Columns["LandTypeInit"].Hidden = true;
			else
			{
				e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
				e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
				e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
				e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
			}

			e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;

			e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
			e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;

			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;


			// Available area is shown read-only; grid_BeforeCellUpdate uses it as the upper limit
			// for area.
			e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
			e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.Disabled;

			e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
			e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
			// The area column keeps a MinValue of 0 and gets the actt_data_ass tag, while ef_value
			// below is tagged skip.
			e.Layout.Bands[0].Columns["area"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
			e.Layout.Bands[0].Columns["area"].MinValue = 0;

			e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF3"];
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.skip;
			e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
			// The emission factor is read-only here; only area can be edited.
			e.Layout.Bands[0].Columns["ef_value"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

			// Unbound column whose value comes from the formula: with area 120 and ef_value 2.5 it
			// shows 300.
			UltraGridColumn column = e.Layout.Bands[0].Columns.Add("carbon_loss");
			column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss3"];
			column.CellAppearance.TextHAlign = HAlign.Right;
			column.Formula = "[area] * [ef_value]";

			// The documentation buttons go into the deepest documentation group, after which the
			// raw documentation column is hidden.
			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

			e.Layout.Bands[0].Columns["documentation"].Hidden = true;

			// Footer sums for area and carbon loss; the loss sum adds the computed formula values
			// row by row.
			e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries.Add("sumCarbonLoss", SummaryType.Sum, e.Layout.Bands[0].Columns["carbon_loss"], SummaryPosition.UseSummaryPositionColumn);

			// The footer caption is translated and is set again in changeDynamicTexts on a
			// language change.
			this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

			UltraUtilities.ApplyStyle2Grid(this.Grid, null);

			// Fixed label heights for the land-use header groups so their captions align with the
			// taller wrapped headers beside them.
			e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
			e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

			// Rows are sorted ascending on the final custom land type using the dedicated comparer
			// rather than plain value order.
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
		}


		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// The grid must be bound to a DataView or DataTable; any other list object makes this
			// cast throw.
			DataRowView drv = (DataRowView)e.Row.ListObject;

			// Runs for each row as it is set up and again when changeDynamicTexts refreshes the
			// rows.
			UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row);
		}

		#endregion

		#region Texte

		private string getText(int id)
		{
            return this.Data4UC.getText(id);
		}

		private string getText(Control ctrl)
		{
            return this.Data4UC.getText(ctrl);
		}
		#endregion

		/// <summary>
		/// Only the row-save button follows this flag.
		/// </summary>
		public void SetControls(bool enabled)
		{
			this.btnRowSave.Enabled = enabled;
		}

		private void changeStaticTexts()
		{
			this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);

			// A colon and space are appended to each translated legend.
			this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
			this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
			this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
			this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));

			this.gbxData.Text = this.getText(this.gbxData);

			this.btnUncertainties.Text = this.getText(this.btnUncertainties);
			this.btnRowSave.Text = this.getText(this.btnRowSave);
			// These three buttons take their texts from fixed ids, not from a control lookup.
			this.btnLandTypeManager.Text = this.getText(671);//Land Type Manager
			this.btnResetData.Text = this.getText(678);//Reset Data
			this.btnTSEntry.Text = this.getText(1242);//Time series data entry...
		}


		/// <summary>
		/// Each step is guarded so a language change arriving before the layout or the data exists
		/// does nothing instead of throwing.
		/// </summary>
		private void changeDynamicTexts()
		{
			if (this.Grid != null)
			{
				if (this.Grid.DisplayLayout != null &&
					this.Grid.DisplayLayout.Bands != null &&
					this.Grid.DisplayLayout.Bands.Count > 0 &&
					this.Grid.DisplayLayout.Bands[0].Groups != null && 
					this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
				{
					setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
				}

				if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
				{
					// Firing InitializeRow again makes grid_InitializeRow re-apply row texts in
					// the new language.
					this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
				}

				if (this.Grid.DisplayLayout != null &&
					this.Grid.DisplayLayout.Bands != null &&
					this.Grid.DisplayLayout.Bands.Count > 0)
				{
					this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
				}
			}
		}

		/// <summary>
		/// Re-applies only the translated captions from grid_InitializeLayout; blank captions and
		/// the fixed symbols A, EF, Lorganic and the formula caption are left unchanged. The keys
		/// must match those created there.
		/// </summary>
		private void setGridHeaderTexts(GroupsCollection gc)
		{
			gc["grp1"].Header.Caption = this.LandUseCategory;
			gc["grpB"].Header.Caption = this.Equation + " 2.26";
			gc["grpAA1"].Header.Caption = this.AvailableArea;
			gc["grpArea1"].Header.Caption = this.Area;
			gc["grpEF1"].Header.Caption = this.EmissionFactor;
			gc["grpCarbonLoss1"].Header.Caption = this.AnnualLoss;
			gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
			gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
			gc["grpEF2"].Header.Caption = this.Table63;
		}

		private void uc_Load(object sender, EventArgs e)
		{
			// Only static texts are set on load; grid captions are set when the layout is built.
			this.changeStaticTexts();
		}

		private void btnLandTypeManager_Click(object sender, EventArgs e)
		{
			Program.MainForm.OpenLandTypeManager();
		}

		private void btnResetData_Click(object sender, EventArgs e)
		{
			// If the current worksheet does not support resetting, the click does nothing and
			// shows no message.
			IDataResetable dataResetable = this.Data4UC.GetWorksheet(this.ShrItems.Worksheet) as IDataResetable;
			if (dataResetable == null)
				return;

			DialogResult dr = MessageBox.Show(this.getText(677), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dr != DialogResult.Yes)
				return;
			
			// Data is reset for the current inventory only after the user answers Yes, and then
			// the grid is reloaded from the data source.
			dataResetable.ResetData(this.ShrItems.CurrentInventory);
			this.Data4UC.FillData(this);
		}

		/// <summary>
		/// Validates edits to area before they are committed; other columns pass through. An empty
		/// value (DBNull) is accepted. A negative value is refused with a warning. A value above
		/// the row's available area is refused with the limit in the message: with area_max 500,
		/// entering 600 is cancelled and the message ends in "(500)", while 500 itself is accepted.
		/// Setting e.Cancel keeps the old value.
		/// </summary>
		private void grid_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
		{
			if (e.Cell.Column.Key == "area")
			{
				if (e.NewValue == DBNull.Value)
					return;

				// The unboxing casts need both values to be boxed doubles; a DBNull in area_max
				// makes the second cast throw InvalidCastException.
				if ((double)e.NewValue < 0)
				{
					MessageBox.Show(this.getText(719), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					return;
				}

				if ((double)e.NewValue > (double)e.Cell.Row.Cells["area_max"].Value)
				{
					string message = this.getText(718) + " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")";
					MessageBox.Show(message, this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
				}
			}
		}

		private void btnTSEntry_Click(object sender, EventArgs e)
		{
			// The dialog is modal; after it closes, OnUCActivate reloads the grid so entries made
			// in the dialog appear.
			FormTimeseriesDataEntry dlgTSEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
			dlgTSEntry.ShowDialog(this);			
			this.OnUCActivate();
		}


		#region IGasControl Members

		public event EventHandler<GasArgs> SelectedGasChanged;

		public Gas SelectedGas
		{
			// Always returns the gas with id 1 from the gas manager.
			get { return Managers.MngGas.GetItem(1); }
		}

		private void raiseSelectedGasChanged(Gas gas)
		{
			// The event is raised only if a handler is attached; with none, the call does nothing.
			if (this.SelectedGasChanged != null)
			{
				this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
			}
		}

		#endregion

	}
}
