/*
 * Shows one worksheet as a grouped UltraGrid in which each land-conversion row gets a formula
 * result, area × (stocks after − stocks before) × carbon fraction / 1000, and an on-site total
 * that adds a hidden peat-soil emissions column to that result. The host assigns Data4UC and calls
 * OnUCActivate, which prepares land-type conversion data, raises the gas event for gas 1 and lets
 * Data4UC.FillData load the grid while Initialization is true. Loading fires
 * grid_InitializeLayout, which builds a three-level header tree with formula columns and
 * summaries, and grid_InitializeRow, which hides the calculation cells of managed-peatsoil rows.
 * Every caption comes from Data4UC.getText, by number or by control. Colour-scheme and language
 * events are subscribed in the constructor and removed in OnUCDeactivate.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;

namespace PRILANIX
{
	public class ucTP3B4_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{
		#region Constructor

		/// <summary>
		/// The distributor must be non-null because both subscriptions are made on it at once; this
		/// constructor is the only place the two handlers are attached.
		/// </summary>
		public ucTP3B4_2(IEventDistributor eventDistributor)
		{
			this.InitializeComponent();

			this.ShrItems = SharedItems.Instance;
			this.Initialization = false;
			this.EventDistributor = eventDistributor;
			this.EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged += this.OnLanguageChanged;
		}

		/// <summary>
		/// Static texts are redone first; the dynamic pass then re-captions the grid groups,
		/// re-fires row initialization and resets the footer caption.
		/// </summary>
		private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
		{
			this.changeStaticTexts();
			this.changeDynamicTexts();
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Restyles the existing grid with the new scheme from the event args; the same helper is
		/// called with null when the layout is first built.
		/// </summary>
		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
		{
			if (Grid != null)
			{
				UltraUtilities.ApplyStyle2Grid(this.Grid, e);
			}
		}

		#endregion
		#region Properties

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

		#endregion
		#region IWorksheetUC Members

		/// <summary>
		/// Initialization is true only for the length of this method, so code running during the
		/// fill can tell loaded values from user edits.
		/// </summary>
		public void OnUCActivate()
		{
			this.Initialization = true;
            // Conversion data is loaded only when the category reports it empty, and this happens
            // before the gas event and the grid fill.
            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                this.ShrItems.IpccCategory.FillLandTypeConversionData();
            }

			// Listeners are told the gas before the data is filled; SelectedGas always resolves
			// gas item 1.
			this.raiseSelectedGasChanged(this.SelectedGas);

			this.Data4UC.FillData(this); 
			this.Initialization = false;
		}

		/// <summary>
		/// Once this runs, the control stops following language and colour changes, and nothing
		/// shown subscribes it again.
		/// </summary>
		public void OnUCDeactivate()
		{
			this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
		}

		/// <summary>
		/// Set false in the constructor and toggled only around the fill in OnUCActivate.
		/// </summary>
		public bool Initialization { get; set; }

		public UltraGrid Grid
		{
			get { return grid3B4_2; }
		}

		public Button BtnRowSave
		{
			get { return btnRowSave; }
		}

		/// <summary>
		/// This worksheet offers no delete-rows button, so callers get null; row deletion is also
		/// turned off in the grid layout.
		/// </summary>
		public Button BtnDelRows
		{
			get { return null; }
		}

		public Button BtnUncertainties
		{
			get { return this.btnUncertainties; }
		}

		#endregion
		#region IData4WorksheetUC Members

		public IData4WorksheetUC Data4UC { get; set; }

        public string Sector
        {
            get { return this.lblSector.Text; }
        }

		/// <summary>
		/// Both setters trim the value before showing it in the label.
		/// </summary>
		public string Category
		{
            get 
            {
                return this.lblCategory.Text; 
            }
            set 
            {
                this.lblCategory.Text = value.Trim();
            }
		}

		public string Sheet
		{
			get { return this.lblSheet.Text; }
		}

		public string SubCategory
		{
            get
            {
                return this.lblSubCategory.Text;
            }
            set
            {
                this.lblSubCategory.Text = value.Trim();
            }
		}

		#endregion
		#region private convenience Properties get text from resources

		/// <summary>
		/// Each of these captions reads a text by number through getText, so Data4UC must be
		/// assigned before any of them is read.
		/// </summary>
		private string Remark
		{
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

		private string Equation
		{
			get { return this.getText(652); }
		}

		private string LandUseCategory
		{
			get { return this.getText(653); }
		}

		/// <summary>
		/// Format argument 0 is the line break, so the text comes first; with a text "T" the
		/// caption is "T", a new line, then "(ha)".
		/// </summary>
		private string Area
		{
			get { return string.Format("{1}{0}(ha)", Environment.NewLine, this.getText(789)); }
		}

		/// <summary>
		/// Joins two resource texts on separate lines, the second of which is shared with
		/// StocksBeforeConv.
		/// </summary>
		private string StocksAfterConv
		{
			get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(770), this.getText(703)); }
		}

		private string StocksBeforeConv
		{
			get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(757), this.getText(703)); }
		}

		private string CarbonFraction
		{
			get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(660), this.getText(661)); }
		}

		private string Emissions
		{
			get { return string.Format("{1}{0}(Gg C / yr)", Environment.NewLine, this.getText(790)); }
		}

		private string EmissionsOnSite
		{
			get { return string.Format("{1}{0}(Gg C / yr)", Environment.NewLine, this.getText(791)); }
		}

		private string InitLandUse
		{
			get { return this.getText(664); }
		}

		private string FinalLandUse
		{
			get { return this.getText(665);}
		}

		private string SubcategoriesForReportingYear
		{
			get { return this.getText(666); }
		}

		/// <summary>
		/// Builds a caption such as "0.5 X Y 4.3" from two resource texts, where X and Y are those
		/// texts.
		/// </summary>
		private string ZeroPointFiveOrTable43
		{
			get { return string.Format("0.5 {0} {1} 4.3", this.getText(771), this.getText(762)); }
		}

		private string Table47
		{
			get { return string.Format("{0} 4.7", this.getText(762)); }
		}

		#endregion

		#region Events handlers

		private void grid_AfterExitEditMode(object sender, EventArgs e)
		{
            UltraGridCell cell = this.Grid.ActiveCell;
		}

		/// <summary>
		/// Builds the whole header tree: the four top groups grp1, grpB, grpC and grpDoc, then
		/// three nested levels below each, and finally places columns under the level-3 groups.
		/// Column headers are switched off, so the group captions are the only headers shown.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
			e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
			e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			e.Layout.Override.RowSizing = RowSizing.AutoFree;
			e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
			e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			e.Layout.Bands[0].ColHeadersVisible = false;

			// Top level: land use category, two equation groups whose captions end in the numbers
			// 2.16 and 7.4, and an empty documentation group.
			e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
			e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.16");
			e.Layout.Bands[0].Groups.Add("grpC", this.Equation + " 7.4");
			e.Layout.Bands[0].Groups.Add("grpDoc", "");

			// Level 1 under the top groups; the two land-use groups have empty captions here, and
			// the equation groups get the quantity captions with units.
			e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

			e.Layout.Bands[0].Groups.Add("grpArea1", this.Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

			e.Layout.Bands[0].Groups.Add("grpSAC1", this.StocksAfterConv);
            e.Layout.Bands[0].Groups["grpSAC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpSBC1", this.StocksBeforeConv);
            e.Layout.Bands[0].Groups["grpSBC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            
			e.Layout.Bands[0].Groups.Add("grpCF1", this.CarbonFraction);
            e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpEmissions1", this.Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpEmissionsOS1", this.EmissionsOnSite);
            e.Layout.Bands[0].Groups["grpEmissionsOS1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            
			// Level 2: land-use names and the source captions for stocks before conversion and
			// carbon fraction; the equation formulas are fixed strings, so setGridHeaderTexts
			// leaves them unchanged.
			e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

			e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];

            e.Layout.Bands[0].Groups.Add("grpSAC2", "");
            e.Layout.Bands[0].Groups["grpSAC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC1"];

			e.Layout.Bands[0].Groups.Add("grpSBC2", Table47);
            e.Layout.Bands[0].Groups["grpSBC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC1"];

			e.Layout.Bands[0].Groups.Add("grpCF2", ZeroPointFiveOrTable43);
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];

            e.Layout.Bands[0].Groups.Add("grpEmissions2", "ΔCpeatB = (ΔA * (Ba - Bb) * CF) / 1000");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];

            e.Layout.Bands[0].Groups.Add("grpEmissionsOS2", "CO2-ConSite = CO2-CpeatSoil + ΔCpeatB");
            e.Layout.Bands[0].Groups["grpEmissionsOS2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissionsOS1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            
			// Level 3 holds the symbols used in the formulas (ΔA, Ba, Bb, CF, ΔCpeatB,
			// CO2-ConSite); these are the groups that columns are attached to.
			e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

			e.Layout.Bands[0].Groups.Add("grpArea3", "ΔA");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];

			e.Layout.Bands[0].Groups.Add("grpSAC3", "Ba");
            e.Layout.Bands[0].Groups["grpSAC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC2"];

            e.Layout.Bands[0].Groups.Add("grpSBC3", "Bb");
            e.Layout.Bands[0].Groups["grpSBC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC2"];

			e.Layout.Bands[0].Groups.Add("grpCF3", "CF");
            e.Layout.Bands[0].Groups["grpCF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF2"];

            e.Layout.Bands[0].Groups.Add("grpEmissions3", "ΔCpeatB");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];
            
            e.Layout.Bands[0].Groups.Add("grpEmissionsOS3", "CO2-ConSite");
            e.Layout.Bands[0].Groups["grpEmissionsOS3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissionsOS2"];

			e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

			// Set layout of columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // em_peat_soil is hidden but is still read by the emissions_os formula below.
            e.Layout.Bands[0].Columns["em_peat_soil"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // Both land-type columns are grey and read-only; only these two standard ones get
            // merging turned off.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
			e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;

			e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;

			e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
			e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;

			// The stock and carbon-fraction inputs are read-only here, shown grey, and carry the
			// skip tag together with lower limits of 0.
			e.Layout.Bands[0].Columns["stocks_after_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSAC3"];
			e.Layout.Bands[0].Columns["stocks_after_conv"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Columns["stocks_after_conv"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["stocks_after_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_after_conv"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["stocks_after_conv"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

			e.Layout.Bands[0].Columns["stocks_before_conv"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSBC3"];
			e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Columns["stocks_before_conv"].Tag = UltraUtilities.ColumnTag.skip;
			e.Layout.Bands[0].Columns["stocks_before_conv"].MinValue = 0;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["stocks_before_conv"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

			e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
			e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			e.Layout.Bands[0].Columns["carbon_fraction"].Tag = UltraUtilities.ColumnTag.skip;
			e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
			// Carbon fraction is also capped at 1, so the allowed range is 0 to 1.
			e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

			UltraGridColumn ugc;

            // Calculated column added to the layout, not to the data source. Example: area 10, Ba
            // 5, Bb 20 and CF 0.5 give 10 × (5 − 20) × 0.5 / 1000 = −0.075.
            ugc = e.Layout.Bands[0].Columns.Add("emissions_gg");
			ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
			ugc.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
			ugc.Formula = "([area] * ([stocks_after_conv] - [stocks_before_conv]) * [carbon_fraction]) / 1000";
			ugc.Tag = UltraUtilities.ColumnTag.total_gg;

            // On-site total; with em_peat_soil 0.2 and emissions_gg −0.075 it shows 0.125. It
            // references emissions_gg, so it has to be added after that column.
            ugc = e.Layout.Bands[0].Columns.Add("emissions_os");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissionsOS3"];
            ugc.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ugc.Formula = "[em_peat_soil] + [emissions_gg]";

			// The action buttons are placed under the level-3 documentation group, which is why
			// the grpDoc chain exists.
			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

			e.Layout.Bands[0].Columns["documentation"].Hidden = true;

			// Add summaries
			e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmissionsOS", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_os"], SummaryPosition.UseSummaryPositionColumn);
            
			// The footer caption is looked up by the grid control itself and is set again in
			// changeDynamicTexts when the language changes.
			this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            // apply grid appearance related to color scheme
			UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Label heights of 80 and 60 are set for the first two land-use levels once the groups
            // and columns exist.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
		}

		/// <summary>
		/// Runs for each row on load and again on every Refresh with FireInitializeRow.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// The row's list object is expected to be a DataRowView; its DataRow is passed with
			// the cells to the shared helper along with two empty strings.
			DataRowView drv = e.Row.ListObject as DataRowView;
			UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
            // Only rows whose initial custom land type is a wetland type marked ManagedPeatsoil
            // are changed; any other value, or null, leaves the row as is. For those rows the five
            // calculation cells are hidden, so only land types and the on-site total remain
            // visible.
            CustomLandTypeWetland clt = e.Row.Cells["CustomLandTypeInit"].Value as CustomLandTypeWetland;
            if (clt != null && clt.CustomWetlandType == CustomWetlandTypes.ManagedPeatsoil)
            {
                e.Row.Cells["area"].Hidden = true;
                e.Row.Cells["stocks_before_conv"].Hidden = true;
                e.Row.Cells["stocks_after_conv"].Hidden = true;
                e.Row.Cells["carbon_fraction"].Hidden = true;
                e.Row.Cells["emissions_gg"].Hidden = true;
            }
		}
        
		#endregion

		#region private Methods

		/// <summary>
		/// Both overloads defer to Data4UC, so uc_Load and every caption need Data4UC assigned
		/// first.
		/// </summary>
		private string getText(int id)
		{
			return this.Data4UC.getText(id);
		}

		private string getText(Control ctrl)
		{
			return this.Data4UC.getText(ctrl);
		}

        /// <summary>
        /// Only the save button is affected; it starts disabled in InitializeComponent.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

		#endregion

		#region private Method

		/// <summary>
		/// The legend labels add ": " after their text, and three buttons take their text by number
		/// instead of by control.
		/// </summary>
		private void changeStaticTexts()
		{
			this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
			this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
			this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
			this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
			this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));

			this.gbxData.Text = this.getText(this.gbxData);

			this.btnUncertainties.Text = this.getText(this.btnUncertainties);
			this.btnRowSave.Text = this.getText(this.btnRowSave);
			this.btnLandTypeManager.Text = this.getText(671);
			this.btnResetData.Text = this.getText(678);
            this.btnTSEntry.Text = this.getText(1242);
		}

		/// <summary>
		/// The language can change before the grid has a layout or rows, so each step checks what
		/// exists before touching it.
		/// </summary>
		private void changeDynamicTexts()
		{
			if (this.Grid != null)
			{
				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0
					&& this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
				{
					this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
				}

				if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
				{
					// Re-fires grid_InitializeRow on every row so that row-level settings are
					// applied again.
					this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
				}

				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
				{
					this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
				}
			}
		}

		/// <summary>
		/// Re-captions only the groups whose text comes from resources; groups with symbol, formula
		/// or empty captions keep what grid_InitializeLayout gave them. Every key must exist, or
		/// the indexer lookup fails.
		/// </summary>
		private void setGridHeaderTexts(GroupsCollection gc)
		{
			gc["grp1"].Header.Caption = this.LandUseCategory;
			gc["grpB"].Header.Caption = this.Equation + " 2.16";
			gc["grpC"].Header.Caption = this.Equation + " 7.4"; ;
            
			gc["grpArea1"].Header.Caption = this.Area;
            gc["grpSAC1"].Header.Caption = this.StocksAfterConv;
            gc["grpSBC1"].Header.Caption = this.StocksBeforeConv;
			gc["grpCF1"].Header.Caption = this.CarbonFraction;
			gc["grpEmissions1"].Header.Caption = this.Emissions;
            gc["grpEmissionsOS1"].Header.Caption = this.EmissionsOnSite;
            
			gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
			gc["grpSBC2"].Header.Caption = this.Table47;
			gc["grpCF2"].Header.Caption = this.ZeroPointFiveOrTable43;
		}
		#endregion

		#region Empty Events handlers

		/// <summary>
		/// Static texts are set on load; grid captions are set when the layout is initialized.
		/// </summary>
		private void uc_Load(object sender, System.EventArgs e)
		{
			this.changeStaticTexts();
		}

		private void btnLandTypeManager_Click(object sender, EventArgs e)
		{
			Program.MainForm.OpenLandTypeManager();
		}

        /// <summary>
        /// The reset runs only if the current worksheet from Data4UC implements IDataResetable and
        /// the user answers Yes; it then resets the current inventory and refills the grid.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            IDataResetable dataResetWorksheet = this.Data4UC.GetWorksheet(this.ShrItems.Worksheet) as IDataResetable;
            if (dataResetWorksheet == null)
            {
                return;
            }

            DialogResult res = MessageBox.Show(this.getText(677), this.getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res != DialogResult.Yes)
            {
                return;
            }

            dataResetWorksheet.ResetData(this.ShrItems.CurrentInventory);

            this.Data4UC.FillData(this);
        }

		#endregion

        #region gas combo stuff

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Always item 1 of the gas manager; there is no gas selection in this control.
        /// </summary>
        public Gas SelectedGas
        {
            get { return this.Data4UC.MngGas.GetItem((short)1); }
        }

        /// <summary>
        /// With no subscribers nothing is raised.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });    
            }
        }

        #endregion

        /// <summary>
        /// Shows the time-series entry dialog modally and afterwards runs the full activation again
        /// so the grid is refilled.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frmTmsDtaEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTmsDtaEntry.ShowDialog(this);
            this.OnUCActivate();
        }

		#region Component Designer generated code

		/// <summary>
		/// Designer-managed fields; the grid, labels and buttons are created in
		/// InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox gbxWorksheet;
		private System.Windows.Forms.Label lblLegendSector;
		private System.Windows.Forms.Label lblSector;
		private System.Windows.Forms.Label lblLegendSubcategory;
		private System.Windows.Forms.GroupBox gbxData;
		private System.Windows.Forms.Button btnRowSave;
		private System.Windows.Forms.Label lblSubCategory;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblSheet;
		private System.Windows.Forms.Label lblLegendSheet;
		private System.Windows.Forms.Label lblLegendCategory;
		private System.Windows.Forms.Button btnUncertainties;
		private Infragistics.Win.UltraWinGrid.UltraGrid grid3B4_2;
		private System.Windows.Forms.Button btnLandTypeManager;
		private System.Windows.Forms.Button btnResetData;
		private System.Windows.Forms.Button btnTSEntry;

		/// <summary>
		/// Disposes the designer component container before base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the time-series, reset and save buttons start hidden, save also starts
		/// disabled, and the grid's layout, row and edit-mode events are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			this.gbxWorksheet = new System.Windows.Forms.GroupBox();
			this.lblLegendSector = new System.Windows.Forms.Label();
			this.lblSector = new System.Windows.Forms.Label();
			this.lblLegendSubcategory = new System.Windows.Forms.Label();
			this.gbxData = new System.Windows.Forms.GroupBox();
			this.btnTSEntry = new System.Windows.Forms.Button();
			this.btnResetData = new System.Windows.Forms.Button();
			this.btnLandTypeManager = new System.Windows.Forms.Button();
			this.grid3B4_2 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.btnUncertainties = new System.Windows.Forms.Button();
			this.btnRowSave = new System.Windows.Forms.Button();
			this.lblSubCategory = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblSheet = new System.Windows.Forms.Label();
			this.lblLegendSheet = new System.Windows.Forms.Label();
			this.lblLegendCategory = new System.Windows.Forms.Label();
			this.gbxWorksheet.SuspendLayout();
			this.gbxData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid3B4_2)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxWorksheet
			// 
			this.gbxWorksheet.Controls.Add(this.lblLegendSector);
			this.gbxWorksheet.Controls.Add(this.lblSector);
			this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
			this.gbxWorksheet.Controls.Add(this.gbxData);
			this.gbxWorksheet.Controls.Add(this.lblSubCategory);
			this.gbxWorksheet.Controls.Add(this.lblCategory);
			this.gbxWorksheet.Controls.Add(this.lblSheet);
			this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
			this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
			this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
			this.gbxWorksheet.Name = "gbxWorksheet";
			this.gbxWorksheet.Size = new System.Drawing.Size(767, 392);
			this.gbxWorksheet.TabIndex = 14;
			this.gbxWorksheet.TabStop = false;
			this.gbxWorksheet.Text = "Worksheet";
			// 
			// lblLegendSector
			// 
			this.lblLegendSector.AutoSize = true;
			this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
			this.lblLegendSector.Name = "lblLegendSector";
			this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
			this.lblLegendSector.TabIndex = 0;
			this.lblLegendSector.Text = "Sector:";
			// 
			// lblSector
			// 
			this.lblSector.AutoSize = true;
			this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSector.Location = new System.Drawing.Point(103, 16);
			this.lblSector.Name = "lblSector";
			this.lblSector.Size = new System.Drawing.Size(199, 13);
			this.lblSector.TabIndex = 1;
			this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
			// 
			// lblLegendSubcategory
			// 
			this.lblLegendSubcategory.AutoSize = true;
			this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
			this.lblLegendSubcategory.Name = "lblLegendSubcategory";
			this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
			this.lblLegendSubcategory.TabIndex = 4;
			this.lblLegendSubcategory.Text = "Subcategory:";
			// 
			// gbxData
			// 
			this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbxData.Controls.Add(this.btnTSEntry);
			this.gbxData.Controls.Add(this.btnResetData);
			this.gbxData.Controls.Add(this.btnLandTypeManager);
			this.gbxData.Controls.Add(this.grid3B4_2);
			this.gbxData.Controls.Add(this.btnUncertainties);
			this.gbxData.Controls.Add(this.btnRowSave);
			this.gbxData.Location = new System.Drawing.Point(6, 81);
			this.gbxData.Name = "gbxData";
			this.gbxData.Size = new System.Drawing.Size(755, 305);
			this.gbxData.TabIndex = 8;
			this.gbxData.TabStop = false;
			this.gbxData.Text = "Data";
			// 
			// btnTSEntry
			// 
			this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTSEntry.Location = new System.Drawing.Point(605, 276);
			this.btnTSEntry.Name = "btnTSEntry";
			this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
			this.btnTSEntry.TabIndex = 59;
			this.btnTSEntry.Text = "Time Series data entry...";
			this.btnTSEntry.UseVisualStyleBackColor = true;
			this.btnTSEntry.Visible = false;
			this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
			// 
			// btnResetData
			// 
			this.btnResetData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnResetData.Location = new System.Drawing.Point(52, 276);
			this.btnResetData.Name = "btnResetData";
			this.btnResetData.Size = new System.Drawing.Size(26, 23);
			this.btnResetData.TabIndex = 28;
			this.btnResetData.Text = "Reset Data";
			this.btnResetData.UseVisualStyleBackColor = true;
			this.btnResetData.Visible = false;
			this.btnResetData.Click += new System.EventHandler(this.btnResetData_Click);
			// 
			// btnLandTypeManager
			// 
			this.btnLandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLandTypeManager.Location = new System.Drawing.Point(335, 276);
			this.btnLandTypeManager.Name = "btnLandTypeManager";
			this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
			this.btnLandTypeManager.TabIndex = 27;
			this.btnLandTypeManager.Text = "Land Type Manager";
			this.btnLandTypeManager.UseVisualStyleBackColor = true;
			this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
			// 
			// grid3B4_2
			// 
			this.grid3B4_2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.Color.White;
			this.grid3B4_2.DisplayLayout.Appearance = appearance1;
			this.grid3B4_2.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid3B4_2.DisplayLayout.CaptionAppearance = appearance2;
			appearance3.BackColor = System.Drawing.Color.Transparent;
			this.grid3B4_2.DisplayLayout.Override.CardAreaAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.FontData.SizeInPoints = 10F;
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid3B4_2.DisplayLayout.Override.HeaderAppearance = appearance4;
			appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grid3B4_2.DisplayLayout.Override.RowSelectorAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance6.ForeColor = System.Drawing.Color.Black;
			this.grid3B4_2.DisplayLayout.Override.SelectedRowAppearance = appearance6;
			this.grid3B4_2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid3B4_2.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grid3B4_2.Location = new System.Drawing.Point(6, 15);
			this.grid3B4_2.Name = "grid3B4_2";
			this.grid3B4_2.Size = new System.Drawing.Size(743, 261);
			this.grid3B4_2.TabIndex = 26;
			this.grid3B4_2.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
			this.grid3B4_2.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			this.grid3B4_2.AfterExitEditMode += new System.EventHandler(this.grid_AfterExitEditMode);
			// 
			// btnUncertainties
			// 
			this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUncertainties.Location = new System.Drawing.Point(470, 276);
			this.btnUncertainties.Name = "btnUncertainties";
			this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
			this.btnUncertainties.TabIndex = 25;
			this.btnUncertainties.Text = "Uncertainties";
			this.btnUncertainties.UseVisualStyleBackColor = true;
			// 
			// btnRowSave
			// 
			this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRowSave.Enabled = false;
			this.btnRowSave.Location = new System.Drawing.Point(23, 276);
			this.btnRowSave.Name = "btnRowSave";
			this.btnRowSave.Size = new System.Drawing.Size(23, 23);
			this.btnRowSave.TabIndex = 10;
			this.btnRowSave.Text = "Save current row";
			this.btnRowSave.UseVisualStyleBackColor = true;
			this.btnRowSave.Visible = false;
			// 
			// lblSubCategory
			// 
			this.lblSubCategory.AutoSize = true;
			this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
			this.lblSubCategory.Name = "lblSubCategory";
			this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
			this.lblSubCategory.TabIndex = 5;
			this.lblSubCategory.Text = "subcategory";
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblCategory.Location = new System.Drawing.Point(103, 32);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(52, 13);
			this.lblCategory.TabIndex = 3;
			this.lblCategory.Text = "Wetlands";
			// 
			// lblSheet
			// 
			this.lblSheet.AutoSize = true;
			this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSheet.Location = new System.Drawing.Point(103, 64);
			this.lblSheet.Name = "lblSheet";
			this.lblSheet.Size = new System.Drawing.Size(235, 13);
			this.lblSheet.TabIndex = 7;
			this.lblSheet.Text = "2 of 3 CO2-C emissions from managed peatlands";
			// 
			// lblLegendSheet
			// 
			this.lblLegendSheet.AutoSize = true;
			this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
			this.lblLegendSheet.Name = "lblLegendSheet";
			this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
			this.lblLegendSheet.TabIndex = 6;
			this.lblLegendSheet.Text = "Sheet:";
			// 
			// lblLegendCategory
			// 
			this.lblLegendCategory.AutoSize = true;
			this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
			this.lblLegendCategory.Name = "lblLegendCategory";
			this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
			this.lblLegendCategory.TabIndex = 2;
			this.lblLegendCategory.Text = "Category:";
			// 
			// ucTP3B4_2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbxWorksheet);
			this.Name = "ucTP3B4_2";
			this.Size = new System.Drawing.Size(767, 392);
			this.Load += new System.EventHandler(this.uc_Load);
			this.gbxWorksheet.ResumeLayout(false);
			this.gbxWorksheet.PerformLayout();
			this.gbxData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid3B4_2)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
