/*
 * Shows the grassland biomass carbon-stock worksheet as an editable grid, and keeps each row's
 * carbon change and the per-group subtotals up to date as cells are edited. When the control is
 * activated it loads land-type conversion data if needed, announces its fixed gas, and asks
 * Data4UC to fill the grid, which lets the grid's layout and row events style the columns and
 * compute values. Every caption comes from Data4UC's text lookup, so Data4UC must be assigned and
 * castable to IData4UC before the control loads or texts are requested. Language and colour-scheme
 * changes arrive through the event distributor passed to the constructor until OnUCDeactivate
 * detaches them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
	public partial class ucTP3B3_3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{
		#region Private

		/// <summary>
		/// Data source for the worksheet and the text lookup behind every caption; set from outside
		/// through Data4UC.
		/// </summary>
		private IData4WorksheetUC data4UC;
		/// <summary>
		/// Backing field of Initialization; true only while OnUCActivate is filling the grid.
		/// </summary>
		private bool initialization;

		/// <summary>
		/// Application-wide shared state, taken from SharedItems.Instance in the constructor and
		/// used for the IPCC category, current worksheet and inventory.
		/// </summary>
		private SharedItems ShrItems
		{
			get;
			set;
		}

		private MimeVex.Common.Events.IEventDistributor EventDistributor
		{
			get;
			set;
		}

		#endregion Private

		#region Public

		public ucTP3B3_3(MimeVex.Common.Events.IEventDistributor eventDistributor)
		{
			// InitializeComponent must run first so the grid and labels exist before any handler
			// can touch them.
			InitializeComponent();
			this.ShrItems = SharedItems.Instance;
			this.Initialization = false;
			this.EventDistributor = eventDistributor;
			// Both subscriptions stay in place until OnUCDeactivate removes them.
			this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			this.EventDistributor.LanguageChanged += OnLanguageChanged;
		}

		private void OnLanguageChanged(object sender, LanguageArgs e)
		{
			// Static texts cover labels and buttons; dynamic texts cover grid group captions, row
			// contents and the summary footer.
			this.changeStaticTexts();
			this.changeDynamicTexts();
		}

		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
		{
			// A colour change can arrive before the designer grid exists, hence the null check.
			if (this.Grid != null)
			{
				UltraUtilities.ApplyStyle2Grid(this.Grid, e);
			}
		}

		public void OnUCActivate()
		{
			// Raised for the whole activation so the fill below happens with Initialization
			// reading true; it is cleared again at the end.
			this.Initialization = true;

			// Conversion data is loaded first, so it is present when FillData runs and when the
			// layout handler compares the initial and final land type ids.
			if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
			{
				ShrItems.IpccCategory.FillLandTypeConversionData();
			}

			// Raised before the fill, with the single gas that SelectedGas always returns.
			this.raiseSelectedGasChanged(this.SelectedGas);

			this.Data4UC.FillData(this);

			this.Initialization = false;
		}

		public void OnUCDeactivate()
		{
			// Detaches the handlers attached in the constructor, so language and colour changes
			// are no longer received after this call.
			this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
		}

		public bool Initialization
		{
			get { return this.initialization; }
			set { this.initialization = value; }
		}

		public UltraGrid Grid
		{
			get { return this.grid3B3_3; }
		}

		public Button BtnRowSave
		{
			get { return this.btnRowSave; }
		}

		/// <summary>
		/// This worksheet has no delete-rows button, so callers get null; deleting rows is also
		/// switched off in the grid layout.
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

		public string Sector
		{
			get { return lblSector.Text; }
		}

		public string Category
		{
			get { return this.lblCategory.Text; }
			// The label keeps the trimmed value, so leading and trailing spaces are never shown.
			set { this.lblCategory.Text = value.Trim(); }
		}

		public string Sheet
		{
			get { return lblSheet.Text; }
		}

		public string SubCategory
		{
			get { return this.lblSubCategory.Text; }
			set { this.lblSubCategory.Text = value.Trim(); }
		}

		/// <summary>
		/// Each of these reads a translated string by numeric text id at the moment it is used, so
		/// a language change is picked up on the next read.
		/// </summary>
		private string Remark { get { return this.getText(144); } }
		private string NK { get { return this.getText(202); } }
		private string MissingValue { get { return this.getText(166); } }
		private string NotEstimated { get { return this.getText(214); } }
		private string Uncertainties { get { return this.getText(174); } }
		private string IncludedElsewhere { get { return this.getText(237); } }
		private string Confidential { get { return this.getText(238); } }
		private string NotOccuring { get { return this.getText(239); } }

		private string Equation { get { return this.getText(652); } }
		private string LandUseCategory { get { return this.getText(653); } }
		/// <summary>
		/// Puts the translated text on the first line and "(ha)" on the second, so the header wraps
		/// into two lines.
		/// </summary>
		private string Area { get { return string.Format("{1}{0}(ha)", Environment.NewLine, this.getText(769)); } }
		private string VegetationType { get { return this.getText(636); } }
		/// <summary>
		/// The two-text headers below use the same pattern: first text, a line break, then second
		/// text.
		/// </summary>
		private string StocksAfterConv { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(770), this.getText(703)); } }
		private string StocksBeforeConv { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(757), this.getText(703)); } }
		private string CarbonFraction { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(660), this.getText(661)); } }
		private string GrowthRate { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(758), this.getText(663)); } }
		private string CarbonStockRemoved { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(759), this.getText(663)); } }
		private string CarbonChange { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(742), this.getText(663)); } }

		private string InitLandUse { get { return this.getText(664); } }
		private string FinalLandUse { get { return this.getText(665); } }
		private string SubcategoriesForReportingYear { get { return this.getText(666); } }
		/// <summary>
		/// Combines a literal "0", two translated words and the literal "6.4" on one line.
		/// </summary>
		private string ZeroOrTable64 { get { return String.Format("0 {0} {1} 6.4", this.getText(771), this.getText(762)); } }
		private string Section6312 { get { return String.Format("{0} 6.3.1.2", this.getText(764)); } }
		private string CarbonFraction2 { get { return this.getText(772); } }
		private string Table59 { get { return String.Format("{0} 5.9", this.getText(762)); } }
		private string NationalEstimates { get { return this.getText(1684); } }

		#endregion Public

		#region Event Handlers

		#region Grids

		private void grid_AfterExitEditMode(Object sender, EventArgs e)
		{
			UltraGridCell ugc = (sender as UltraGrid).ActiveCell;
		}

		private void grid_InitializeLayout(Object sender, InitializeLayoutEventArgs e)
		{
			// Lets the grid show error info on rows and cells, which SetNKAndErrorToRow in the row
			// handler relies on.
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
			e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
			// New rows may be added but never deleted here, which matches BtnDelRows returning
			// null.
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			e.Layout.Override.RowSizing = RowSizing.AutoFree;
			e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			// initialize band 0
			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			// Column headers are hidden, so the deepest group above each column (ΔA, Ba, Bb and so
			// on) serves as its visible header.
			e.Layout.Bands[0].ColHeadersVisible = false;

			// Builds a four-level header tree: four top groups, then three chains of nested groups
			// ending in a level-3 group that holds the actual column; keys must match
			// setGridHeaderTexts and the column mapping below.
			e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
			e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.16");
			e.Layout.Bands[0].Groups.Add("grpC", this.Equation + " 2.15,2.16");
			// The documentation branch keeps empty captions at every level so the action buttons
			// line up under a blank header of the same depth.
			e.Layout.Bands[0].Groups.Add("grpDoc", "");
			e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
			e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
			e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
			e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
			e.Layout.Bands[0].Groups.Add("grpVeget1", "");
			e.Layout.Bands[0].Groups["grpVeget1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("grpArea1", this.Area);
			e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("grpSAC1", this.StocksAfterConv);
			e.Layout.Bands[0].Groups["grpSAC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("grpSBC1", this.StocksBeforeConv);
			e.Layout.Bands[0].Groups["grpSBC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("grpCF1", this.CarbonFraction);
			e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("grpGrowthRate1", this.GrowthRate);
			e.Layout.Bands[0].Groups["grpGrowthRate1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
			e.Layout.Bands[0].Groups.Add("grpCsRemoved1", this.CarbonStockRemoved);
			e.Layout.Bands[0].Groups["grpCsRemoved1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
			e.Layout.Bands[0].Groups.Add("grpCarbonChange1", this.CarbonChange);
			e.Layout.Bands[0].Groups["grpCarbonChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
			e.Layout.Bands[0].Groups.Add("grpDoc1", "");
			e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
			e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
			e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
			e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
			e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
			e.Layout.Bands[0].Groups.Add("grpArea2", "");
			e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
			e.Layout.Bands[0].Groups.Add("grpVeget2", this.VegetationType);
			e.Layout.Bands[0].Groups["grpVeget2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget1"];
			e.Layout.Bands[0].Groups.Add("grpSAC2", this.ZeroOrTable64);
			e.Layout.Bands[0].Groups["grpSAC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC1"];
			e.Layout.Bands[0].Groups.Add("grpSBC2", this.Section6312);
			e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];
			e.Layout.Bands[0].Groups.Add("grpCF2", this.CarbonFraction2);
			e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];
			e.Layout.Bands[0].Groups.Add("grpGrowthRate2", this.NationalEstimates);
			e.Layout.Bands[0].Groups["grpGrowthRate2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate1"];
			e.Layout.Bands[0].Groups.Add("grpCsRemoved2", this.NationalEstimates);
			e.Layout.Bands[0].Groups["grpCsRemoved2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved1"];
			// The caption states the row formula that updateCarbonChange computes in code; the two
			// must be kept in step.
			e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg + ((Ba - Bb) * ΔA) * CF - ΔCl");
			e.Layout.Bands[0].Groups["grpCarbonChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange1"];
			e.Layout.Bands[0].Groups.Add("grpDoc2", "");
			e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
			e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
			e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
			e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
			e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
			e.Layout.Bands[0].Groups.Add("grpVeget3", "");
			e.Layout.Bands[0].Groups["grpVeget3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget2"];
			e.Layout.Bands[0].Groups.Add("grpArea3", "ΔA");
			e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
			e.Layout.Bands[0].Groups.Add("grpSAC3", "Ba");
			e.Layout.Bands[0].Groups["grpSAC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC2"];
			e.Layout.Bands[0].Groups.Add("grpSBC3", "Bb");
			e.Layout.Bands[0].Groups["grpSBC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC2"];
			e.Layout.Bands[0].Groups.Add("grpCF3", "CF");
			e.Layout.Bands[0].Groups["grpCF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF2"];
			e.Layout.Bands[0].Groups.Add("grpGrowthRate3", "ΔCg");
			e.Layout.Bands[0].Groups["grpGrowthRate3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate2"];
			e.Layout.Bands[0].Groups.Add("grpCsRemoved3", "ΔCl");
			e.Layout.Bands[0].Groups["grpCsRemoved3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved2"];
			e.Layout.Bands[0].Groups.Add("grpCarbonChange3", "∆Cb");
			e.Layout.Bands[0].Groups["grpCarbonChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange2"];
			e.Layout.Bands[0].Groups.Add("grpDoc3", "");
			e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

			// Of the data columns placed below, only growth_rate and cs_removed are left enabled;
			// the others are greyed out and disabled.
			e.Layout.Bands[0].Columns["record_id"].Hidden = true;
			e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
			e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
			// When the initial and final land types are the same, the final land type column is
			// hidden and never placed under its group.
			if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
			{
				e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
			}
			else
			{
				e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
				e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
				e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
				e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
			}
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
			e.Layout.Bands[0].Columns["vegetation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpVeget3"];
			e.Layout.Bands[0].Columns["vegetation"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["vegetation"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
			e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["stocks_after_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC3"];
			e.Layout.Bands[0].Columns["stocks_after_conv"].CellAppearance.TextHAlign = HAlign.Right;
			// Tags mark columns for the shared UltraUtilities helpers; inputs here are tagged skip
			// or actvt_data_ass and the result column total.
			e.Layout.Bands[0].Columns["stocks_after_conv"].Tag = UltraUtilities.ColumnTag.skip;
			e.Layout.Bands[0].Columns["stocks_after_conv"].MinValue = 0;
			e.Layout.Bands[0].Columns["stocks_after_conv"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["stocks_after_conv"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
			e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
			e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
			e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
			e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["carbon_fraction"].Tag = UltraUtilities.ColumnTag.skip;
			e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
			// Carbon fraction is limited to the range 0 to 1; the stock, growth and removal
			// columns only get a lower limit of 0.
			e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
			e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate3"];
			e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
			e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;
			e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved3"];
			e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
			e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;
			// The computed column is disabled because updateCarbonChange writes it from the other
			// cells.
			UltraGridColumn ugc = e.Layout.Bands[0].Columns["carbon_change"];
			ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange3"];
			ugc.CellAppearance.TextHAlign = HAlign.Right;
			ugc.Tag = UltraUtilities.ColumnTag.total;
			ugc.CellActivation = Activation.Disabled;

			// Places the shared action buttons under the deepest documentation group; the raw
			// documentation column itself is hidden.
			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
			e.Layout.Bands[0].Columns["documentation"].Hidden = true;

			// Adds a footer total on carbon_change, computed by a custom calculator that is given
			// the vegetation column key, the column that marks Subtotal rows.
			UltraGridSummary ugs = e.Layout.Bands[0].Summaries.Add("sumCarbonChange",
				SummaryType.Custom, new ExcludeSubtotalCustomSummaryCalculator("vegetation"), e.Layout.Bands[0].Columns["carbon_change"],
				SummaryPosition.UseSummaryPositionColumn, e.Layout.Bands[0].Columns["carbon_change"]);


			// The footer caption is looked up from the grid control itself rather than by text id.
			this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

			UltraUtilities.ApplyStyle2Grid(this.Grid, null);


			// Label heights are fixed after the tree is built so the land use headers get room for
			// their wrapped text.
			e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
			e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
		}

		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			DataRowView drv = (DataRowView)e.Row.ListObject;
			// Rows whose vegetation value is the text "Subtotal" are display-only: all cells are
			// hidden except the label and the green carbon change value.
			if ((e.Row.Cells["vegetation"].Value as string) == "Subtotal")
			{
				foreach (UltraGridCell cell in e.Row.Cells)
				{
					cell.Hidden = true;
				}
				e.Row.Cells["vegetation"].Hidden = false;
				e.Row.Cells["vegetation"].Appearance.FontData.Bold = DefaultableBoolean.True;
				e.Row.Cells["carbon_change"].Hidden = false;
				e.Row.Cells["carbon_change"].Appearance.BackColor = Color.Green;
			}
			else
			{
				// Ordinary rows recompute their own carbon change and every subtotal, then get
				// not-known and error markers from the underlying data row.
				this.updateCarbonChange(e.Row);
				UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");

			}
		}

		private void grid3B3_3_AfterCellUpdate(object sender, CellEventArgs e)
		{
			// Any edited cell triggers a full recompute of that row and of all subtotals.
			updateCarbonChange(e.Cell.Row);
		}

		#endregion Grids

		private void changeStaticTexts()
		{
			this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
			this.lblLegendSector.Text = this.getText(this.lblLegendSector) + ": ";
			this.lblLegendCategory.Text = this.getText(this.lblLegendCategory) + ": ";
			this.lblLegendSubcategory.Text = this.getText(this.lblLegendSubcategory) + ": ";
			this.lblLegendSheet.Text = this.getText(this.lblLegendSheet) + ": ";
			this.gbxData.Text = this.getText(this.gbxData);
			this.btnUncertainties.Text = this.getText(this.btnUncertainties);
			this.btnRowSave.Text = this.getText(this.btnRowSave);
			this.btnLandTypeManager.Text = this.getText(671);
			this.btnResetData.Text = this.getText(678);
			this.btnTSEntry.Text = this.getText(1242);
		}

		private void changeDynamicTexts()
		{
			// This can run before the grid has a layout, bands, groups or rows, so each part is
			// guarded separately.
			if (this.Grid != null)
			{
				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
					this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
				{
					setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
				}
				if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
				{
					// Re-firing InitializeRow rebuilds cell styling and values in the new
					// language.
					this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
				}
				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
				{
					this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
				}
			}
		}

		/// <summary>
		/// Only groups with translated captions are renamed; empty captions and fixed symbols such
		/// as ΔA keep what InitializeLayout gave them.
		/// </summary>
		private void setGridHeaderTexts(GroupsCollection gc)
		{
			gc["grp1"].Header.Caption = this.LandUseCategory;
			gc["grpB"].Header.Caption = this.Equation + " 2.16";
			gc["grpC"].Header.Caption = this.Equation + " 2.15,2.16";
			gc["grpArea1"].Header.Caption = this.Area;
			gc["grpSAC1"].Header.Caption = this.StocksAfterConv;
			gc["grpSBC1"].Header.Caption = this.StocksBeforeConv;
			gc["grpCF1"].Header.Caption = this.CarbonFraction;
			gc["grpGrowthRate1"].Header.Caption = this.GrowthRate;
			gc["grpCsRemoved1"].Header.Caption = this.CarbonStockRemoved;
			gc["grpCarbonChange1"].Header.Caption = this.CarbonChange;
			gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
			gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
			gc["grpVeget2"].Header.Caption = this.VegetationType;
			gc["grpSAC2"].Header.Caption = this.ZeroOrTable64;
			gc["grpSBC2"].Header.Caption = this.Section6312;
			gc["grpCF2"].Header.Caption = this.CarbonFraction2;
			gc["grpGrowthRate2"].Header.Caption = this.NationalEstimates;
			gc["grpCsRemoved2"].Header.Caption = this.NationalEstimates;
		}

		/// <summary>
		/// Computes growth_rate + (stocks_after_conv - stocks_before_conv) * area * carbon_fraction
		/// - cs_removed, passing 0 as the fallback for every input. Example: 2 + (10 - 4) * 3 * 0.5
		/// - 1 = 10. The result goes straight into the bound data row.
		/// </summary>
		private void updateCarbonChange(UltraGridRow row)
		{
			((DataRowView)row.ListObject).Row["carbon_change"] =
				Utilities.Convert2DoubleOrDefault(row.Cells["growth_rate"].Value, 0) +
				(Utilities.Convert2DoubleOrDefault(row.Cells["stocks_after_conv"].Value, 0) -
				Utilities.Convert2DoubleOrDefault(row.Cells["stocks_before_conv"].Value, 0)) *
				Utilities.Convert2DoubleOrDefault(row.Cells["area"].Value, 0) *
				Utilities.Convert2DoubleOrDefault(row.Cells["carbon_fraction"].Value, 0) -
				Utilities.Convert2DoubleOrDefault(row.Cells["cs_removed"].Value, 0);

			DataRowView drv;
			Double subtotal = 0;

			// Walks every grid row in display order, keeping a running sum of carbon change and
			// writing it into each Subtotal row before restarting at 0. Example: rows 5 and 3 then
			// a Subtotal give 8; a following row 2 then a Subtotal gives 2. Rows after the last
			// Subtotal are summed but written nowhere.
			foreach (UltraGridRow ugr in this.Grid.Rows)
			{
				drv = (DataRowView)ugr.ListObject;
				if (ugr.Cells["vegetation"].Value.ToString() == "Subtotal")
				{
					drv.Row["carbon_change"] = subtotal;
					subtotal = 0;
				}
				else
				{
					subtotal += Utilities.Convert2DoubleOrDefault(ugr.Cells["carbon_change"].Value, 0);
				}
			}
		}

		private String getText(int id)
		{
			// Both overloads cast Data4UC to IData4UC, so Data4UC must be set and implement that
			// interface before any text is requested.
			return ((IData4UC)this.Data4UC).getText(id);
		}

		private String getText(Control ctrl)
		{
			return ((IData4UC)this.Data4UC).getText(ctrl);
		}

		#endregion Event Handlers

		#region ISharedUc

		public void SetControls(Boolean enabled)
		{
			// Only the row-save button follows the enabled flag; the grid itself is not changed
			// here.
			this.btnRowSave.Enabled = enabled;
		}

		#endregion ISharedUc

		private void uc_Load(Object sender, EventArgs e)
		{
			// Dynamic texts are not set here because the grid layout may not exist yet at load
			// time.
			this.changeStaticTexts();
		}

		private void btnLandTypeManager_Click(Object sender, EventArgs e)
		{
			Program.MainForm.OpenLandTypeManager();
		}

		private void btnResetData_Click(Object sender, EventArgs e)
		{
			// Resetting is offered only when the current worksheet implements IDataResetable;
			// otherwise the click does nothing.
			IDataResetable resetable = this.Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
			if (resetable == null)
			{
				return;
			}

			// The user must answer Yes; any other answer leaves the data untouched.
			DialogResult result = MessageBox.Show(this.getText(677), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result != DialogResult.Yes)
			{
				return;
			}

			resetable.ResetData(ShrItems.CurrentInventory);
			// Refills the grid so the reset values and recomputed totals are shown.
			this.Data4UC.FillData(this);
		}

		private void btnTSEntry_Click(Object sender, EventArgs e)
		{
			FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
			// The dialog is modal, so the reload below runs only after it closes.
			dlg.ShowDialog(this);
			// Re-runs the full activation to reload data that the dialog may have changed.
			this.OnUCActivate();
		}

		#region GasControl Members

		public event EventHandler<GasArgs> SelectedGasChanged;

		public Gas SelectedGas
		{
			get
			{
				// Always returns the gas whose id is 1; this worksheet has no gas selection.
				return Managers.MngGas.GetItem((Int16)1);
			}
		}

		private void raiseSelectedGasChanged(Gas gas)
		{
			// The event is raised only if at least one handler is attached.
			if (this.SelectedGasChanged != null)
				this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
		}

		#endregion
	}
}
