/*
 * Hosts a worksheet grid whose rows are loaded through the IData4WorksheetUC held in Data4UC, and
 * computes for each row a carbon stock change from a reference stock, six factors, a time period
 * and an area. When the grid binds, grid_InitializeLayout builds four levels of header groups,
 * places each bound column under its lowest group, adds the formula column cs_change and sums area
 * and change in a footer. Every caption comes from getText through Data4UC, so Data4UC must be set
 * before Load and before OnUCActivate. Language and color events are subscribed in the constructor
 * and removed in OnUCDeactivate; they refresh the texts and the grid style.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
	public partial class ucTP3B2_6 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{
		/// <summary>
		/// Source of rows and of every localized text. It stays null until the host assigns
		/// Data4UC, and getText casts it to IData4UC, so the object must implement both interfaces.
		/// </summary>
		IData4WorksheetUC data4UC = null;
		/// <summary>
		/// Backing field for Initialization. OnUCActivate holds it true while data is reloaded and
		/// resets it afterwards.
		/// </summary>
		bool initialization = false;

		/// <summary>
		/// Shared singleton state. The current category and its land type ids, the worksheet and
		/// the current inventory are all read from it.
		/// </summary>
		SharedItems ShrItems { get; set; }

		/// <summary>
		/// Source of application-wide color scheme and language events. It is kept so that
		/// OnUCDeactivate can detach the same handlers.
		/// </summary>
		IEventDistributor EventDistributor { get; set; }

		/// <summary>
		/// InitializeComponent runs first, so the grid and labels exist before any event handler
		/// can touch them. The distributor holds references to this control through the two
		/// handlers until OnUCDeactivate removes them.
		/// </summary>
		public ucTP3B2_6(IEventDistributor eventDistributor)
		{
			InitializeComponent();

			this.ShrItems = SharedItems.Instance;
			this.Initialization = false;

			this.EventDistributor = eventDistributor;
			this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
		}

		/// <summary>
		/// Label and button texts are refreshed first. The grid group captions, row data and footer
		/// caption follow in the new language.
		/// </summary>
		void OnLanguageChanged(object sender, LanguageArgs e)
		{
			this.changeStaticTexts();
			this.changeDynamicTexts();
		}

		/// <summary>
		/// Restyles the grid with the preferences carried by the event args. grid_InitializeLayout
		/// calls the same routine with null args when the grid binds.
		/// </summary>
		void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
		{
			if (null != this.Grid)
			{
				UltraUtilities.ApplyStyle2Grid(this.Grid, e);
			}
		}

		#region IUCValidation Members

		/// <summary>
		/// Reloads the worksheet each time the control becomes active, and again after the
		/// time-series dialog closes. The order matters: land type conversion data is filled if
		/// empty, the selected gas (always CO2 here) is announced to listeners, and only then does
		/// FillData load rows into this control. Initialization stays true for the whole sequence.
		/// </summary>
		public void OnUCActivate()
		{
            this.Initialization = true;

            // Conversion data is filled only when the shared category reports it empty. This
            // happens before any rows are loaded.
            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty == true)
            {
                this.ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            raiseSelectedGasChanged(this.SelectedGas);
            this.Data4UC.FillData(this);

            this.Initialization = false;
		}

		/// <summary>
		/// Detaches the two handlers added in the constructor. Removal works with new delegate
		/// instances because delegates for the same method and target compare equal.
		/// </summary>
		public void OnUCDeactivate()
		{
			this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
		}		

		#endregion

		#region IWorksheetUC Members

		/// <summary>
		/// Plain flag exposed through IWorksheetUC. Within this class it is only written, in the
		/// constructor and in OnUCActivate.
		/// </summary>
		public bool Initialization
		{
			get { return initialization; }
			set { initialization = value; }
		}

		public UltraGrid Grid
		{
			get { return grid3B2_6; }
		}

		public Button BtnRowSave
		{
			get { return btnRowSave; }
		}

		/// <summary>
		/// This worksheet has no delete-rows button, so callers of this interface member get null.
		/// </summary>
		public Button BtnDelRows
		{
			get { return null; }
		}

		public Button BtnUncertainties
		{
			get { return this.btnUncertainties; }
		}

		/// <summary>
		/// Must be assigned before Load, since changeStaticTexts reads every caption through it.
		/// </summary>
		public IData4WorksheetUC Data4UC
		{
			get { return data4UC; }
			set { this.data4UC = value; }
		}

		/// <summary>
		/// Read-only. The sector comes from the designer label text, while Category and SubCategory
		/// can be set.
		/// </summary>
		public string Sector
		{
			get { return this.lblSector.Text; }
		}

		public string Category
		{
			get { return this.lblCategory.Text; }
			// The value is trimmed before display. A null value would throw, since Trim is called
			// on it.
			set { this.lblCategory.Text = value.Trim(); }
		}

		public string Sheet
		{
			get { return this.lblSheet.Text; }
		}

		public string SubCategory
		{
			get { return this.lblSubCategory.Text; }
			// Trimmed like Category, so null is not accepted here either.
			set { this.lblSubCategory.Text = value.Trim(); }
		}

		#endregion

		#region Helpers for Grid headers

		/// <summary>
		/// Each caption helper reads a localized string by id at call time. Reading the helpers
		/// again after a language change therefore yields the new language.
		/// </summary>
		string Remark { get { return this.getText(144); } }
		string NK { get { return this.getText(202); } }
		string MissingValue { get { return this.getText(166); } }
		string NotEstimated { get { return this.getText(214); } }
		string Uncertainties { get { return this.getText(174); } }
		string IncludedElsewhere { get { return this.getText(237); } }
		string Confidential { get { return this.getText(238); } }
		string NotOccuring { get { return this.getText(239); } }
		
		string Equation { get { return this.getText(652); } }
		string LandUseCategory { get { return this.getText(653); } }

		/// <summary>
		/// Builds a two-line header: the localized name, a line break, then the unit. For example,
		/// a name text of "Area" becomes "Area" over "(ha)".
		/// </summary>
		string Area { get { return string.Format("{1}{0}(ha)", Environment.NewLine, this.getText(722)); } }
		/// <summary>
		/// Stacks the name over a second localized text rather than over a fixed unit.
		/// </summary>
		string SOCRef { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(723), this.getText(711)); } }
		string TimePeriod { get { return string.Format("{1}{0}(yr)", Environment.NewLine, this.getText(724)); } }
		string FactorLUCur { get { return string.Format("{1}{0}(-)", Environment.NewLine, this.getText(725)); } }
		string FactorMRCur { get { return string.Format("{1}{0}(-)", Environment.NewLine, this.getText(726)); } }
		string FactorICur { get { return string.Format("{1}{0}(-)", Environment.NewLine, this.getText(727)); } }
		string FactorLUPrev { get { return string.Format("{1}{0}(-)", Environment.NewLine, this.getText(728)); } }
		string FactorMRPrev { get { return string.Format("{1}{0}(-)", Environment.NewLine, this.getText(729)); } }
		string FactorIPrev { get { return string.Format("{1}{0}(-)", Environment.NewLine, this.getText(730)); } }
		/// <summary>
		/// Stacks two localized texts, like SOCRef, with no fixed unit.
		/// </summary>
		string AnnualCarbonStockChange { get { return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(731), this.getText(663)); } }
		
		string InitLandUse { get { return this.getText(664); } }
		string FinalLandUse { get { return this.getText(665); } }
		string SubcategoriesForReportingYear { get { return this.getText(732); } }

        string Table3 { get { return string.Format("{0} 2.3; {1} 2.3.3.1", this.getText(762), this.getText(764)); } }
		string DefaultValue20 { get { return this.getText(717); } }
		string Table55 { get { return string.Format("{0} 5.5", this.getText(762)); } }
		string Table510 { get { return string.Format("{0} 5.10", this.getText(762)); } }
        string Equation25 { get { return this.getText(735); } }

		#endregion

		#region EditGrid

		void grid_AfterExitEditMode(object sender, EventArgs e)
		{
			UltraGridCell cell = this.Grid.ActiveCell;
		}

		#endregion

		#region InitializeLayout et al.

		/// <summary>
		/// Runs when the grid binds and builds the whole layout. Each bound column it touches is
		/// looked up by key: record_id, LandTypeInit, CustomLandTypeInit, LandTypeFinal,
		/// CustomLandTypeFinal, area, soc_ref, time_period and the six factor columns.
		/// </summary>
		void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
            // Set the overrides for the layout.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Rows may be added but never deleted from the grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            // Set the layout of the summary (all rows) area.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // Footer sums are centered on a light green background.
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // set row layout mode
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Hide the column Header's.
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region create groups and subgroups

            #region level 1

            // The header groups form four stacked levels. Level 1 holds the land use, equation and
            // documentation blocks, level 2 one group per quantity, level 3 the source reference
            // and level 4 the symbol. Column headers are hidden, so these groups carry all the
            // header text.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation25);
            // The documentation branch has an empty caption at each of its four levels.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            #endregion

            #region level 2

            // The land use groups leave their level-2 caption empty. Their localized captions sit
            // one level lower, at level 3.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpSOC1", SOCRef);
            e.Layout.Bands[0].Groups["grpSOC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpTimePeriod1", TimePeriod);
            e.Layout.Bands[0].Groups["grpTimePeriod1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFLUCur1", FactorLUCur);
            e.Layout.Bands[0].Groups["grpFLUCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFMRCur1", FactorMRCur);
            e.Layout.Bands[0].Groups["grpFMRCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFICur1", FactorICur);
            e.Layout.Bands[0].Groups["grpFICur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFLUPrev1", FactorLUPrev);
            e.Layout.Bands[0].Groups["grpFLUPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFMRPrev1", FactorMRPrev);
            e.Layout.Bands[0].Groups["grpFMRPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFIPrev1", FactorIPrev);
            e.Layout.Bands[0].Groups["grpFIPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpChange1", AnnualCarbonStockChange);
            e.Layout.Bands[0].Groups["grpChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            #endregion

            #region level 3

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            // Area has no source reference, so its level-3 caption is empty.
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];

            e.Layout.Bands[0].Groups.Add("grpSOC2", Table3);
            e.Layout.Bands[0].Groups["grpSOC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC1"];

            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];

            e.Layout.Bands[0].Groups.Add("grpFLUCur2", Table55);
            e.Layout.Bands[0].Groups["grpFLUCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur1"];

            e.Layout.Bands[0].Groups.Add("grpFMRCur2", Table55);
            e.Layout.Bands[0].Groups["grpFMRCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur1"];

            e.Layout.Bands[0].Groups.Add("grpFICur2", Table55);
            e.Layout.Bands[0].Groups["grpFICur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur1"];

            e.Layout.Bands[0].Groups.Add("grpFLUPrev2", Table510);
            e.Layout.Bands[0].Groups["grpFLUPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev1"];

            e.Layout.Bands[0].Groups.Add("grpFMRPrev2", Table510);
            e.Layout.Bands[0].Groups["grpFMRPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev1"];

            e.Layout.Bands[0].Groups.Add("grpFIPrev2", Table510);
            e.Layout.Bands[0].Groups["grpFIPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev1"];

            // Fixed, untranslated caption. setGridHeaderTexts does not reset it.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCmineral = Eq. 2.25");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            #endregion

            #region level 4

            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            // Level-4 captions are fixed symbols, the same in every language. Captions ending in
            // (0) sit over the current factor columns, and those ending in (0-T) sit over the
            // matching *_prev columns.
            e.Layout.Bands[0].Groups.Add("grpArea3", "A(0)");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];

            e.Layout.Bands[0].Groups.Add("grpSOC3", "SOCref");
            e.Layout.Bands[0].Groups["grpSOC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC2"];

            e.Layout.Bands[0].Groups.Add("grpTimePeriod3", "D");
            e.Layout.Bands[0].Groups["grpTimePeriod3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod2"];

            e.Layout.Bands[0].Groups.Add("grpFLUCur3", "Flu(0)");
            e.Layout.Bands[0].Groups["grpFLUCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur2"];

            e.Layout.Bands[0].Groups.Add("grpFMRCur3", "Fmr(0)");
            e.Layout.Bands[0].Groups["grpFMRCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur2"];

            e.Layout.Bands[0].Groups.Add("grpFICur3", "Fi(0)");
            e.Layout.Bands[0].Groups["grpFICur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur2"];

            e.Layout.Bands[0].Groups.Add("grpFLUPrev3", "Flu(0-T)");
            e.Layout.Bands[0].Groups["grpFLUPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev2"];

            e.Layout.Bands[0].Groups.Add("grpFMRPrev3", "Fmr(0-T)");
            e.Layout.Bands[0].Groups["grpFMRPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev2"];

            e.Layout.Bands[0].Groups.Add("grpFIPrev3", "Fi(0-T)");
            e.Layout.Bands[0].Groups["grpFIPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev2"];

            e.Layout.Bands[0].Groups.Add("grpChange3", "ΔCmineral");
            e.Layout.Bands[0].Groups["grpChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];
            #endregion

            #endregion

            #region hide columns

            // record_id stays in the data but is never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            #endregion

            #region set columns to their group

            // source initial
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            // Land type cells are gray and read-only. MergedCellStyle.Always merges equal
            // neighbouring values into one cell, so a repeated initial land type shows once.
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 120;

            // source final
            if (this.ShrItems.IpccCategory.LandTypeIdInitial == this.ShrItems.IpccCategory.LandTypeIdFinal)
            {
                // When the initial and final land type ids are equal, the final land type column
                // is hidden; otherwise it is styled like the initial one. CustomLandTypeFinal is
                // placed and styled in both cases.
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            }
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 120;

            // Area is shown but not editable here. A gray background marks read-only cells
            // throughout this layout.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Center;

            // soc_ref and the six factor columns share one pattern: centered text, the skip tag, a
            // minimum of 0, read-only and gray.
            e.Layout.Bands[0].Columns["soc_ref"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC3"];
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["soc_ref"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["soc_ref"].MinValue = 0;
            e.Layout.Bands[0].Columns["soc_ref"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.BackColor = Color.LightGray;

            // Unlike the factor columns, time_period is not set to NoEdit. It is tagged
            // actvt_data_ass instead of skip and carries a lower bound of 0.
            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinWidth = 120;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;

            e.Layout.Bands[0].Columns["factor_lu"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur3"];
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_lu"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["factor_mr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur3"];
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_mr"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["factor_i"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur3"];
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_i"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["factor_lu_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev3"];
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_lu_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["factor_mr_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev3"];
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_mr_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["factor_i_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev3"];
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_i_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.BackColor = Color.LightGray;

            // cs_change is an unbound column computed by the grid from values in the same row. It
            // must exist before the sumChange summary below refers to it.
            UltraGridColumn cs_change = e.Layout.Bands[0].Columns.Add("cs_change");
            cs_change.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            cs_change.CellAppearance.TextHAlign = HAlign.Center;
            // Worked example: soc_ref 50 with current factors 1, 1, 1 gives 50, and earlier
            // factors 0.8, 1, 1 give 40. Then (50 - 40) / time_period 20 = 0.5, and times area 100
            // gives 50.
            cs_change.Formula = @"((([soc_ref] * [factor_lu] * [factor_mr] * [factor_i]) - ([soc_ref] * [factor_lu_prev] * [factor_mr_prev] * [factor_i_prev])) / [time_period]) * [area]";

            // Action buttons are placed in the documentation group, and the documentation column
            // itself is hidden afterwards.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion

            #region configure summaries

            // Footer totals: sumArea sums area and sumChange sums the computed cs_change, each
            // shown under its own column.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"], SummaryPosition.UseSummaryPositionColumn);

            // The footer caption is looked up by control, the same way changeDynamicTexts
            // refreshes it later.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            
            // Applies the style with null preferences at bind time. OnColorSchemeChanged reapplies
            // it with the preferences from its event.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            #endregion

            // Sets label heights for the initial land use branch: 120 at level 2 and 80 at level
            // 3.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);

            // Rows are sorted ascending by CustomLandTypeFinal using a custom comparer rather than
            // plain text order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Casting ListObject to DataRowView requires the grid to be bound to a DataTable or
        /// DataView; any other source throws InvalidCastException here. Each row's cells are then
        /// passed to SetNKAndErrorToRow together with the underlying DataRow and two empty strings.
        /// </summary>
        void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }

		#endregion

        /// <summary>
        /// Both overloads forward to Data4UC cast to IData4UC. A null Data4UC throws
        /// NullReferenceException, and one lacking IData4UC throws InvalidCastException.
        /// </summary>
        string getText(int id)
        {
            return ((IData4UC)this.Data4UC).getText(id);
        }

        string getText(System.Windows.Forms.Control ctrl)
        {
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Only the row-save button, which the designer hides, responds to this switch.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

		#region Helper for change language

		/// <summary>
		/// Legend labels get a colon and a space appended to their localized text. The last three
		/// buttons use fixed text ids instead of the control-based lookup.
		/// </summary>
		void changeStaticTexts()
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
		/// Each step is guarded because the language event can fire after construction but before
		/// any grid layout or rows exist.
		/// </summary>
		void changeDynamicTexts()
		{
			if (null != this.Grid)
			{
				// if the grid contains header groups refresh the captions
				if (null != this.Grid.DisplayLayout && null != this.Grid.DisplayLayout.Bands
					&& 0 < this.Grid.DisplayLayout.Bands.Count && null != this.Grid.DisplayLayout.Bands[0].Groups
					&& 0 < this.Grid.DisplayLayout.Bands[0].Groups.Count)
				{
					setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
				}

				if (null != this.Grid.Rows && 0 < this.Grid.Rows.Count)
				{
					// Refresh the grid to reflect the change in language
					this.Grid.Rows.Refresh(RefreshRow.ReloadData);
				}

				// The footer caption is refreshed on its own and needs only a band, not any
				// groups.
				if (null != this.Grid.DisplayLayout && null != this.Grid.DisplayLayout.Bands && 0 < this.Grid.DisplayLayout.Bands.Count)
				{
					this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
				}
			}
		}

		/// <summary>
		/// The keys must match those created in grid_InitializeLayout. Only translatable captions
		/// are reset: the level-4 symbols, grpChange2 and the empty captions stay as built, and the
		/// land use captions are set at level 3.
		/// </summary>
		void setGridHeaderTexts(GroupsCollection gc)
		{			
			gc["grp1"].Header.Caption = LandUseCategory;
			gc["grpB"].Header.Caption = Equation25;

			gc["grpArea1"].Header.Caption = Area;
			gc["grpSOC1"].Header.Caption = SOCRef;
			gc["grpTimePeriod1"].Header.Caption = TimePeriod;
			gc["grpFLUCur1"].Header.Caption = FactorLUCur;
			gc["grpFMRCur1"].Header.Caption = FactorMRCur;
			gc["grpFICur1"].Header.Caption = FactorICur;
			gc["grpFLUPrev1"].Header.Caption = FactorLUPrev;
			gc["grpFMRPrev1"].Header.Caption = FactorMRPrev;
			gc["grpFIPrev1"].Header.Caption = FactorIPrev;
			gc["grpChange1"].Header.Caption = AnnualCarbonStockChange;

            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
			gc["grpSOC2"].Header.Caption = Table3;
			gc["grpTimePeriod2"].Header.Caption = DefaultValue20;
			gc["grpFLUCur2"].Header.Caption = Table55;
			gc["grpFMRCur2"].Header.Caption = Table55;
			gc["grpFICur2"].Header.Caption = Table55;
			gc["grpFLUPrev2"].Header.Caption = Table510;
			gc["grpFMRPrev2"].Header.Caption = Table510;
			gc["grpFIPrev2"].Header.Caption = Table510;
		}

		#endregion

		#region event handler

		/// <summary>
		/// Only static texts are set at load. Grid captions are set later, when the layout is
		/// built.
		/// </summary>
		private void uc_Load(object sender, EventArgs e)
		{
			this.changeStaticTexts();
		}

        /// <summary>
        /// Opens the land type manager through the main form. The grid is not reloaded afterwards.
        /// </summary>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }
        
        /// <summary>
        /// Works only when the current worksheet supports IDataResetable; otherwise the click does
        /// nothing. After the user answers Yes, data for the current inventory is reset and the
        /// grid is refilled; any other answer leaves the data unchanged.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            IDataResetable am = this.Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (null == am)
                return;

            string yes = this.getText(677);
            string caption = this.getText(122);
            DialogResult dr = MessageBox.Show(yes, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes)
                return;
            am.ResetData(ShrItems.CurrentInventory);
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// The dialog is modal, so OnUCActivate runs only after it closes. That call reloads the
        /// grid with any data entered in the dialog.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlg.ShowDialog(this);
            this.OnUCActivate();
        }

		#endregion

		/// <summary>
		/// Raised by OnUCActivate before the rows are filled.
		/// </summary>
		public event EventHandler<GasArgs> SelectedGasChanged;

		/// <summary>
		/// Always returns CO2; this worksheet offers no choice of gas.
		/// </summary>
		public Gas SelectedGas
		{
			get 
			{
                // The short id picks the overload that looks up by id.
                return Managers.MngGas.GetItem(GasId.CO2);
			}
		}

		/// <summary>
		/// Raises the event only when a handler is attached, since invoking a null event would
		/// throw.
		/// </summary>
		void raiseSelectedGasChanged(Gas gas)
		{
			if (null != this.SelectedGasChanged)
			{
				this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
			}
		}
	}
}
