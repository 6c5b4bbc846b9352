/*
 * Shows and edits one worksheet grid whose rows pair an initial and a final land type with an
 * available area, a reported area and an emission factor. The grid computes carbon loss as area
 * times factor and sums area and loss in a footer. OnUCActivate prepares land type conversion
 * data, announces the selected gas and has Data4UC.FillData load the worksheet;
 * grid_InitializeLayout then builds the grouped headers and grid_InitializeRow marks each row.
 * Every translated text is fetched through Data4UC.getText, so Data4UC must be assigned before the
 * control loads or the language changes. Area edits are checked against zero and against the row's
 * available area before they are written.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX {
	/// <summary>
	/// Volume 4: Table 3B1.1 -5, UserControl, Implements Translation Manager functionality
	/// </summary>
	public partial class ucTP3B1_5 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {

		/// <summary>
		/// Backing field for Data4UC: the object that loads the worksheet data and supplies every
		/// translated text.
		/// </summary>
		private IData4WorksheetUC data4UC;
		/// <summary>
		/// Backing field for Initialization. OnUCActivate sets it to true while it loads data and
		/// back to false afterwards; the public setter can also change it.
		/// </summary>
		private bool initialization;

		/// <summary>
		/// Shared application state. The current IPCC category, worksheet and inventory are read
		/// from here.
		/// </summary>
		private SharedItems ShrItems { get; set; }

		private IEventDistributor EventDistributor { get; set; }

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="eventDistributor">responsible for inter-UserControl communication</param>
		public ucTP3B1_5(IEventDistributor eventDistributor)
		{
			// The controls must exist before anything else, because the handlers subscribed below
			// work on the grid and labels.
			InitializeComponent();

			this.ShrItems = SharedItems.Instance;
			this.Initialization = false;
			this.EventDistributor = eventDistributor;
			// These subscriptions are removed in OnUCDeactivate. Until then, language and color
			// scheme changes are forwarded to this control.
			this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
		}

		private void OnLanguageChanged(object sender, LanguageArgs e)
		{
			// Static texts belong to the fixed controls. Dynamic texts are the grid group captions
			// and the footer, which exist only after the grid layout has been built.
			this.changeStaticTexts();
			this.changeDynamicTexts();
		}

		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
		{
			if (this.Grid != null) {
				// Restyles the grid with the new preferences. grid_InitializeLayout applies the
				// same style with null arguments.
				UltraUtilities.ApplyStyle2Grid(this.Grid, e);
			}
		}

		#region IWorksheetUC Members

		/// <summary>
		/// triggered on activation of UserControl
		/// </summary>
		public void OnUCActivate()
		{
			// Initialization stays true for the whole load and is reset at the end. If one of the
			// calls below throws, it is left true.
			this.Initialization = true;

			// after user chosses new country and category the category data will be checked: are there any land type conversion data
			if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty) {
				// Conversion data are filled only when the category reports them empty, so
				// repeated activations do not reload them.
				this.ShrItems.IpccCategory.FillLandTypeConversionData();
			}

            // Listeners are told the gas before the data are filled. SelectedGas always returns
            // the gas with id 1, so this worksheet has a fixed gas.
            this.raiseSelectedGasChanged(this.SelectedGas);

			// FillData receives this control through IWorksheetUC and loads the worksheet data.
			this.Data4UC.FillData(this);
			
			this.Initialization = false;
		}

		/// <summary>
		/// required by IWorksheetUC interface
		/// </summary>
		public void OnUCDeactivate()
		{
			// deregister from EventDistributor, because the event is invoked on different UserControls!
			this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			// Removing a newly created delegate works because delegates on the same method and
			// target compare equal. Subscribing happens only in the constructor, so after this the
			// control no longer reacts to language or color changes.
			this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
		}

		/// <summary>
		/// required by IWorksheetUC interface
		/// </summary>
		public bool Initialization
		{
			get { return this.initialization; }
			set { this.initialization = value; }
		}

		/// <summary>
		/// required by IWorksheetUC interface
		/// </summary>
		public Infragistics.Win.UltraWinGrid.UltraGrid Grid
		{
			// The single grid of this worksheet, which other code reaches through IWorksheetUC.
			get { return this.grid3B1a_5; }
		}

		/// <summary>
		/// required by IWorksheetUC interface
		/// </summary>
		public Button BtnRowSave
		{
			get { return this.btnRowSave; }
		}

		/// <summary>
		/// required by IWorksheetUC interface
		/// </summary>
		public Button BtnDelRows
		{
			// This worksheet has no delete-rows button, so callers receive null.
			get { return null; }
		}

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

		/// <summary>
		/// gets / sets the UserContro's Data4UC
		/// required by IWorksheetUC interface
		/// </summary>
		public IData4WorksheetUC Data4UC
		{
			get { return this.data4UC; }
			set { this.data4UC = value; }
		}

		/// <summary>
		/// required by IWorksheetUC interface
		/// </summary>
		public string Sector
		{
			// Sector, category, subcategory and sheet are read straight from the labels. Their
			// values are whatever text is shown, including the designer defaults until they are
			// set.
			get { return this.lblSector.Text; }
		}

		/// <summary>
		/// get/sets the UserContro's category
		/// required by IWorksheetUC interface
		/// </summary>
		public string Category
		{
			get { return this.lblCategory.Text; }
			// Incoming text is trimmed before display, so the getter returns the trimmed value.
			set { this.lblCategory.Text = value.Trim(); }
		}

		/// <summary>
		/// required by IWorksheetUC interface
		/// </summary>
		public string Sheet
		{
			get { return this.lblSheet.Text; }
		}

		/// <summary>
		/// get/sets the UserContro's subcategory
		///	required by IWorksheetUC interface
		/// </summary>
		public string SubCategory
		{
			get { return this.lblSubCategory.Text; }
			set { this.lblSubCategory.Text = value.Trim(); }
		}

		#endregion

		#region local properties

		/// <summary>
		/// Translation for remark
		/// </summary>
		private string Remark
		{
			// Each property below looks up a translated text by numeric id on every read, so
			// captions built from them follow the current language.
			get { return getText(144); }
		}
		/// <summary>
		/// Translation for NK
		/// </summary>
		private string NK
		{
			get { return getText(202); }
		}
		/// <summary>
		/// Translation for missing value(s)
		/// </summary>
		private string MissingValue
		{
			get { return getText(166); }
		}
		/// <summary>
		/// Translation for not estimated
		/// </summary>
		private string NotEstimated
		{
			get { return getText(214); }
		}
		/// <summary>
		/// Translation for uncertainties
		/// </summary>
		private string Uncertainties
		{
			get { return getText(174); }
		}
		/// <summary>
		/// Translation for included elsewhere
		/// </summary>
		private string IncludedElsewhere
		{
			get { return getText(237); }
		}
		/// <summary>
		/// Translation for confidential
		/// </summary>
		private string Confidential
		{
			get { return getText(238); }
		}
		/// <summary>
		/// Translation for not occuring
		/// </summary>
		private string NotOccuring
		{
			get { return getText(239); }
		}
		/// <summary>
		/// Translation for equation
		/// </summary>
		private string Equation
		{
			get { return getText(652); }
		}
		/// <summary>
		/// Translation for land use category
		/// </summary>
		private string LandUseCategory
		{
			get { return getText(653); }
		}
		/// <summary>
		/// Translation for area factor in equation 2.26
		/// </summary>
		private string Area
		{
			// Two-line header texts join a translated part and a unit or second part with
			// Environment.NewLine; WrapHeaderText lets the header show both lines.
			get { return getText(704) + Environment.NewLine + "(ha)"; }
		}
		/// <summary>
		/// Translation for emission factor
		/// </summary>
		private string EmissionFactor
		{
			get { return getText(707) + Environment.NewLine + getText(708); }
		}
		/// <summary>
		/// Translation for carbon loss
		/// </summary>
		private string AnnualLoss
		{
			get { return getText(705) + Environment.NewLine + getText(663); }
		}
		/// <summary>
		/// Translation for intitial land use
		/// </summary>
		private string InitLandUse
		{
			get { return getText(664); }
		}
		/// <summary>
		/// Translation for final land use
		/// </summary>
		private string FinalLandUse
		{
			get { return getText(665); }
		}
		/// <summary>
		/// Translation for subcategories for reporting year
		/// </summary>
		private string SubcategoriesForReportingYear
		{
			get { return getText(666); }
		}
		/// <summary>
		/// Translation for table 4.6
		/// </summary>
		private string Table6
		{
			// The table number 4.6 is appended as it is and is not translated.
			get { return getText(762) + " 4.6"; }
		}
		/// <summary>
		/// Translation for available area
		/// </summary>
		private string AvailableArea
		{
			get { return getText(816) + Environment.NewLine + "(ha)"; }
		}

		#endregion

		#region UltraGrid event handler

		private void grid_AfterExitEditMode(object sender, EventArgs e)
		{
			UltraGridCell activeCell = this.Grid.ActiveCell;
		}

		/// <summary>
		/// initialises grid design
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{

			// Row and cell error info is shown. Rows may be added but not deleted, and rows keep
			// an automatic fixed height.
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
			e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			e.Layout.Override.RowSizing = RowSizing.AutoFixed;

			e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
			// GroupLayout places every column under a group. Column headers are hidden, so the
			// group headers form the whole header.
			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			e.Layout.Bands[0].ColHeadersVisible = false;

            // The top level holds the land use category, the equation group and an untitled
            // documentation group. Each later level hangs one group under each group of the level
            // above, giving three header rows over every column.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 2.26");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpAA1", AvailableArea);
            e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpEF1", EmissionFactor);
            e.Layout.Bands[0].Groups["grpEF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCarbonLoss1", AnnualLoss);
            e.Layout.Bands[0].Groups["grpCarbonLoss1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            #region sub-level 2

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpAA2", "");
            e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];

            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];

            e.Layout.Bands[0].Groups.Add("grpEF2", Table6);
            e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF1"];

            // Captions that are formula symbols are fixed strings, and setGridHeaderTexts does not
            // change them.
            e.Layout.Bands[0].Groups.Add("grpCarbonLoss2", "Lorganic = A * EF");
            e.Layout.Bands[0].Groups["grpCarbonLoss2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            #endregion

            #region sub-level 3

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

            #endregion

            #region columns

            // record_id stays bound but is hidden.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // The land type columns are grey and read-only, and are placed under the third-level
            // groups.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;

            // When the category's initial and final land types are the same, the final land type
            // column is hidden; CustomLandTypeFinal is still shown.
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            } else 
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            }

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;

            // area_max is the available area. It is read-only, and grid_BeforeCellUpdate uses it
            // as the upper bound for area.
            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["area"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // MinValue works alongside the check in grid_BeforeCellUpdate, which rejects negative
            // areas with a message.
            e.Layout.Bands[0].Columns["area"].MinValue = 0; // reported area cannot be smaller than 0

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF3"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // ef_value is grey, read-only and tagged skip, unlike area, which carries the activity
            // data tag.
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0; // efs cannot be smaller than 0
            e.Layout.Bands[0].Columns["ef_value"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.BackColor = Color.LightGray;

            // carbon_loss is an unbound column computed by the grid's formula engine. For example,
            // an area of 200 ha and an ef_value of 0.5 give 100. It is recalculated when either
            // input changes.
            UltraGridColumn carbonLossCol = e.Layout.Bands[0].Columns.Add("carbon_loss");
            carbonLossCol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss3"];
            carbonLossCol.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            carbonLossCol.Formula = "[area] * [ef_value]";

            // Action buttons are added under grpDoc3, and the documentation column is hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            #endregion

            #region summaries
            // area sum
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum,
                                                 e.Layout.Bands[0].Columns["area"],
                                                 SummaryPosition.Right);

            // carbon loss sum
            e.Layout.Bands[0].Summaries.Add("sumCarbonLoss", SummaryType.Sum,
                                                 e.Layout.Bands[0].Columns["carbon_loss"],
                                                 SummaryPosition.Right);
            #endregion

            // apply color scheme to grid and total row at the bottom
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
			// The style is applied with null preferences here; OnColorSchemeChanged later
			// reapplies it with the chosen ones. The footer caption set just above is translated
			// again in changeDynamicTexts.
			UltraUtilities.ApplyStyle2Grid(this.Grid, null);


			// Fixed label heights of 80 and 60 give the multi-line captions of these two groups
			// room to show.
			e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
			e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
			// Rows are sorted ascending by the final custom land type, in the order given by
			// CustomLandType4UltraGridCellComparer.
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
			e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

		/// <summary>
		/// sets NK and error info to the row
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">InitializeRowEventArgs</param>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// ListObject is cast to DataRowView, so the grid must be bound to a DataView or
			// DataTable. The underlying DataRow is passed on so that NK and error state are marked
			// on the cells.
			DataRowView drv = (DataRowView)e.Row.ListObject;
			UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
		}

		#endregion

		#region public methods

		/// <summary>
		/// Both lookups go through Data4UC, which must be set first.
		/// </summary>
		private string getText(int id) { return this.Data4UC.getText(id); }
		private string getText(Control ctrl) { return this.Data4UC.getText(ctrl); }

		#endregion

		#region controls enabled 4 some user level

		/// <summary>
		/// Only the row save button follows the user level here; the designer creates it disabled
		/// and hidden.
		/// </summary>
		public void SetControls(bool enabled)
		{
			btnRowSave.Enabled = enabled;

		}

		#endregion

		#region localization

		private void changeStaticTexts()
		{
			this.gbxWorksheet.Text = getText(this.gbxWorksheet);
			// Legend labels get a colon and a space after the translated text.
			this.lblLegendSector.Text = getText(this.lblLegendSector) + ": ";
			this.lblLegendCategory.Text = getText(this.lblLegendCategory) + ": ";
			this.lblLegendSubcategory.Text = getText(this.lblLegendSubcategory) + ": ";
			this.lblLegendSheet.Text = getText(this.lblLegendSheet) + ": ";

			this.gbxData.Text = getText(this.gbxData);
			this.btnUncertainties.Text = getText(this.btnUncertainties);
			this.btnRowSave.Text = getText(this.btnRowSave);
			// These three buttons are translated by numeric id rather than by control.
			this.btnLandTypeManager.Text = getText(671); // manage land types
      this.btnResetData.Text = getText(678); // reset data
      this.btnTSEntry.Text = getText(1242); // time series data entry
		}

		/// <summary>
		/// changes the texts at runtime, unlike static texts
		/// dynamic texts are not visually translatable
		/// </summary>
		private void changeDynamicTexts()
		{
			// Each step is guarded because the grid has no bands, groups or rows until data are
			// bound, and the calls would throw.
			if (this.Grid != null) {
				// if-checks cause exception without data
				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null &&
						this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null &&
						this.Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
					// Group captions are reset from the translated properties.
					setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
				}

				// if-checks cause exception without data
				if (this.Grid.Rows != null && this.Grid.Rows.Count > 0) {
					// refresh is needed for UltraGrid, too
					this.Grid.Rows.Refresh(RefreshRow.ReloadData);
				}

				// Rows were reloaded just above so that cell texts pick up the new language; the
				// footer caption is translated as well.
				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0) {
					this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
				}
			}
		}

		/// <summary>
		/// changes UltraGrid's header texts
		/// </summary>
		/// <param name="gc">this.layout.Bands[0].Groups</param>
		private void setGridHeaderTexts(GroupsCollection gc)
		{
			// Only groups whose captions come from translated texts are updated; empty captions
			// and the literal formula symbols stay as grid_InitializeLayout built them. A key
			// missing from gc would throw.
			gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 2.26";
			gc["grpAA1"].Header.Caption = AvailableArea;
			gc["grpArea1"].Header.Caption = Area;
			gc["grpEF1"].Header.Caption = EmissionFactor;
			gc["grpCarbonLoss1"].Header.Caption = AnnualLoss;

          gc["grpInitLandUse2"].Header.Caption = InitLandUse;
			gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
			gc["grpEF2"].Header.Caption = Table6;
		}

		#endregion

		/// <summary>
		/// enables localization at runtime
		/// </summary>
		/// <param name="e">EventArgs</param>
		private void uc_Load(object sender, EventArgs e)
		{
			// Only static texts are set at load. Group captions are translated when the layout is
			// built, because the properties are read then.
			this.changeStaticTexts();
		}

		private void btnLandTypeManager_Click(object sender, EventArgs e)
		{
			// Opens the land type manager from the main form; the grid is not refreshed here.
			Program.MainForm.OpenLandTypeManager();
		}

		private void btnResetData_Click(object sender, EventArgs e)
		{
			// The current worksheet is looked up through Data4UC. If it cannot reset data, the
			// click does nothing.
			IDataResetable uc = this.Data4UC.GetWorksheet(this.ShrItems.Worksheet) as IDataResetable;
			if (uc == null) {
				return; // Failsafe
			}

			// Nothing changes unless the user answers Yes.
			DialogResult dr = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dr != DialogResult.Yes) {
				return;
			}
			// The data of the current inventory are reset, then the grid is refilled so it shows
			// the reset values.
			uc.ResetData(this.ShrItems.CurrentInventory);
			this.Data4UC.FillData(this); // Refresh
		}

		private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
		{
			// Only area edits are checked; all other columns pass unchanged.
			switch (e.Cell.Column.Key) {
				case "area":
					// Clearing the cell is allowed without checks.
					if (e.NewValue == DBNull.Value) {
						return;
					}
					// With area_max 150: entering -5 shows the negative-value warning and cancels;
					// entering 200 shows the upper-bound warning ending in "(150)" and cancels;
					// entering 120, or exactly 150, is accepted.
					if ((double)e.NewValue < 0d) {
						MessageBox.Show(getText(719), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						e.Cancel = true;
					} else {
						// area_max is read from the same row, so each row has its own bound.
						if ((double)e.NewValue > (double)e.Cell.Row.Cells["area_max"].Value) {
							string exMsg = getText(718) + " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")";
							MessageBox.Show(exMsg, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							e.Cancel = true;
						}
					}
					break;
				default:
					break;
			}
		}

		private void btnTSEntry_Click(object sender, EventArgs e)
		{
			// The dialog is modal. After it closes, OnUCActivate reloads the data so that entries
			// made in the dialog appear.
			FormTimeseriesDataEntry formTimeseriesEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
			formTimeseriesEntry.ShowDialog(this);
            this.OnUCActivate();
		}


		#region IGasControl Members

		/// <summary>
		/// Raised from OnUCActivate through raiseSelectedGasChanged.
		/// </summary>
		public event EventHandler<GasArgs> SelectedGasChanged;

		public Gas SelectedGas
		{
			// Always returns the gas with id 1 from the gas manager; this control offers no gas
			// choice.
			get { return Managers.MngGas.GetItem((short)1); }
		}

		private void raiseSelectedGasChanged(Gas gas)
		{
			// The event is raised only when it has subscribers.
			if (this.SelectedGasChanged != null) {
				this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
			}
		}

		#endregion
	}
}
