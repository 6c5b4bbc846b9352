/*
 * Drives a worksheet control whose grid computes carbonate-use emissions per row: the consumed
 * amount (A) times a chosen emission factor (B) gives C, and C divided by 1000 gives D, with
 * column sums in the footer. Rows and labels are supplied through Data4UC, which must be set
 * before the control loads, lays out its grid or looks up any text. Notation-key buttons write
 * codes into the hidden a_nk and e_nk columns. InitializeRow then reads those codes to set icons,
 * tooltips, validation errors and which cells can be edited, and BeforeCellUpdate blocks edits the
 * codes forbid. Activation rebinds the emission-factor list before asking Data4UC to fill the
 * grid, and language or colour events re-run the text and style steps.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX {
	public partial class ucTP2A4Related : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {
		/// <summary>
		/// Translator backing field; the texts in this control are fetched through Data4UC.getText,
		/// not through this field.
		/// </summary>
		private Spirit.TranslationManager.ITranslator trans;
		/// <summary>
		/// Dropdown bound to the ef_value column; its rows are replaced on every activation for the
		/// current category and gas.
		/// </summary>
		private UltraDropDown emissionFactors;
		/// <summary>
		/// Dropdown bound to the ipccTarget column; it is filled once, when the control loads.
		/// </summary>
		private UltraDropDown uddIpccTarget;
		private IData4WorksheetUC data4UC;
		/// <summary>
		/// True only while OnUCActivate raises the gas event and rebinds the emission factors; it
		/// is cleared before Data4UC.FillData runs.
		/// </summary>
		private bool initialization;

		private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

		/// <summary>
		/// Both dropdowns are created here so the grid layout handler can attach them as value
		/// lists; their own layout handlers run only once they get a data source.
		/// </summary>
		public ucTP2A4Related(MimeVex.Common.Events.IEventDistributor eventDistributor) {
			InitializeComponent();
			this.Initialization = false;
			//Initialization event distributor:
			this.EventDistributor = eventDistributor;
			
			this.EmissionFactors = new UltraDropDown();
			this.EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;
			this.uddIpccTarget = new UltraDropDown();
			this.uddIpccTarget.InitializeLayout += uddIpccTarget_InitializeLayout;

			// These two subscriptions are made only here and removed in OnUCDeactivate, so a
			// control that was deactivated no longer reacts to colour or language changes.
			this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged += this.OnLanguageChanged;
		}

		/// <summary>
		/// Static labels are updated first, then grid headers, row texts and dropdown headers, each
		/// only if its layout already exists.
		/// </summary>
		private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e) {
			changeStaticTexts();
			changeDynamicTexts();
		}

		#region Changing the Application Style
		/// <summary>
		/// Restyles the main grid and the emission-factor dropdown with the new preferences; each
		/// is skipped when null.
		/// </summary>
		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
			if (this.Grid != null) {
				UltraUtilities.ApplyStyle2Grid(this.Grid, e);
			}
			if (this.EmissionFactors != null) {
				UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
			}
		}
		#endregion

		/// <summary>
		/// naplni moznosti (napr. v UltraDropDown uddIpccTarget)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void uc_Load(object sender, EventArgs e) {
			// If the worksheet found under that key is not a ws2A4Related, the cast yields null
			// and the IPCC target dropdown keeps no data source.
			changeStaticTexts();
			ws2A4Related pWSData = Data4UC.GetWorksheet("worksheet_2A4_related") as ws2A4Related;
			if (pWSData != null) {
				uddIpccTarget.DataSource = pWSData.GetIpccTargetDataTable();
			}
		}

		/// <summary>
		/// Plain flag that code outside this control can read while OnUCActivate is setting things
		/// up.
		/// </summary>
		public bool Initialization {
			get { return this.initialization; }
			set { this.initialization = value; }
		}

		public IData4WorksheetUC Data4UC {
			get { return this.data4UC; }
			set { this.data4UC = value; }
		}

		public Spirit.TranslationManager.ITranslator Translator {
			get { return this.trans; }
			set { this.trans = value; }
		}

		#region Ultradropdown - dynamic columns
		public UltraDropDown EmissionFactors {
			get { return this.emissionFactors; }
			set { this.emissionFactors = value; }
		}


		#endregion

		public UltraGrid Grid {
			get { return this.grid2A4Related; }
		}

		public Button BtnRowSave {
			get { return this.btnRowSave; }
		}

		public Button BtnDelRows {
			get { return null; }
		}

		public Button BtnUncertainties {
			get {
				return this.btnUncertainties;
			}
		}

		public string Sector {
			get { return this.lblSector.Text; }
		}

		public string Category {
			get { return this.lblCategory.Text; }
			// Trim runs on the incoming value, so assigning null throws.
			set { this.lblCategory.Text = value.Trim(); }
		}

		public string SubCategory {
			// The getter returns a fixed subcategory string, so reading this property does not
			// reflect what the setter wrote to the label.
			get { return "2.A.4.d - Other (please specify)"; }
			set { this.lblSubCategory.Text = value.Trim(); }
		}

		public string Sheet {
			get { return this.lblSheet.Text; }
		}

		#region Static texts
		/// <summary>
		/// Header captions for the IPCC target column and the emission-factor dropdown columns,
		/// looked up again on every read so they follow the current language.
		/// </summary>
		private string IpccTarget {
			get { return getText(1628); }
		}

		private string Carbonate {
			get { return getText(496); }
		}

		private string MineralName {
			get { return getText(497); }
		}

		private string FormulaWeight {
			get { return getText(498); }
		}

		private string EmissionFactor {
			get { return getText(220); }
		}

		private string Remark {
			get { return getText(144); }
		}
		#endregion

		#region Grid
		/// <summary>
		/// Builds a group-based header layout with three levels: top groups (an unlabelled one, the
		/// letter groups A to D and a documentation group), caption groups under them, and leaf
		/// groups that hold the real columns. Column headers are hidden, so the group captions act
		/// as the headers. The leaf groups for C and D show the formulas used.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
			e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
			e.Layout.Override.AllowDelete = DefaultableBoolean.True;
			e.Layout.Override.RowSizing = RowSizing.AutoFixed;
			e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
			//group headers
			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			e.Layout.Bands[0].ColHeadersVisible = false;
			//create header groups
			e.Layout.Bands[0].Groups.Add("grp1", "");

			e.Layout.Bands[0].Groups.Add("grpA", "A");
			e.Layout.Bands[0].Groups.Add("grpB", "B");
			e.Layout.Bands[0].Groups.Add("grpC", "C");
			e.Layout.Bands[0].Groups.Add("grpD", "D");
			e.Layout.Bands[0].Groups.Add("grpDoc", "");

			e.Layout.Bands[0].Groups.Add("col1", getText(198));
			e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

			e.Layout.Bands[0].Groups.Add("col2", this.IpccTarget);
			e.Layout.Bands[0].Groups["col2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

			// Captions use the pattern "name\n\r(unit)", and setGridHeaderTexts repeats the same
			// format when the language changes.
			e.Layout.Bands[0].Groups.Add("colA", String.Format("{0}\n\r({1})", getText(195), getText(158)));
			e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

			e.Layout.Bands[0].Groups.Add("colB", String.Format("{0}\n\r({1}/{2})", getText(196), getText(160), getText(197)));
			e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

			e.Layout.Bands[0].Groups.Add("colC", String.Format("{0}\n\r({1})", getText(163), getText(160)));
			e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

			e.Layout.Bands[0].Groups.Add("colD", String.Format("{0}\n\r({1})", getText(163), getText(165)));
			e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

			e.Layout.Bands[0].Groups.Add("colNK", getText(174));
			e.Layout.Bands[0].Groups["colNK"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

			e.Layout.Bands[0].Groups.Add("colDoc", "");
			e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

			//row 1
			e.Layout.Bands[0].Groups.Add("f1", "");
			e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

			//row 2
			e.Layout.Bands[0].Groups.Add("f2", "");
			e.Layout.Bands[0].Groups["f2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col2"];

			//row 3
			e.Layout.Bands[0].Groups.Add("fA", "");
			e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

			//row 4 
			e.Layout.Bands[0].Groups.Add("fB", "");
			e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

			//row 5 
			e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
			e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

			//row 6 
			e.Layout.Bands[0].Groups.Add("fD", "D = C/10^3");
			e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

			//row documetation
			e.Layout.Bands[0].Groups.Add("fDoc", "");
			e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

			// uncertainties
			e.Layout.Bands[0].Groups.Add("fUnc", "");
			e.Layout.Bands[0].Groups["fUnc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colNK"];

			// The notation-key columns stay hidden; their effect shows only through icons,
			// tooltips and disabled cells set in InitializeRow.
			e.Layout.Bands[0].Columns["record_id"].Hidden = true;
			e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
			e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
			e.Layout.Bands[0].Columns["e_nk"].Hidden = true;


			//row1
			e.Layout.Bands[0].Columns["type_of_use"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
			e.Layout.Bands[0].Columns["type_of_use"].Width = 250;

			//row2
			e.Layout.Bands[0].Columns["ipccTarget"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f2"];
			// DropDownValidate keeps entries in this column to values present in the IPCC target
			// dropdown.
			e.Layout.Bands[0].Columns["ipccTarget"].ValueList = this.uddIpccTarget;


			e.Layout.Bands[0].Columns["ipccTarget"].Style = ColumnStyle.DropDownValidate;
			e.Layout.Bands[0].Columns["ipccTarget"].Width = 250;


			//row3
			e.Layout.Bands[0].Columns["carbonate_consumed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
			e.Layout.Bands[0].Columns["carbonate_consumed"].CellAppearance.TextHAlign = HAlign.Right;
			// Adds a notation-key button to the consumption cell; with ButtonDisplayStyle.Always
			// the button shows even when the cell is not in edit mode.
			Infragistics.Win.EditorWithText carbonateConsumed_editor = new Infragistics.Win.EditorWithText();
            EditorButton carbonateConsumed_NK = new EditorButton();
            carbonateConsumed_NK.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            carbonateConsumed_NK.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            carbonateConsumed_editor.ButtonsRight.Add(carbonateConsumed_NK);
			e.Layout.Bands[0].Columns["carbonate_consumed"].Editor = carbonateConsumed_editor;
			e.Layout.Bands[0].Columns["carbonate_consumed"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
			e.Layout.Bands[0].Columns["carbonate_consumed"].MinValue = 0;
			//row4
			e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
			// The emission-factor dropdown uses "value" as both display and value member, so the
			// cell stores the numeric factor that the em_tonne formula multiplies.
			e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
			//row5
			UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("em_tonne");
			ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
			ugc.CellAppearance.BackColor = Color.LightGreen;
			ugc.CellAppearance.TextHAlign = HAlign.Right;
			ugc.Formula = "[carbonate_consumed] * [ef_value]";
			//row6
			ugc = e.Layout.Bands[0].Columns.Add("em_gg");
			ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
			ugc.CellAppearance.BackColor = Color.LightGreen;
			ugc.CellAppearance.TextHAlign = HAlign.Right;
			ugc.Formula = "[em_tonne] / 1000";
			Infragistics.Win.EditorWithText emissions_editor = new Infragistics.Win.EditorWithText();
            EditorButton emissions_NK = new EditorButton();
            emissions_NK.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            emissions_NK.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            emissions_editor.ButtonsRight.Add(emissions_NK);
			e.Layout.Bands[0].Columns["em_gg"].Editor = emissions_editor;
			e.Layout.Bands[0].Columns["em_gg"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
			//docu
			e.Layout.Bands[0].Groups["colNK"].Hidden = true;
			//row documentation
			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
			e.Layout.Bands[0].Columns["documentation"].Hidden = true;

			// Footer sums for consumption, C and D; the "{0}" format shows the raw sum with no
			// extra text.
			e.Layout.Bands[0].Summaries.Add("sum_carbonate_consumed", SummaryType.Sum, e.Layout.Bands[0].Columns["carbonate_consumed"],SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_carbonate_consumed"].DisplayFormat = "{0}";

			e.Layout.Bands[0].Summaries.Add("sum_em_tonne", SummaryType.Sum, e.Layout.Bands[0].Columns["em_tonne"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_em_tonne"].DisplayFormat = "{0}";

			e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

			this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
			UltraUtilities.ApplyStyle2Grid(this.grid2A4Related, null);
			// Sets the height of the type-of-use caption label to 100 pixels.
			e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
		}

		/// <summary>
		/// Offers only NE. On OK with no key chosen, e_nk is cleared; with NE, the emission factor
		/// is emptied and e_nk set. Cancelling the dialog leaves the row untouched.
		/// </summary>
		void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
			FormNotationKey frm = new FormNotationKey();
			frm.NkList.Add("NE");
			frm.ShowDialog(this);
			if (frm.DialogResult != DialogResult.OK) {
				return;
			}
			if (frm.SelectedNotationKey == null) {
				this.Grid.ActiveRow.Cells["e_nk"].Value = "";
			}
			else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "NE") {
				// emission factor
				this.Grid.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
				// e_nk
				this.Grid.ActiveRow.Cells["e_nk"].Value = "NE";
			}
			// Commits the changed cells of the active row to its bound data row.
			this.Grid.ActiveRow.Update();
		}

		/// <summary>
		/// Offers IE, C and NO. IE or NO empties both consumption and factor, stores the key in
		/// a_nk and clears e_nk. C marks the row confidential and keeps the values. OK with no key
		/// clears a_nk only.
		/// </summary>
		void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
			FormNotationKey frm = new FormNotationKey();
			frm.NkList.Add("IE");
			frm.NkList.Add("C");
			frm.NkList.Add("NO");
			frm.ShowDialog(this);
			if (frm.DialogResult != DialogResult.OK) {
				return;
			}
			if (frm.SelectedNotationKey == null) {
				// value
				this.Grid.ActiveRow.Cells["a_nk"].Value = "";
			}
			else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "IE" ||
				frm.SelectedNotationKey.NotationKeyAbbreviation == "NO") {
				// consumption
				this.Grid.ActiveRow.Cells["carbonate_consumed"].Value = System.DBNull.Value;
				// emission factor
				this.Grid.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
				// a_nk
				this.Grid.ActiveRow.Cells["a_nk"].Value = frm.SelectedNotationKey.NotationKeyAbbreviation;
				// e_nk
				this.Grid.ActiveRow.Cells["e_nk"].Value = "";
			}
			else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "C") {
				// a_nk
				this.Grid.ActiveRow.Cells["a_nk"].Value = "C";
			}
			this.Grid.ActiveRow.Update();
		}

		/// <summary>
		/// Runs for each row on load, on data changes and on the refresh after a language change.
		/// It first returns every affected cell to editable with no icon, tooltip or error, then
		/// applies the row's codes. This reset is needed because a row whose key was removed would
		/// otherwise keep the old disabled state or icon.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
			//k defaultu odmazu (ws nastavi)
			e.Row.Cells["carbonate_consumed"].Activation = Activation.AllowEdit;
			e.Row.Cells["carbonate_consumed"].Appearance.Image = null;
			e.Row.Cells["carbonate_consumed"].ToolTipText = "";

			e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;

			e.Row.Cells["em_gg"].Activation = Activation.AllowEdit;
			e.Row.Cells["em_gg"].Appearance.Image = null;
			e.Row.Cells["em_gg"].ToolTipText = "";

			DataRowView row = (DataRowView)e.Row.ListObject;
			row.Row.SetColumnError("carbonate_consumed", "");
			row.Row.SetColumnError("ef_value", "");

			// These casts expect both key columns to hold strings; the keys written by the
			// notation-key handlers are always strings.
			string a_nk = (string)e.Row.Cells["a_nk"].Value;
			string e_nk = (string)e.Row.Cells["e_nk"].Value;


			// With no activity key, or with C, the row must carry real data: an empty consumption
			// is always flagged, but an empty factor is flagged only when e_nk is empty, because
			// NE explains a missing factor.
			if (a_nk == "" || a_nk == "C") {
				if (e.Row.Cells["carbonate_consumed"].Value == System.DBNull.Value) {
					row.Row.SetColumnError("carbonate_consumed", this.getText(166));
				}
				if (e.Row.Cells["ef_value"].Value == System.DBNull.Value && e_nk == "") {
					row.Row.SetColumnError("ef_value", this.getText(166));
				}
				if (a_nk == "C") {
					e.Row.Cells["carbonate_consumed"].Appearance.Image = PRILANIX.Properties.Resources.c;
					e.Row.Cells["carbonate_consumed"].ToolTipText = "Confidential";
				}
			}
			else {
				// Any other activity key, such as IE or NO, disables the factor and emission
				// cells. Consumption stays editable in appearance, but BeforeCellUpdate rejects
				// the change; for example, a_nk "NO" with e_nk "" gives the NO icon and no errors.
				if (a_nk == "IE") {
					e.Row.Cells["carbonate_consumed"].Appearance.Image = PRILANIX.Properties.Resources.ie;
					e.Row.Cells["carbonate_consumed"].ToolTipText = "Included Elsewhere";
				}
				else if (a_nk == "NO") {
					e.Row.Cells["carbonate_consumed"].Appearance.Image = PRILANIX.Properties.Resources.no;
					e.Row.Cells["carbonate_consumed"].ToolTipText = "Not Occuring";
				}
				e.Row.Cells["ef_value"].Activation = Activation.Disabled;
				e.Row.Cells["em_gg"].Activation = Activation.Disabled;
			}


			// NE is checked after the activity branch, so it can disable the factor cell and set
			// the emission icon in either branch.
			if (e_nk == "NE") {
				e.Row.Cells["ef_value"].Activation = Activation.Disabled;
				e.Row.Cells["em_gg"].Appearance.Image = PRILANIX.Properties.Resources.ne;
				e.Row.Cells["em_gg"].ToolTipText = "Not Estimated";
			}
		}

		/// <summary>
		/// kontrola: consumption muze editovat jen pokud nema NK nebo ma NK C
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grid2A4_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e) {
			// Cancels any new consumption value while a_nk holds a key other than C, since IE and
			// NO rows keep consumption empty by design.
			if (e.Cell.Column.Key == "carbonate_consumed" &&
				(string)e.Cell.Row.Cells["a_nk"].Value != "" &&
				(string)e.Cell.Row.Cells["a_nk"].Value != "C") {
				e.Cancel = true;
			}
		}

		private void grid2A4_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e) {
			// The duplicate check runs only for category 2.A.4.d and only when the edit is being
			// committed, not discarded.
			if (e.CancellingEditOperation || Data4UC.SelectedIPCCCategory.IpccCode != "2.A.4.d") {
				return;
			}
			// Only type_of_use is checked for duplicates; this handler reads the grid's active
			// cell, not a cell passed in by the event.
			if (Grid.ActiveCell.Column.Key == "type_of_use") {
				UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
			}
		}

		#endregion

		#region IWorksheetUC Members

		#region IWorksheetUC Members

		/// <summary>
		/// called when uc is activated - ready to be shown on Panel
		/// empties the dependent lists and reimport of new values for the uc
		/// </summary>
		public void OnUCActivate() {
			// The gas event is raised while Initialization is true, so listeners can tell this
			// notification comes from activation.
			this.Initialization = true;
			raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });

			// Setting the data source to null first makes the dropdown rebind even if the new
			// table is the same object.
			this.EmissionFactors.DataSource = null;
			this.EmissionFactors.DataSource = Data4UC.GetEFTable(
				new CrateEFParams() {
					IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
					GasId = SelectedGas.Id
				});

			this.Initialization = false;
			// Filling comes last, after the emission-factor list for this category and gas is in
			// place, so ef_value cells can resolve against it.
			Data4UC.FillData(this);
		}

		/// <summary>
		/// called when uc is no longer active - moving to another UC
		/// </summary>
		public void OnUCDeactivate() {
			// Only detaches the colour and language handlers; the grid and its data stay as they
			// are.
			this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
			this.EventDistributor.LanguageChanged -= OnLanguageChanged;
		}
		#endregion

		#endregion

		#region dropdowns

		/// <summary>
		/// Runs when the dropdown gets a data source; it sizes columns to their contents,
		/// right-aligns the numbers, wraps remarks and sets translated headers.
		/// </summary>
		private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
			this.EmissionFactors.DisplayMember = "value";
			this.EmissionFactors.ValueMember = "value";

			e.Layout.Override.RowSizing = RowSizing.AutoFixed;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			e.Layout.AutoFitStyle = AutoFitStyle.None;
			e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			e.Layout.Bands[0].Columns["formula_weight"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
			e.Layout.Bands[0].Columns["remark"].Width = 300;
			setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
			UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
		}

		/// <summary>
		/// Displays ipcc_name but stores ipccTarget in the grid cell; the key column is hidden so
		/// only names appear in the list.
		/// </summary>
		private void uddIpccTarget_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
			uddIpccTarget.DisplayMember = "ipcc_name";
			uddIpccTarget.ValueMember = "ipccTarget";
			uddIpccTarget.Height = 600;
			e.Layout.Bands[0].Columns["ipccTarget"].Hidden = true;
			e.Layout.Bands[0].Columns["ipcc_name"].Width = 300;
			UltraUtilities.ApplyStyle2Grid(sender, null);
		}
		#endregion

		/// <summary>
		/// btnRowSave is hidden by the designer, so enabling it changes state without showing it.
		/// </summary>
		public void SetControls(bool enabled) {
			this.btnRowSave.Enabled = enabled;
		}

		#region Text translations (trans or static dictionary)

		/// <summary>
		/// Both overloads delegate to Data4UC, so calling them before Data4UC is set throws.
		/// </summary>
		private string getText(int id) {
			return this.Data4UC.getText(id);
		}

		private string getText(Control ctrl) {
			return this.Data4UC.getText(ctrl);
		}

		private void changeStaticTexts() {
			this.gbxWorksheet.Text = getText(this.gbxWorksheet);

			this.lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
			this.lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
			this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
			this.lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));

			this.gbxData.Text = getText(this.gbxData);
			this.btnTSEntry.Text = getText(1242);
			this.btnUncertainties.Text = getText(this.btnUncertainties);
		}

		/// <summary>
		/// Each step checks that the layout it touches exists, because the language can change
		/// before the grid or dropdown has ever been bound.
		/// </summary>
		private void changeDynamicTexts() {
			if (this.Grid != null) {
				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null &&
					this.Grid.DisplayLayout.Bands.Count > 0 &&
					this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
					setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
				}
				if (this.Grid.Rows != null && this.Grid.Rows.Count > 0) {
					// Firing InitializeRow again rebuilds the validation error texts, which come
					// from getText, in the new language.
					this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
				}
				if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null &&
					this.Grid.DisplayLayout.Bands.Count > 0) {
					this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
				}
			}
			if (this.EmissionFactors.DisplayLayout != null && this.EmissionFactors.DisplayLayout.Bands != null &&
				this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
				this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0) {
				setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
			}
		}

		private void setGridHeaderTexts(GroupsCollection gc) {
			gc["col1"].Header.Caption = this.getText(198);
			gc["colA"].Header.Caption = String.Format("{0}\n\r({1})", getText(195), getText(158));
			gc["colB"].Header.Caption = String.Format("{0}\n\r({1}/{2})", getText(196), getText(160), getText(197));
			gc["colC"].Header.Caption = String.Format("{0}\n\r({1})", getText(163), getText(160));
			gc["colD"].Header.Caption = String.Format("{0}\n\r({1})", getText(163), getText(165));
		}

		/// <summary>
		/// Assumes the emission-factor table has these five columns; a missing key makes the
		/// indexer fail.
		/// </summary>
		private void setEFColumnTexts(ColumnsCollection cc) {
			cc["carbonate"].Header.Caption = Carbonate;
			cc["mineral_name"].Header.Caption = MineralName;
			cc["formula_weight"].Header.Caption = FormulaWeight;
			cc["value"].Header.Caption = EmissionFactor;
			cc["remark"].Header.Caption = this.Remark;
		}


		#endregion

		#region IGasControl Members and Data

		public event EventHandler<GasArgs> SelectedGasChanged;

		/// <summary>
		/// Raises the event only when at least one handler is attached.
		/// </summary>
		private void raiseSelectedGasChanged(GasArgs e) {
			if (SelectedGasChanged != null) { SelectedGasChanged(this, e); }
		}

		/// <summary>
		/// Each read asks Data4UC.MngGas for the item with id 1, so Data4UC must be set.
		/// </summary>
		public Gas SelectedGas {
			// CO2
			get { return Data4UC.MngGas.GetItem(1); }
		}
		#endregion

		/// <summary>
		/// Runs the time-series entry dialog modally, then reactivates the control whatever the
		/// dialog result, which rebinds the emission factors and refills the grid.
		/// </summary>
		private void btnTSEntry_Click(object sender, EventArgs e) {
			FormTimeseriesDataEntry frmTSDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
			frmTSDataEntry.ShowDialog(this);
			//pokud dojde ke zmene v datech musi se znovu nahrat data
			this.OnUCActivate();
		}
	}
}
