/*
 * Shows an editable worksheet grid that computes nitrous oxide from fertilizer amounts.
 * Data4UC.FillData supplies the rows, and the user picks each row's emission factor from a
 * drop-down. Each row's N2O-N is its amount times its factor, which is then converted to N2O, and
 * the grid footer shows column sums. Every caption comes from Data4UC, by text id or by control,
 * and is refreshed when the event distributor reports a language change. The Initialization flag
 * is shared state: while it is true, per-row setup is skipped and the gas is re-announced. The
 * calls run in this order: constructor, Load (fills the gas list), then OnUCActivate (binds the
 * factors, announces the gas, loads the rows).
 */
namespace PRILANIX{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinEditors;
	using Infragistics.Win.UltraWinGrid;
	using MimeVex.Common.Events;
	using MimeVex.Common.Events.Args;
	using Spirit.TranslationManager;
	
	/// <summary>
	/// Data4UC must be assigned before Load runs, because Load, OnUCActivate and every text lookup
	/// call into it.
	/// </summary>
	public class ucTP3C4_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl{ 

		ITranslator trans;
		/// <summary>
		/// Value list for the ef_value column; OnUCActivate binds it to a new factor table each
		/// time.
		/// </summary>
		UltraDropDown emissionFactors;
		/// <summary>
		/// Source of texts, gases, the factor table and row data; it stays null until a caller
		/// assigns it.
		/// </summary>
		IData4WorksheetUC data4UC;
		/// <summary>
		/// True during the constructor and the first half of OnUCActivate; grid_InitializeRow and
		/// the SelectedGas setter read it.
		/// </summary>
		bool initialization;
		Utilities util;
		/// <summary>
		/// Last gas taken from cbxGas; the SelectedGas setter compares new values against it.
		/// </summary>
		Gas selectedGas;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox gbxWorksheet;
		private System.Windows.Forms.Label lblLegendSector;
		private System.Windows.Forms.Label lblSector;
		private System.Windows.Forms.Label lblLegendSubcategory;
		private System.Windows.Forms.GroupBox gbxData;
		private System.Windows.Forms.Button btnUncertainties;
		private Infragistics.Win.UltraWinGrid.UltraGrid grid3C4_1;
		private System.Windows.Forms.Button btnRowSave;
		private System.Windows.Forms.Label lblSubCategory;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblSheet;
		private System.Windows.Forms.Label lblLegendSheet;
		private System.Windows.Forms.Label lblLegendCategory;
		private System.Windows.Forms.ComboBox cbxGas;
		private System.Windows.Forms.Label lblGas;
		private System.Windows.Forms.Button btnTSEntry;

		/// <summary>
		/// Color-scheme and language events come from here; the constructor subscribes and
		/// OnUCDeactivate unsubscribes.
		/// </summary>
		private MimeVex.Common.Events.IEventDistributor EventDistributor {get; set;}
	
		public ucTP3C4_1(MimeVex.Common.Events.IEventDistributor eventDistributor) {
			// The flag is raised for the whole constructor and cleared at its end, using the field
			// directly.
			Initialization = true;
	    	this.InitializeComponent();
			this.util = Utilities.Instance;

			// The distributor must be non-null, since the next lines subscribe to its events.
			this.EventDistributor = eventDistributor;

			EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
			EventDistributor.LanguageChanged += OnLanguageChanged;

			// The drop-down is created in code; its layout handler runs when OnUCActivate first
			// assigns a DataSource.
			this.EmissionFactors = new UltraDropDown();
			this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmissionFactors_InitializeLayout);

			// Wired here rather than in the designer code; Load fires it by setting SelectedIndex.
			this.cbxGas.SelectedIndexChanged += new EventHandler(cbxGas_SelectedIndexChanged);
			// Each Gas item is shown by its FullName property.
			this.cbxGas.DisplayMember = "FullName";
	
			initialization=false;
		}

		// event handler for languageChanged events from IEventDistributor-interface
		private void OnLanguageChanged(object sender, LanguageArgs e) {
		    // Static control texts come first, then the captions stored in grid layouts, which may
		    // not exist yet.
		    this.changeStaticTexts();
			this.changeDynamicTexts();
		}
		
		// event handler for colorSchemeChanged events from IEventDistributor-interface
		private void OnColorSchemeChanged(Object sender, AppPreferencesChangedEventArgs e) {
			// Each grid is restyled only if it exists; e carries the new preferences to the style
			// helper, while layout setup passes null.
			if (this.Grid != null) {
				UltraUtilities.ApplyStyle2Grid(Grid, e);
			}
			if (this.EmissionFactors != null) {
				UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
			}
		}

		#region Grid 

		/// <summary>
		/// Runs when the drop-down first builds its layout from the factor table; that table must
		/// have gas_id, emission_factor_abbr and value columns, which are used by key here.
		/// </summary>
		private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e){
			// Display and value member are the same column, so the number shown in the drop-down
			// is the number stored in ef_value.
			EmissionFactors.DisplayMember = "value";
 			EmissionFactors.ValueMember = "value";
		    
			// Rows grow to fit their content, and each column is as wide as its widest cell across
			// all rows, without fitting to the control width.
			e.Layout.Override.RowSizing = RowSizing.AutoFree;
	        e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
	        e.Layout.AutoFitStyle = AutoFitStyle.None;
	        
	        e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
	        e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

	        // emission_factor_abbr is only hidden, not removed, because grid_BeforeCellActivate
	        // filters on it.
	        e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
	        e.Layout.Bands[0].Columns["emission_factor_abbr"].Hidden = true;
	        
			// Headers come from the same helper that changeDynamicTexts calls later, so the
			// initial and the re-translated captions match.
			setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
	        UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
		}

		/// <summary>
		/// Public, so code outside this control can read or set the flag that suppresses per-row
		/// setup and forces the gas event.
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
		public UltraDropDown EmissionFactors{
			get { return this.emissionFactors; }
			set { this.emissionFactors = value; }
		}

		/// <summary>
		/// The worksheet interfaces reach the grid and the buttons through these read-only
		/// properties.
		/// </summary>
		public UltraGrid Grid {
			get { return this.grid3C4_1; }
		}
		/// <summary>
		/// Members this sheet does not offer return null; callers must allow for it.
		/// </summary>
		public ComboBox FuelTypes {
			get { return null; }
		}
		public ComboBox GasWTS {
			get { return null; }
		}
		public Button BtnRowSave {
			get { return this.btnRowSave; }
		}
		public Button BtnDelRows {
			get { return null;}
		}
		public Button BtnUncertainties {
			get { return this.btnUncertainties; }
		}
		/// <summary>
		/// Sector and Sheet keep whatever the labels hold, while Category and SubCategory can be
		/// set from outside.
		/// </summary>
		public string Sector {
			get { return lblSector.Text; }
		}
		public string Category {
			get { return lblCategory.Text; }
			// The value must not be null, as Trim is called on it.
			set { lblCategory.Text = value.Trim(); }
		}
		public string Sheet {
			get { return lblSheet.Text; }
		}
		public string SubCategory {
			get { return lblSubCategory.Text; }
			// Same rule as Category: a null value throws on Trim.
			set { lblSubCategory.Text = value.Trim(); }
		}

		/// <summary>
		/// Every caption is fetched through Data4UC on each read and never cached, so it always
		/// follows the current language.
		/// </summary>
		private string LegendInputType {
			get{ return getText(842);}
		}
		private string LegendSubcategories {
			get{ return getText(666);}
		}
		private string LegendN2ONEmmision {
			get{ return getText(841);}
		}
		private string LegendAmount {
			// Two-line caption: text 843 on the first line, text 844 in parentheses on the second.
			get{ return string.Format("{1}{0}({2})", Environment.NewLine, getText(843), getText(844));}
		}
		/// <summary>
		/// The factor, emissions and N2O captions use the same two-line pattern, each with a text
		/// id pair.
		/// </summary>
		private string LegendEmissionFactor {
			get{ return string.Format("{1}{0}({2})", Environment.NewLine, getText(845), getText(846));}
		}
		private string LegendEmissions {
			get{ return string.Format("{1}{0}({2})", Environment.NewLine, getText(847), getText(848));}
		}
		private string LegendEmissionsN2O {
			get{ return string.Format("{1}{0}({2})", Environment.NewLine, getText(205), getText(853));}
		}
		private string LegendEmissionsCO2 {
			get{ return string.Format("{1}{0}({2})", Environment.NewLine, getText(827), getText(828));}
		}
		private string LegendRemark {
			get{ return getText(144);}
		}
		private string LegendDefaultValue {
			get{ return getText(452);}
		}
		private string LegendUncertainty {
			get{ return getText(485);}
		}
		private string NK {
			get{ return getText(202);}
		}
		private string MissingValue {
			get{ return getText(166);}
		}
		private string Confidential {
			get{ return getText(238);}
		}
		private string NotOccuring {
			get{ return getText(239);}
		}
		private string IncludedElsewhere {
			get{ return getText(237);}
		}
		private string NotEstimated {
			get{ return getText(214);}
		}
		private string LegendLimestone {
			get{ return getText(829);}
		}
		private string LegendDolomite {
			get{ return getText(830);}
		}

	    /// <summary>
	    /// Builds the grid's whole layout the first time it is bound; the bound table must already
	    /// hold every column named here, while emissions and emissionsN2O are added as unbound
	    /// formula columns.
	    /// </summary>
	    private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
	        // Errors set on the DataRow by SetNKAndErrorToRow appear on the cells rather than the
	        // row selector.
	        e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
	        e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
	        // Rows cannot be deleted from the grid, matching BtnDelRows returning null.
	        e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			e.Layout.Override.RowSizing = RowSizing.AutoFree;

			// Sums are right-aligned on the same light green that marks the computed cells.
			e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
			
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Group layout with no column headers: each column sits under a formula group (f*),
            // under a caption group (grpCol*), under a top group, giving three header rows.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top groups, one per column block: input type, F, EF, N2O-N, N2O and the
            // documentation buttons.
            e.Layout.Bands[0].Groups.Add("grpInputType", "");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpEF", "EF");
            e.Layout.Bands[0].Groups.Add("grpE", LegendN2ONEmmision);
            e.Layout.Bands[0].Groups.Add("grpEN2O", "N2O");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Middle groups carry the translated captions and hang under their matching top group.
            e.Layout.Bands[0].Groups.Add("grpColInputType", LegendInputType);
            e.Layout.Bands[0].Groups["grpColInputType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInputType"];
            
            e.Layout.Bands[0].Groups.Add("grpColF", LegendAmount);
            e.Layout.Bands[0].Groups["grpColF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            
            e.Layout.Bands[0].Groups.Add("grpColEF", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["grpColEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEF"];
            
            e.Layout.Bands[0].Groups.Add("grpColE", LegendEmissions);
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            
            e.Layout.Bands[0].Groups.Add("grpColEN2O", LegendEmissionsN2O);
            e.Layout.Bands[0].Groups["grpColEN2O"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEN2O"];
            
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Bottom groups hold the formula text; only fE and fEN2O have a caption.
            e.Layout.Bands[0].Groups.Add("fInputType", "");
            e.Layout.Bands[0].Groups["fInputType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColInputType"];
            
            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColF"];
            
            e.Layout.Bands[0].Groups.Add("fEF", "");
            e.Layout.Bands[0].Groups["fEF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColEF"];
            
			// The N2O-N caption is reused in the formula captions, so setGridHeaderTexts rebuilds
			// this one on a language change.
			e.Layout.Bands[0].Groups.Add("fE", string.Format("{0} = F * EF", LegendN2ONEmmision));
			e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];
            
			e.Layout.Bands[0].Groups.Add("fEN2O", string.Format("N2O = {0} * 44 / 28", LegendN2ONEmmision));
			e.Layout.Bands[0].Groups["fEN2O"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColEN2O"];
			
			e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Key and id columns stay bound but hidden; grid_InitializeRow still reads
            // fertilizer_id.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["country_code"].Hidden = true;
            e.Layout.Bands[0].Columns["emission_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["fertilizer_id"].Hidden = true;
            e.Layout.Bands[0].Columns["emission_factor_abbr"].Hidden = true;
            
			// These two variables are reused for each column that needs an editor with a
			// notation-key button.
			EditorWithText etmp = null;
			EditorButton b = null;

            // Input type and fertilizer name share the first block; both are grey and disabled, so
            // the user cannot edit them.
            e.Layout.Bands[0].Columns["emission_type_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fInputType"];
			e.Layout.Bands[0].Columns["emission_type_name"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["emission_type_name"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["emission_type_name"].CellActivation = Activation.Disabled;
			// Consecutive rows with the same input type show as one merged cell.
			e.Layout.Bands[0].Columns["emission_type_name"].MergedCellStyle = MergedCellStyle.Always;
			e.Layout.Bands[0].Columns["emission_type_name"].MergedCellAppearance.TextVAlign = VAlign.Middle;
			e.Layout.Bands[0].Columns["emission_type_name"].CellMultiLine = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["fertilizer_name"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fInputType"];
			e.Layout.Bands[0].Columns["fertilizer_name"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["fertilizer_name"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["fertilizer_name"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["fertilizer_name"].CellMultiLine = DefaultableBoolean.True;
			e.Layout.Bands[0].Columns["fertilizer_name"].CellAppearance.TextVAlign = VAlign.Middle;

            // The amount description sits in the F block beside the amount it describes, also
            // read-only.
            e.Layout.Bands[0].Columns["fertilizer_amount_description"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
			e.Layout.Bands[0].Columns["fertilizer_amount_description"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["fertilizer_amount_description"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["fertilizer_amount_description"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["fertilizer_amount_description"].CellMultiLine = DefaultableBoolean.True;
			e.Layout.Bands[0].Columns["fertilizer_amount_description"].CellAppearance.TextVAlign = VAlign.Middle;

			//Mineral Fertilizer Amount
            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			
			// Each column gets its own editor and button, so each Click reaches its own handler.
			etmp = new EditorWithText();
			b = new EditorButton();
            b.Appearance.Image = Properties.Resources.NotationKey;
            b.Click += new EditorButtonEventHandler(this.grid_Activity_NK_Click);
			etmp.ButtonsRight.Add(b);
			e.Layout.Bands[0].Columns["amount"].Editor = etmp;
            // The button appears only when the cell is active.
            e.Layout.Bands[0].Columns["amount"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnCellActivate;
			// The tag tells the shared UltraUtilities helpers that this is activity data.
			e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data;
			// Negative amounts are rejected by the grid.
			e.Layout.Bands[0].Columns["amount"].MinValue = 0;
              
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fEF"];
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			// Values are picked from the drop-down, which grid_BeforeCellActivate narrows for each
			// row.
			e.Layout.Bands[0].Columns["ef_value"].ValueList = this.EmissionFactors;
			e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
			// Negative emission factors are rejected by the grid.
			e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // N2O-N emissions
            UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("emissions");
            // Computed column placed under the fE formula caption, shaded green like other
            // results.
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
			// N2O-N emissions are amount times factor, e.g. 1000 * 0.01 = 10, which the next
			// column turns into 10 * 44 / 28 ≈ 15.71 of N2O.
			ugc.Formula = "[amount] * [ef_value]";
			// Tagged as a total for the shared helpers.
			ugc.Tag = UltraUtilities.ColumnTag.total;
			// insert edit button
			etmp = new EditorWithText();
			b = new EditorButton();
            b.Appearance.Image = Properties.Resources.NotationKey;
            // The emissions button goes to the handler that changes only e_nk.
            b.Click += new EditorButtonEventHandler(this.grid_Emissions_NK_Click);
			etmp.ButtonsRight.Add(b);
			ugc.Editor = etmp;
            ugc.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.OnCellActivate;

            // N2O emissions
            UltraGridColumn ugcN2O = e.Layout.Bands[0].Columns.Add("emissionsN2O");
            ugcN2O.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fEN2O"];
            ugcN2O.CellAppearance.BackColor = Color.LightGreen;
            ugcN2O.CellAppearance.TextHAlign = HAlign.Right;
            // N2O mass from N2O-N mass: 44 is the molar mass of N2O and 28 that of its two
            // nitrogen atoms, so 14 of N2O-N gives 14 * 44 / 28 = 22 of N2O.
            ugcN2O.Formula = "[emissions] * 44 / 28";
            ugcN2O.Tag = UltraUtilities.ColumnTag.total;

            // The documentation action buttons are placed under the fDoc group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // Footer sums for N2O, amount and N2O-N are each shown under their own column with
            // plain {0} formatting.
            e.Layout.Bands[0].Summaries.Add("sum_emissionsN2O", SummaryType.Sum, e.Layout.Bands[0].Columns["emissionsN2O"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_emissionsN2O"].DisplayFormat = "{0}";
            
            // q_nk, e_nk and documentation stay in the band but hidden, because row setup and the
            // notation-key handlers read them.
            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            
            e.Layout.Bands[0].Summaries.Add("sum_amount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_amount"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            
			// The footer caption is re-read in changeDynamicTexts so it follows language changes.
			Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

			// Styling runs once every column, group and summary exists.
			UltraUtilities.ApplyStyle2Grid(Grid, null);
            // Fixed caption heights are set last, after the style has been applied.
            e.Layout.Bands[0].Groups["grpColF"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
			e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
		}
		
		/// <summary>
		/// Runs for each row as it is bound, and again for every row when changeDynamicTexts
		/// refreshes; ListObject must be a DataRowView, so the grid must be bound to a DataTable or
		/// DataView.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
		    // Rows created while Initialization is true get no notation-key, error or lock setup;
		    // changeDynamicTexts later refreshes rows with FireInitializeRow to apply it.
		    if(Initialization){
		        return;
		    }

		    DataRowView drv = (DataRowView)e.Row.ListObject;

		    // "as string" turns DBNull notation keys into null.
		    UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["q_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);

			// Rows with fertilizer_id 2 get a read-only, greyed amount cell; the cast needs the
			// cell to hold a non-null int.
			if ((int)e.Row.Cells["fertilizer_id"].Value == 2) {
				// The locked amount still feeds the emissions formula, which reads the stored
				// value.
				e.Row.Cells["amount"].Activation = Activation.Disabled;
				e.Row.Cells["amount"].Appearance.BackColor = Color.LightGray;
			}
		}

		/// <summary>
		/// Runs before any cell leaves edit, including when the notation-key handlers deactivate
		/// it, and passes the cell with the row's current keys to OnChangeCell.
		/// </summary>
		private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e) {
		    // "as string" turns DBNull notation keys into null; Grid.ActiveRow must be set
		    // whenever a cell deactivates.
		    UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["q_nk"].Value as string, Grid.ActiveRow.Cells["e_nk"].Value as string);
		}
		    
		/// <summary>
		/// Handles the button in the amount cell; the helper receives the column names of both
		/// keys.
		/// </summary>
		private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
			UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "q_nk", "e_nk");

			// Deactivating the cell fires grid_BeforeCellDeactivate, which hands the notation keys
			// just set to OnChangeCell; the check skips this when no cell is in edit.
			if (Grid.ActiveCell != null && Grid.ActiveCell.Activated) {
				Grid.ActiveCell.Activated = false;
			}
		}
		
		/// <summary>
		/// Only the emissions notation key e_nk is changed here, unlike the amount button, which
		/// also passes q_nk.
		/// </summary>
		private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
			UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

			// Same deactivation step as the amount handler, so OnChangeCell sees the new e_nk.
			if (Grid.ActiveCell != null && Grid.ActiveCell.Activated) {
				Grid.ActiveCell.Activated = false;
			}
		}
		#endregion Grid

	    /// <summary>
	    /// Selecting the only gas fires cbxGas_SelectedIndexChanged, which refreshes the dynamic
	    /// texts and announces the gas.
	    /// </summary>
	    private void ucTP3C4_1_Load(object sender, EventArgs e) {
	        changeStaticTexts();

	        // Clearing first keeps repeated loads from stacking duplicate entries.
	        cbxGas.Items.Clear();
	        // The list holds only N2O, looked up by its formula.
	        cbxGas.Items.Add(this.Data4UC.MngGas.GetItem("Formulae", "N2O")); 

	        // Initialization is already false here, so SelectedGasChanged fires only if the gas
	        // differs from the stored one.
	        if (cbxGas.Items.Count > 0) {
	            cbxGas.SelectedIndex = 0;
	        }

	        changeStaticTexts();
	    }
	    
		/// <summary>
		/// Order matters: Initialization stays true while the factor list is rebound and the gas
		/// re-announced, and is cleared before FillData so that grid_InitializeRow does its per-row
		/// work for the loaded rows.
		/// </summary>
		public void OnUCActivate() {
			this.Initialization = true;
			
			// The drop-down is reloaded on every activation, so factor changes made elsewhere show
			// up.
			EmissionFactors.DataSource = null;
			// Assigning the new table rebuilds the drop-down rows;
			// EmissionFactors_InitializeLayout runs when the layout is first built.
			this.EmissionFactors.DataSource = Data4UC.GetEFTable(null);

			// The handler ignores sender and e, so passing nulls is allowed; it reads cbxGas
			// directly.
			cbxGas_SelectedIndexChanged(null, null);

			
			this.Initialization = false;
		    // Rows created by this call get full per-row setup, since the flag is now false.
		    this.Data4UC.FillData(this);

		}	

		/// <summary>
		/// Subscriptions are made only in the constructor; OnUCActivate does not renew them.
		/// </summary>
		public void OnUCDeactivate() {
			// Unsubscribe from events
			EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
			EventDistributor.LanguageChanged -= OnLanguageChanged;
		}
		
		#region gas

		/// <summary>
		/// An item that is not a Gas gives null; the captions are then refreshed.
		/// </summary>
		private void cbxGas_SelectedIndexChanged(object sender, EventArgs e) {
			this.SelectedGas = this.cbxGas.SelectedItem as Gas;
			changeDynamicTexts();
		}
		
		/// <summary>
		/// Only the row-save button follows the flag; the designer code starts it disabled and
		/// hidden.
		/// </summary>
		public void SetControls(bool enabled) {
			this.btnRowSave.Enabled = enabled;
		}

		#endregion gas
		
		#region texts
		/// <summary>
		/// Both overloads forward to Data4UC, so any text lookup before it is assigned throws.
		/// </summary>
		private string getText(int id) {
			return Data4UC.getText(id);
		}
		private string getText(Control ctrl) {
			return Data4UC.getText(ctrl);
		}
		/// <summary>
		/// Sets texts on labels, group boxes and buttons; legend labels get a colon and a space
		/// appended, so a text "Sector" becomes "Sector: ".
		/// </summary>
		private void changeStaticTexts() {
			
			this.gbxWorksheet.Text = getText(this.gbxWorksheet);
			
			lblLegendSector.Text=string.Format("{0}: ", getText(this.lblLegendSector));
			lblLegendCategory.Text=string.Format("{0}: ", getText(this.lblLegendCategory));
			
			lblLegendSubcategory.Text=string.Format("{0}: ", getText(this.lblLegendSubcategory));
			lblLegendSheet.Text=string.Format("{0}: ", getText(this.lblLegendSheet));
			
			gbxData.Text = getText(this.gbxData);
			this.btnUncertainties.Text = getText(this.btnUncertainties);
			this.btnRowSave.Text = getText(this.btnRowSave);

			lblGas.Text = getText(lblGas);

			// This button's text is looked up by id rather than by control.
			btnTSEntry.Text = getText(1242);
			
		}
		
		/// <summary>
		/// Called by the gas combo handler and the language handler; updates the texts that live in
		/// grid layouts and rows.
		/// </summary>
		private void changeDynamicTexts() {

			// A language change can arrive before the grid is bound, so each part checks that the
			// layout it touches exists.
			if (Grid != null) {
				if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null &&  Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
					setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
				}
				
				if (Grid.Rows != null && Grid.Rows.Count > 0) {
					// Re-runs grid_InitializeRow for every row so notation-key texts and locks are
					// reapplied in the new language.
					Grid.Rows.Refresh (RefreshRow.FireInitializeRow);
				}
				
				if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0) {
					// Same footer lookup as in grid_InitializeLayout, repeated so the caption
					// follows the language.
					Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
				}
			}

			// reset emission factor grid texts
			if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null) {
				// EmissionFactors is created in the constructor, so only its layout is checked.
				setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
			}
		}

		/// <summary>
		/// Each caption is set only if its group exists, so keys missing from this band are skipped
		/// without error.
		/// </summary>
		private void setGridHeaderTexts(GroupsCollection gc) {
		    if (gc.Exists("grpE")) {
		    	gc["grpE"].Header.Caption = this.LegendN2ONEmmision;
		    }
		    if (gc.Exists("grpColInputType")) {
		    	gc["grpColInputType"].Header.Caption = this.LegendInputType;
		    }
		    if (gc.Exists("grpColCustomLandType")) {
		    	gc["grpColCustomLandType"].Header.Caption = this.LegendSubcategories;
		    }
		    if (gc.Exists("grpColF")) {
		    	gc["grpColF"].Header.Caption = this.LegendAmount;
		    }
		    if (gc.Exists("grpColEF")) {
		    	gc["grpColEF"].Header.Caption = this.LegendEmissionFactor;
		    }
		    if (gc.Exists("grpColE")) {
		        gc["grpColE"].Header.Caption = this.LegendEmissions;
		    }
		    if (gc.Exists("grpColECO2")) {
		        gc["grpColECO2"].Header.Caption = this.LegendEmissionsCO2;
		    }
		    if (gc.Exists("fE")) {
		        gc["fE"].Header.Caption = string.Format("{0} = F * EF", this.LegendN2ONEmmision);
		    }
		}
		/// <summary>
		/// Same pattern for the drop-down's value, uncertainty and remark headers.
		/// </summary>
		private void setEFColumnTexts(ColumnsCollection cc) {
		    if (cc.Exists("value")) {
		    	cc["value"].Header.Caption = this.LegendDefaultValue;
		    }
		    if (cc.Exists("uncertainty")) {
		    	cc["uncertainty"].Header.Caption = this.LegendUncertainty;
		    }
		    if (cc.Exists("remark")) {
		    	cc["remark"].Header.Caption = this.LegendRemark;
		    }
		}
		#endregion texts
		#region SelectedGasChanged
		// event declaration
		EventHandler<GasArgs> bed;
		/// <summary>
		/// Lock-free add and remove: the combined delegate is stored only if bed still holds the
		/// value read, otherwise the loop retries with the newer value, so concurrent subscribers
		/// are not lost.
		/// </summary>
		public event EventHandler<GasArgs> SelectedGasChanged {
			add {
				EventHandler<GasArgs> handler = bed;
				EventHandler<GasArgs> old;
				do {
					old = handler;
					// Combine with a null old value returns value itself, so the first subscriber
					// becomes the whole list.
					EventHandler<GasArgs> newDelegate = (EventHandler<GasArgs>) Delegate.Combine(old, value);
					// CompareExchange returns what bed held; a result equal to old means the swap
					// took place.
					handler = System.Threading.Interlocked.CompareExchange(ref bed, newDelegate, old);
				} while (handler != old);
			}
			remove {
				EventHandler<GasArgs> handler = bed;
				EventHandler<GasArgs> old;
				do {
					old = handler;
					// Remove leaves the list unchanged if value was never added, and gives null
					// when the last handler goes.
					EventHandler<GasArgs> newDelegate = (EventHandler<GasArgs>) Delegate.Remove(old, value);
					handler = System.Threading.Interlocked.CompareExchange(ref bed, newDelegate, old);
				} while (handler != old);
			}
		}
		/// <summary>
		/// Handlers receive this control as sender and the gas, which may be null, inside GasArgs.
		/// </summary>
		private void RaiseSelectedGasChanged(Gas gas) {
			if (bed != null)
				bed(this, new GasArgs { SelectedGas = gas });
		}	
		public Gas SelectedGas {
			get { return this.selectedGas; }
			// Private: in this class only cbxGas_SelectedIndexChanged assigns it.
			private set {
				// While Initialization is true the event is raised even when the gas has not
				// changed, so each OnUCActivate re-announces the current gas to subscribers;
				// otherwise it fires only on a real change.
				if (this.selectedGas != value || Initialization) {
					this.selectedGas = value;
					RaiseSelectedGasChanged(this.selectedGas);
				}
			}
		}
		#endregion SelectedGasChanged
		#region tag logic

		/// <summary>
		/// Only the ef_value column is handled; other cells activate without change.
		/// </summary>
		private void grid_BeforeCellActivate(object sender, CancelableCellEventArgs e) {
            if (e.Cell.Column.Key == "ef_value") {
            	string abbr = string.Empty;
            	// Exists guards a band without the column; a DBNull value fails the is string test
            	// and leaves abbr empty.
            	if (e.Cell.Row.Cells.Exists("emission_factor_abbr") && e.Cell.Row.Cells["emission_factor_abbr"].Value is string) {
            		abbr = e.Cell.Row.Cells["emission_factor_abbr"].Value as string;
            	}
            	// Limits the factor drop-down to rows whose emission_factor_abbr matches this
            	// row's; an empty string is used when the row has no such value or it is not a
            	// string.
            	UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0],"emission_factor_abbr",abbr,true);
            }
		}
		#endregion tag logic

        /// <summary>
        /// After the modal time-series dialog closes, the panel is re-activated so factors and rows
        /// are reloaded with any values entered there.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e) {
            // The dialog receives this control and the shared current worksheet.
            FormTimeseriesDataEntry frmTSDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTSDataEntry.ShowDialog(this);
            OnUCActivate();
        }

		#region Designer

		/// <summary>
		/// Releases the designer container's components, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a docked worksheet group box with sector, category, subcategory and
		/// sheet labels, plus a data group box holding the gas combo, grid and buttons; the grid's
		/// layout, row and cell events are wired here.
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
			this.cbxGas = new System.Windows.Forms.ComboBox();
			this.lblGas = new System.Windows.Forms.Label();
			this.btnUncertainties = new System.Windows.Forms.Button();
			this.grid3C4_1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.btnRowSave = new System.Windows.Forms.Button();
			this.lblSubCategory = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblSheet = new System.Windows.Forms.Label();
			this.lblLegendSheet = new System.Windows.Forms.Label();
			this.lblLegendCategory = new System.Windows.Forms.Label();
			this.gbxWorksheet.SuspendLayout();
			this.gbxData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid3C4_1)).BeginInit();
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
			this.gbxData.Controls.Add(this.cbxGas);
			this.gbxData.Controls.Add(this.lblGas);
			this.gbxData.Controls.Add(this.btnUncertainties);
			this.gbxData.Controls.Add(this.grid3C4_1);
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
			this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
			this.btnTSEntry.Name = "btnTSEntry";
			this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
			this.btnTSEntry.TabIndex = 72;
			this.btnTSEntry.Text = "Time Series data entry...";
			this.btnTSEntry.UseVisualStyleBackColor = true;
			this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
			// 
			// cbxGas
			// 
			this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxGas.FormattingEnabled = true;
			this.cbxGas.Location = new System.Drawing.Point(42, 11);
			this.cbxGas.Name = "cbxGas";
			this.cbxGas.Size = new System.Drawing.Size(170, 21);
			this.cbxGas.TabIndex = 25;
			// 
			// lblGas
			// 
			this.lblGas.AutoSize = true;
			this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblGas.Location = new System.Drawing.Point(7, 15);
			this.lblGas.Name = "lblGas";
			this.lblGas.Size = new System.Drawing.Size(29, 13);
			this.lblGas.TabIndex = 24;
			this.lblGas.Text = "Gas";
			// 
			// btnUncertainties
			// 
			this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
			this.btnUncertainties.Name = "btnUncertainties";
			this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
			this.btnUncertainties.TabIndex = 19;
			this.btnUncertainties.Text = "Uncertainties";
			this.btnUncertainties.UseVisualStyleBackColor = true;
			// 
			// grid3C4_1
			// 
			this.grid3C4_1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.Color.White;
			this.grid3C4_1.DisplayLayout.Appearance = appearance1;
			this.grid3C4_1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid3C4_1.DisplayLayout.CaptionAppearance = appearance2;
			appearance3.BackColor = System.Drawing.Color.Transparent;
			this.grid3C4_1.DisplayLayout.Override.CardAreaAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.FontData.SizeInPoints = 10F;
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid3C4_1.DisplayLayout.Override.HeaderAppearance = appearance4;
			appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grid3C4_1.DisplayLayout.Override.RowSelectorAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance6.ForeColor = System.Drawing.Color.Black;
			this.grid3C4_1.DisplayLayout.Override.SelectedRowAppearance = appearance6;
			this.grid3C4_1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid3C4_1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grid3C4_1.Location = new System.Drawing.Point(6, 38);
			this.grid3C4_1.Name = "grid3C4_1";
			this.grid3C4_1.Size = new System.Drawing.Size(743, 237);
			this.grid3C4_1.TabIndex = 9;
			this.grid3C4_1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
			this.grid3C4_1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			this.grid3C4_1.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.grid_BeforeCellActivate);
			this.grid3C4_1.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
			// 
			// btnRowSave
			// 
			this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRowSave.Enabled = false;
			this.btnRowSave.Location = new System.Drawing.Point(224, 277);
			this.btnRowSave.Name = "btnRowSave";
			this.btnRowSave.Size = new System.Drawing.Size(24, 23);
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
			this.lblCategory.Size = new System.Drawing.Size(299, 13);
			this.lblCategory.TabIndex = 3;
			this.lblCategory.Text = "Aggregate Sources and Non-CO2 Emissions Sources on Land";
			// 
			// lblSheet
			// 
			this.lblSheet.AutoSize = true;
			this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSheet.Location = new System.Drawing.Point(103, 64);
			this.lblSheet.Name = "lblSheet";
			this.lblSheet.Size = new System.Drawing.Size(34, 13);
			this.lblSheet.TabIndex = 7;
			this.lblSheet.Text = "1 of 3";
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
			// ucTP3C4_1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbxWorksheet);
			this.Name = "ucTP3C4_1";
			this.Size = new System.Drawing.Size(767, 392);
			this.Load += new System.EventHandler(this.ucTP3C4_1_Load);
			this.gbxWorksheet.ResumeLayout(false);
			this.gbxWorksheet.PerformLayout();
			this.gbxData.ResumeLayout(false);
			this.gbxData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid3C4_1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Designer
	    		
	}
}
