 /*
  * Shows a worksheet grid where each product row takes a produced amount and an emission factor,
  * and two formula columns derive emissions in kg and then in Gg, with totals in a summary footer.
  * All texts, the factor table, the gas manager and the rows come through _data4UC, so Data4UC
  * must be set before Load fires and before OnUCActivate runs. OnUCActivate announces CO2 as the
  * gas, binds the factor drop-down for the current category, and then has _data4UC fill the grid.
  * grid_InitializeLayout builds the grouped headers, formulas and sums. The notation-key dialogs
  * write a_nk and e_nk, which grid_InitializeRow and grid2B6_BeforeCellUpdate read back to lock
  * cells and flag missing values.
  */
 using System;
using Spirit.TranslationManager;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX {
	public class ucTP2B6 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {
		private ITranslator trans;
		/// <summary>
		/// Built in the constructor rather than by the designer, rebound on every activation, and
		/// used as the ValueList of the ef_value column.
		/// </summary>
		private UltraDropDown _emissionFactors;
		private IData4WorksheetUC _data4UC;
		/// <summary>
		/// True from construction until OnUCActivate has bound the factor table, and set true again
		/// at the start of each activation.
		/// </summary>
		private bool initialization;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox gbxWorksheet;
		private System.Windows.Forms.Label lblLegendSector;
		private System.Windows.Forms.Label lblSector;
		private System.Windows.Forms.Label lblLegendSubcategory;
		private System.Windows.Forms.GroupBox gbxData;
		private Infragistics.Win.UltraWinGrid.UltraGrid grid2B6;
		private System.Windows.Forms.Button btnRowSave;
		private System.Windows.Forms.Label lblSubCategory;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblSheet;
		private System.Windows.Forms.Label lblLegendSheet;
		private System.Windows.Forms.Label lblLegendCategory;
		private System.Windows.Forms.Button btnUncertainties;
		private System.Windows.Forms.Button btnTSEntry;

		private IEventDistributor EventDistributor { get; set; }
		/// <summary>
		/// InitializeComponent runs first so the designer controls exist before anything touches
		/// them; the two distributor subscriptions made here are the ones OnUCDeactivate removes.
		/// </summary>
		public ucTP2B6(IEventDistributor eventDistributor) {
			InitializeComponent();
			Initialization = true;

            EventDistributor = eventDistributor;
			_emissionFactors = new UltraDropDown();
			_emissionFactors.InitializeLayout += new InitializeLayoutEventHandler(_emissionFactors_InitializeLayout);
			EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
		}
		/// <summary>
		/// Runs when the drop-down is bound; the table from GetEFTable must have "product" and
		/// "value" columns.
		/// </summary>
		private void _emissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
			// Both members are "value", so the cell shows the same number it stores.
			_emissionFactors.DisplayMember = "value";
			_emissionFactors.ValueMember = "value";

			e.Layout.Override.RowSizing = RowSizing.AutoFixed;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			e.Layout.AutoFitStyle = AutoFitStyle.None;
			e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
			// Two header lines leave room for the EFValue caption, which puts a line break between
			// the label and the unit.
			e.Layout.Bands[0].ColHeaderLines = 2;
			e.Layout.Bands[0].Columns["product"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["product"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
			e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = HAlign.Right;

			// Captions come from translated texts; changeDynamicTexts repeats this call when the
			// language changes.
			setEFColumnTexts(_emissionFactors.DisplayLayout.Bands[0].Columns);
			UltraUtilities.ApplyStyle2Grid(_emissionFactors, null);
		}

		/// <summary>
		/// Static labels are redone first, then the grid and drop-down captions, which need the
		/// grid to be laid out.
		/// </summary>
		private void OnLanguageChanged(object sender, LanguageArgs e) {
			changeStaticTexts();
			changeDynamicTexts();
		}
		/// <summary>
		/// Each control is restyled only if it exists; the scheme arguments are passed on, while
		/// the layout-time calls pass null.
		/// </summary>
		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
			if (Grid != null) {
				UltraUtilities.ApplyStyle2Grid(Grid, e);
			}
			if (_emissionFactors != null) {
				UltraUtilities.ApplyStyle2Grid(_emissionFactors, e);
			}
		}
		public void OnUCActivate() {
			Initialization = true;
			// Order: the gas is announced, the factor table is loaded for that gas, Initialization
			// is cleared, and only then are rows filled.
			raiseSelectedGasChanged(new GasArgs() { SelectedGas = SelectedGas });

			// Cleared first so the drop-down rebinds to the table fetched for the current category
			// and gas.
			_emissionFactors.DataSource = null;
			// The factor table is keyed by the selected IPCC category and SelectedGas, which is
			// always CO2 here, so SelectedIPCCCategory must be set before activation.
			_emissionFactors.DataSource = (object)_data4UC.GetEFTable(new CrateEFParams() { IpccCode = _data4UC.SelectedIPCCCategory.IpccCode, GasId = SelectedGas.Id });
			Initialization = false;

			// Left last, so rows arrive with Initialization already false and with the ef_value
			// drop-down already bound to the new factor table.
			_data4UC.FillData(this);
		}
		/// <summary>
		/// This only unsubscribes; both subscriptions are made only in the constructor.
		/// </summary>
		public void OnUCDeactivate() {
			// Removal works with new delegate instances because delegates compare equal by target
			// and method.
			EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);		
		}
		#region public members
		/// <summary>
		/// Determines initialization phase
		/// </summary>
		public bool Initialization { get { return initialization; } set { initialization = value; } }
		/// <summary>
		/// Source of every translated text, the factor table, the gas list and the rows.
		/// </summary>
		public IData4WorksheetUC Data4UC { get { return _data4UC; } set { _data4UC = value; } }
		public ITranslator Translator { get { return trans; } set { trans = value; } }
		/// <summary>
		/// A drop-down assigned here does not get the constructor's InitializeLayout handler.
		/// </summary>
		public UltraDropDown EmissionFactors { get { return _emissionFactors; } set { _emissionFactors = value; } }
		/// <summary>
		/// OnColorSchemeChanged and changeDynamicTexts reach grid2B6 through this property.
		/// </summary>
		public UltraGrid Grid { get { return grid2B6; } }
		/// <summary>
		/// This sheet has no fuel types, gas selector or delete button; callers must accept null
		/// from these.
		/// </summary>
		public ComboBox FuelTypes { get { return null; } }
		public ComboBox GasWTS { get { return null; } }
		public Button BtnRowSave { get { return btnRowSave; } }
		public Button BtnDelRows { get { return null; } }
		public Button BtnUncertainties { get { return btnUncertainties; } }
		/// <summary>
		/// Sector name, for the Worksheet box
		/// </summary>
		public string Sector { get { return lblSector.Text; } }
		/// <summary>
		/// Category name, for the Worksheet box
		/// </summary>
		public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
		/// <summary>
		/// Sheet title, for the Worksheet box
		/// </summary>
		public string Sheet { get { return lblSheet.Text; } }
		/// <summary>
		/// Subcategory name, for the Worksheet box
		/// </summary>
		public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }
		/// <summary>
		/// Each caption is rebuilt from text ids on every read, so it follows the current language.
		/// </summary>
		public string Product { get { return string.Format("{0}", getText(251)); } }
		/// <summary>
		/// The "\n\r" pair puts the bracketed unit under the label, giving "label", a break, then
		/// "(unit)".
		/// </summary>
		public string Produced { get { return string.Format("{0}\n\r({1})", getText(252), getText(158)); } }
		public string EmissionFactor { get { return string.Format("{0}\n\r({1}/{2})", getText(220), getText(160), getText(253)); } }
		/// <summary>
		/// Used only as captions for the C and D groups.
		/// </summary>
		string CO2Emissions { get { return string.Format("{0}\n\r({1})", getText(163), getText(160)); } }
		string CO2EmissionsGg { get { return string.Format("{0}\n\r({1})", getText(163), getText(165)); } }
		string Remark { get { return getText(144); } }
		string Chemical { get { return getText(245); } }
		/// <summary>
		/// Placeholders put the factor label first, then a line break, then the unit in brackets.
		/// </summary>
		string EFValue { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(220), getText(528)); } }
		#endregion
		#region private members
		#region grid event handlers
		/// <summary>
		/// Lays out band 0 once its columns exist and adds the two computed columns;
		/// setGridHeaderTexts later looks up groups by the keys created here.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
			// CellsOnly lets the errors that grid_InitializeRow sets on the DataRow show on the
			// matching cells.
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
			// Rows cannot be added or deleted in the grid, so the row set is whatever the data
			// source holds.
			e.Layout.Override.AllowAddNew = AllowAddNew.No;
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;

			e.Layout.Override.RowSizing = RowSizing.AutoFixed;

			e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			// The nested groups take the place of column headers.
			e.Layout.Bands[0].ColHeadersVisible = false;
			// Headers form three levels: a letter group (grpA..grpD), a caption group (colA..colD)
			// and a formula group (fA..fD) that holds the column itself.
			e.Layout.Bands[0].Groups.Add("grp1", "");
			e.Layout.Bands[0].Groups.Add("grpA", "A");
			e.Layout.Bands[0].Groups.Add("grpB", "B");
			e.Layout.Bands[0].Groups.Add("grpC", "C");
			e.Layout.Bands[0].Groups.Add("grpD", "D");
			e.Layout.Bands[0].Groups.Add("grpDoc", "");
			// col1 is not in setGridHeaderTexts, so its Product caption is set only here; colDoc
			// starts empty and gets the Remark text only on a language change.
			e.Layout.Bands[0].Groups.Add("col1", Product);
			e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
			e.Layout.Bands[0].Groups.Add("colA", Produced);
			e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
			e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
			e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("colC", CO2Emissions);
			e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
			e.Layout.Bands[0].Groups.Add("colD", CO2EmissionsGg);
			e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
			e.Layout.Bands[0].Groups.Add("colDoc", "");
			e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

			e.Layout.Bands[0].Groups.Add("f1", "");
			e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
			e.Layout.Bands[0].Groups.Add("fA", "");
			e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
			e.Layout.Bands[0].Groups.Add("fB", "");
			e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
			// This caption must match the em_kg formula set below.
			e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
			e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
			e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
			e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
			e.Layout.Bands[0].Groups.Add("fDoc", "");
			e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
			// record_id and ipcc_code stay hidden, as do a_nk and e_nk, which hold the notation
			// keys read by grid_InitializeRow.
			e.Layout.Bands[0].Columns["record_id"].Hidden = true;
			e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
			e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
			e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

			// The product column sits under f1, the group with no letter, and is shaded grey like
			// the drop-down's product column.
			e.Layout.Bands[0].Columns["product"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
			e.Layout.Bands[0].Columns["product"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["product"].MinWidth = 150;

			e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
			e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Right;
			// The editor adds a notation-key button to the cell; Always shows the button on every
			// row, not only on the active cell.
			EditorWithText val_prod_edit = new EditorWithText();
			EditorButton val_prod_nk = new EditorButton();
			val_prod_nk.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
			val_prod_nk.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
			val_prod_edit.ButtonsRight.Add(val_prod_nk);
			e.Layout.Bands[0].Columns["produced"].Editor = val_prod_edit;
			e.Layout.Bands[0].Columns["produced"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
			// Rejects negative production; ef_value gets the same bound below.
			e.Layout.Bands[0].Columns["produced"].MinValue = 0;

			e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
			e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
			// The drop-down's ValueMember is "value", so picking a factor writes that number into
			// ef_value.
			e.Layout.Bands[0].Columns["ef_value"].ValueList = _emissionFactors;
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

			// em_kg and em_gg are added here at layout time and filled only by their formulas.
			UltraGridColumn _col_em_kg = e.Layout.Bands[0].Columns.Add("em_kg");
			_col_em_kg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
			_col_em_kg.CellAppearance.BackColor = Color.LightGreen;
			_col_em_kg.CellAppearance.TextHAlign = HAlign.Right;
			// Column C = A * B; with produced 2,000 and ef_value 1.5, em_kg is 3,000.
			_col_em_kg.Formula = "[produced] * [ef_value]";

			UltraGridColumn _col_em_gg = e.Layout.Bands[0].Columns.Add("em_gg");
			_col_em_gg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
			_col_em_gg.CellAppearance.BackColor = Color.LightGreen;
			_col_em_gg.CellAppearance.TextHAlign = HAlign.Right;
			// Column D = C / 10^3 and must stay in step with the "fD" caption; an em_kg of 3,000
			// gives em_gg 3.
			_col_em_gg.Formula = "[em_kg] / 1000";
			// Same button pattern as produced, but it opens the emissions key dialog, which only
			// offers NE.
			EditorWithText val_emissions_edit = new EditorWithText();
			EditorButton val_emissions_nk = new EditorButton();
			val_emissions_nk.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
			val_emissions_nk.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
			val_emissions_edit.ButtonsRight.Add(val_emissions_nk);
			e.Layout.Bands[0].Columns["em_gg"].Editor = val_emissions_edit;
			e.Layout.Bands[0].Columns["em_gg"].ButtonDisplayStyle = ButtonDisplayStyle.Always;

			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
			e.Layout.Bands[0].Columns["documentation"].Hidden = true;

			// Totals cover produced, em_kg and em_gg but not ef_value; rows with em_kg of 3,000
			// and 500 give footers of 3,500 kg and 3.5 Gg.
			e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.Right);
			e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";
			e.Layout.Bands[0].Summaries.Add("sum_em_kg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_kg"], SummaryPosition.Right);
			e.Layout.Bands[0].Summaries["sum_em_kg"].DisplayFormat = "{0}";
			e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.Right);
			e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
			// changeDynamicTexts resets this caption when the language changes.
			Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

			UltraUtilities.ApplyStyle2Grid(Grid, null);

			// Fixes the label height of the Produced caption group at 100.
			e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
		}
		/// <summary>
		/// Cancelling does nothing; OK with no key clears e_nk only, and ef_value stays empty until
		/// it is entered again.
		/// </summary>
		private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
			FormNotationKey frm = new FormNotationKey();
			frm.NkList.Add("NE");
			frm.ShowDialog(this);
			if (frm.DialogResult != DialogResult.OK) return;
			if (frm.SelectedNotationKey == null) {
				grid2B6.ActiveRow.Cells["e_nk"].Value = "";
				return;
			}
			// NE drops the factor, so em_kg and em_gg go blank while produced is kept.
			if (frm.SelectedNotationKey.NotationKeyAbbreviation == "NE") {
				// Clearing ef_value empties em_kg through its formula and, in turn, em_gg.
				grid2B6.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
				grid2B6.ActiveRow.Cells["e_nk"].Value = "NE";
			}
		}
		/// <summary>
		/// Offers IE, C and NO for the activity value; all changes go to the active row.
		/// </summary>
		private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
			FormNotationKey frm = new FormNotationKey();
			frm.NkList.Add("IE");
			frm.NkList.Add("C");
			frm.NkList.Add("NO");
			frm.ShowDialog(this);
			if (frm.DialogResult != DialogResult.OK) return;
			// Confirming with no key only clears a_nk; values emptied by an earlier IE or NO stay
			// empty until entered again.
			if (frm.SelectedNotationKey == null) {
				grid2B6.ActiveRow.Cells["a_nk"].Value = "";
				return;
			}
			// produced and ef_value are cleared before a_nk takes IE or NO, because once a_nk
			// holds either key grid2B6_BeforeCellUpdate cancels updates to produced.
			if (frm.SelectedNotationKey.NotationKeyAbbreviation == "IE" || frm.SelectedNotationKey.NotationKeyAbbreviation == "NO") {
				// Discards the value still pending in the active cell's editor first, so it
				// cannot replace the values cleared below.
				grid2B6.ActiveCell.CancelUpdate();
				grid2B6.ActiveRow.Cells["produced"].Value = System.DBNull.Value;
				grid2B6.ActiveRow.Cells["ef_value"].Value = System.DBNull.Value;
				grid2B6.ActiveRow.Cells["a_nk"].Value = frm.SelectedNotationKey.NotationKeyAbbreviation;
				grid2B6.ActiveRow.Cells["e_nk"].Value = "";
			} else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "C") {
				// C keeps produced and ef_value, which grid_InitializeRow still requires.
				grid2B6.ActiveRow.Cells["a_nk"].Value = "C";
			}
		}
		/// <summary>
		/// Every flag, image, tooltip and column error is reset before being set again, because
		/// this handler reruns on every refresh and would otherwise keep a state left by an earlier
		/// notation key.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
			e.Row.Cells["produced"].Activation = Activation.AllowEdit;
			e.Row.Cells["produced"].Appearance.Image = null;
			e.Row.Cells["produced"].ToolTipText = "";
			e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;
			e.Row.Cells["em_gg"].Activation = Activation.AllowEdit;
			e.Row.Cells["em_gg"].Appearance.Image = null;
			e.Row.Cells["em_gg"].ToolTipText = "";

			// Assumes the grid is bound to a DataView, since each row's list object is cast to
			// DataRowView; errors are written to the underlying DataRow.
			System.Data.DataRowView dataRowView = (System.Data.DataRowView)e.Row.ListObject;
			dataRowView.Row.SetColumnError("produced", "");
			dataRowView.Row.SetColumnError("ef_value", "");

			// a_nk and e_nk hold strings, with "" meaning no key.
			string a_nk = e.Row.Cells["a_nk"].Value as string;
			// A DBNull key gives null here, which matches neither "" nor "C", so such a row takes
			// the else branch and has its factor and emission cells locked.
			string e_nk = e.Row.Cells["e_nk"].Value as string;
			// With no activity key or with C (confidential), both values still count, so an empty
			// produced is flagged, and an empty ef_value is flagged only when no NE key explains
			// it.
			if (a_nk == "" || a_nk == "C") {
				// For example, with a_nk "" and an empty produced, produced is flagged; with e_nk
				// "NE" an empty ef_value is not flagged.
				if (e.Row.Cells["produced"].Value == System.DBNull.Value) dataRowView.Row.SetColumnError("produced", getText(166));
				if (e.Row.Cells["ef_value"].Value == System.DBNull.Value && e_nk == "") dataRowView.Row.SetColumnError("ef_value", getText(166));
				if (a_nk == "C") {
					e.Row.Cells["produced"].Appearance.Image = PRILANIX.Properties.Resources.c;
					e.Row.Cells["produced"].ToolTipText = "Confidential";
				}
			} else {
				// Only IE and NO get an image here; any other key just locks the cells below.
				if (a_nk == "IE") {
					e.Row.Cells["produced"].Appearance.Image = PRILANIX.Properties.Resources.ie;
					e.Row.Cells["produced"].ToolTipText = "Included Elsewhere";
				} else if (a_nk == "NO") {
					e.Row.Cells["produced"].Appearance.Image = PRILANIX.Properties.Resources.no;
					e.Row.Cells["produced"].ToolTipText = "Not Occuring";
				}

				// IE and NO leave nothing to compute, so the factor and emission cells are locked;
				// produced stays editable here but grid2B6_BeforeCellUpdate rejects changes to it.
				e.Row.Cells["ef_value"].Activation = Activation.Disabled;
				e.Row.Cells["em_gg"].Activation = Activation.Disabled;
			}
			// NE is checked apart from the activity key, so it applies in both branches above and
			// leaves produced editable.
			if (e_nk == "NE") {
				// Only ef_value is locked, so with NE the produced amount can still be entered.
				e.Row.Cells["ef_value"].Activation = Activation.Disabled;
				e.Row.Cells["em_gg"].Appearance.Image = PRILANIX.Properties.Resources.ne;
				e.Row.Cells["em_gg"].ToolTipText = "Not Estimated";
			}
		}
		#endregion
		private void grid2B6_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e) {
			// Any activity key other than blank or C blocks edits to produced.
			if (e.Cell.Column.Key == "produced" && Convert.ToString(e.Cell.Row.Cells["a_nk"].Value) != "" && Convert.ToString(e.Cell.Row.Cells["a_nk"].Value) != "C") {
				e.Cancel = true;
			}
		}
		#region public methods
		/// <summary>
		/// Only the row-save button follows this flag.
		/// </summary>
		public void SetControls(bool enabled) {
			// The button starts hidden in the designer, and this changes only Enabled.
			btnRowSave.Enabled = enabled;
		}
		#endregion
		#region private methods
		/// <summary>
		/// Both overloads pass through to _data4UC, one by text id and one by control.
		/// </summary>
		private string getText(int id) { return _data4UC.getText(id); }
		private string getText(Control ctrl) { return _data4UC.getText(ctrl); }
		/// <summary>
		/// Legend labels get ": " appended to the translated text; btnTSEntry is looked up by id,
		/// not by control.
		/// </summary>
		private void changeStaticTexts() {
			gbxWorksheet.Text = getText(gbxWorksheet);
			lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
			lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
			lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
			lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
			btnRowSave.Text = getText(btnRowSave);
			btnUncertainties.Text = getText(btnUncertainties);
			btnTSEntry.Text = getText(1242);
		}
		private void changeDynamicTexts() {
			// The guards let this run before the grid or drop-down has been bound and laid out.
			if (Grid != null) {
				if (Grid.DisplayLayout != null &&
					Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
					Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
					setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
				}
				if (Grid.Rows != null && Grid.Rows.Count > 0) {
					// Reruns grid_InitializeRow so the required-value error text from getText(166)
					// follows the new language.
					Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
				}
				if (Grid.DisplayLayout != null &&
					Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0) {
					Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
				}
			}
			if (_emissionFactors.DisplayLayout != null &&
				_emissionFactors.DisplayLayout.Bands != null && _emissionFactors.DisplayLayout.Bands.Count > 0
				&& _emissionFactors.DisplayLayout.Bands[0].Columns != null && _emissionFactors.DisplayLayout.Bands[0].Columns.Count > 0) {
				setEFColumnTexts(_emissionFactors.DisplayLayout.Bands[0].Columns);
			}
		}
		/// <summary>
		/// Needs the groups created in grid_InitializeLayout, which is why changeDynamicTexts
		/// checks for them first.
		/// </summary>
		private void setGridHeaderTexts(GroupsCollection gc) {
			gc["colA"].Header.Caption = Produced;
			gc["colB"].Header.Caption = EmissionFactor;
			gc["colC"].Header.Caption = CO2Emissions;
			gc["colD"].Header.Caption = CO2EmissionsGg;
			gc["colDoc"].Header.Caption = Remark;
		}
		/// <summary>
		/// Within the drop-down, the product column takes the Chemical caption, not the grid's
		/// Product text.
		/// </summary>
		private void setEFColumnTexts(ColumnsCollection cc) {
			cc["product"].Header.Caption = Chemical;
			cc["value"].Header.Caption = EFValue;
		}
		public void BeforeFillData() {
		}
		#endregion
		#endregion
		#region IGasControl members
		/// <summary>
		/// Raised from OnUCActivate, before the factor table is fetched.
		/// </summary>
		public event EventHandler<GasArgs> SelectedGasChanged;
		private void raiseSelectedGasChanged(GasArgs e) {
			if (SelectedGasChanged != null) SelectedGasChanged(this, e);
		}
		/// <summary>
		/// This sheet always works in CO2, whatever gas is chosen elsewhere.
		/// </summary>
		public Gas SelectedGas { get { return Data4UC.MngGas.GetItem((short)GasId.CO2); } }
		#endregion

		/// <summary>
		/// Only the static labels are set on load; grid captions are set by the layout handlers and
		/// on a language change.
		/// </summary>
		private void ucTP2B6_Load(object sender, EventArgs e) {
			changeStaticTexts();
		}

		/// <summary>
		/// The dialog gets this control and the shared worksheet, and it runs modally before the
		/// reload that follows.
		/// </summary>
		private void btnTSEntry_Click(object sender, EventArgs e) {
			FormTimeseriesDataEntry formTimeseriesDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
			formTimeseriesDataEntry.ShowDialog(this);
			// Reloads the factor table and rows so values entered as a time series show up.
			OnUCActivate();
		}

		/// <summary>
		/// Frees the designer components container.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: btnRowSave starts disabled and hidden, and the grid's layout, row and
		/// before-update events are wired here to the handlers above.
		/// </summary>
		private void InitializeComponent() {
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
			this.btnUncertainties = new System.Windows.Forms.Button();
			this.grid2B6 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.btnRowSave = new System.Windows.Forms.Button();
			this.lblSubCategory = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblSheet = new System.Windows.Forms.Label();
			this.lblLegendSheet = new System.Windows.Forms.Label();
			this.lblLegendCategory = new System.Windows.Forms.Label();
			this.gbxWorksheet.SuspendLayout();
			this.gbxData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid2B6)).BeginInit();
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
			this.lblSector.Size = new System.Drawing.Size(184, 13);
			this.lblSector.TabIndex = 1;
			this.lblSector.Text = "Industrial Processes and Product Use";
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
			this.gbxData.Controls.Add(this.btnUncertainties);
			this.gbxData.Controls.Add(this.grid2B6);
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
			this.btnTSEntry.TabIndex = 41;
			this.btnTSEntry.Text = "Time Series data entry...";
			this.btnTSEntry.UseVisualStyleBackColor = true;
			this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
			// 
			// btnUncertainties
			// 
			this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUncertainties.Location = new System.Drawing.Point(470, 276);
			this.btnUncertainties.Name = "btnUncertainties";
			this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
			this.btnUncertainties.TabIndex = 21;
			this.btnUncertainties.Text = "Uncertainties";
			this.btnUncertainties.UseVisualStyleBackColor = true;
			// 
			// grid2B6
			// 
			this.grid2B6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.Color.White;
			this.grid2B6.DisplayLayout.Appearance = appearance1;
			this.grid2B6.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid2B6.DisplayLayout.CaptionAppearance = appearance2;
			appearance3.BackColor = System.Drawing.Color.Transparent;
			this.grid2B6.DisplayLayout.Override.CardAreaAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.FontData.SizeInPoints = 10F;
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid2B6.DisplayLayout.Override.HeaderAppearance = appearance4;
			appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grid2B6.DisplayLayout.Override.RowSelectorAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance6.ForeColor = System.Drawing.Color.Black;
			this.grid2B6.DisplayLayout.Override.SelectedRowAppearance = appearance6;
			this.grid2B6.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid2B6.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grid2B6.Location = new System.Drawing.Point(6, 19);
			this.grid2B6.Name = "grid2B6";
			this.grid2B6.Size = new System.Drawing.Size(743, 254);
			this.grid2B6.TabIndex = 9;
			this.grid2B6.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
			this.grid2B6.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			this.grid2B6.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid2B6_BeforeCellUpdate);
			// 
			// btnRowSave
			// 
			this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRowSave.Enabled = false;
			this.btnRowSave.Location = new System.Drawing.Point(253, 275);
			this.btnRowSave.Name = "btnRowSave";
			this.btnRowSave.Size = new System.Drawing.Size(28, 23);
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
			this.lblSubCategory.Size = new System.Drawing.Size(138, 13);
			this.lblSubCategory.TabIndex = 5;
			this.lblSubCategory.Text = "2.B.1 - Ammonia Production";
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblCategory.Location = new System.Drawing.Point(103, 32);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(90, 13);
			this.lblCategory.TabIndex = 3;
			this.lblCategory.Text = "Chemical Industry";
			// 
			// lblSheet
			// 
			this.lblSheet.AutoSize = true;
			this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSheet.Location = new System.Drawing.Point(103, 64);
			this.lblSheet.Name = "lblSheet";
			this.lblSheet.Size = new System.Drawing.Size(34, 13);
			this.lblSheet.TabIndex = 7;
			this.lblSheet.Text = "1 of 1";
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
			// ucTP2B6
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbxWorksheet);
			this.Name = "ucTP2B6";
			this.Size = new System.Drawing.Size(767, 392);
			this.Load += new System.EventHandler(this.ucTP2B6_Load);
			this.gbxWorksheet.ResumeLayout(false);
			this.gbxWorksheet.PerformLayout();
			this.gbxData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid2B6)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
