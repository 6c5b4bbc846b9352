/*
 * Provides a worksheet control where each grid row is one carbide. The user enters activity and an
 * emission factor, and unbound formula columns compute emissions and emissions in Gg, with column
 * sums in the footer. The gas combo (bsGas, filled with CO2 and CH4) and the calculation-type
 * combo (bsCalcType) control the header texts, the Gg divisor and the dropdown filter on emission
 * factors. Load fills both binding sources while the Initialization flag holds back their
 * CurrentChanged handlers. OnUCActivate then restores the stored calculation type and calls
 * bsGas_CurrentChanged, which asks Data4UC.FillData to load rows. Notation-key buttons write the
 * hidden a_nk and e_nk columns, which grid_InitializeRow turns into cell images, tooltips,
 * disabled cells and missing-value errors.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Shared;
using MimeVex.Common.Events.Args;
using MimeVex.Common.Events;
using System.ComponentModel.Design;
using System.Drawing.Design;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;
using static PRILANIX.Managers;

namespace PRILANIX 
{
	/// <summary>
	/// Summary description for ucTP2B5a.
	/// </summary>
	public class ucTP2B5a : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{
		/// <summary>
		/// Serves as the ValueList of the ef_value column. It is created in the constructor, gets
		/// its table in OnUCActivate, and is filtered for each row in grid_BeforeEnterEditMode.
		/// </summary>
		private UltraDropDown emissionFactors;
        /// <summary>
        /// Every getText call, the Load step and the data loading go through this object, so it
        /// must be assigned before the control loads.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// While true, bsGas_CurrentChanged and bsCalcType_CurrentChanged return at once. It is set
        /// during Load and during the first half of OnUCActivate.
        /// </summary>
        private bool initialization;
		
		/// <summary>
		/// Created in Load and filled by MngCalcType.FillCalculationType. Its Current drives the
		/// Activity and EmissionFactor header texts and the calc_type_id filter of the dropdown.
		/// </summary>
		private BindingSource   bsCalcType;
		/// <summary>
		/// Created in Load, so it is null until the control has loaded. OnUCActivate moves it to
		/// position 0.
		/// </summary>
		private BindingSource   bsGas;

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
		private System.Windows.Forms.ComboBox cbxGas;
		private System.Windows.Forms.Label lblGas;
		private Infragistics.Win.UltraWinGrid.UltraGrid grid2B5a;
		private System.Windows.Forms.Label lblCalcType;
		private System.Windows.Forms.ComboBox cbxCalcType;
		private System.Windows.Forms.Button btnUncertainties;
		private System.Windows.Forms.Button btnTSEntry;

		#region Properties

        /// <summary>
        /// The constructor attaches the colour and language handlers to it, and OnUCDeactivate
        /// detaches them.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

		#endregion

		/// <summary>
		/// Language and colour handlers are attached once here and removed in OnUCDeactivate.
		/// </summary>
		public ucTP2B5a(IEventDistributor eventDistributor)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Initialization = false;
		    EventDistributor = eventDistributor;

			// The dropdown has no data yet. Its InitializeLayout handler runs once OnUCActivate
			// assigns a data source.
			EmissionFactors = new UltraDropDown();
			EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

			EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
		}

        /// <summary>
        /// Static labels come first. The grid headers, row tooltips, footer caption and dropdown
        /// captions then follow in changeDynamicTexts.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Either control may not exist yet when the event arrives, so each is checked before the
        /// new scheme is applied to it.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }

            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

		#region EmissionFactors properties

		/// <summary>
		/// The hidden calc_type_id and gas_id columns remain in the dropdown so that applyFilter
		/// can filter on them.
		/// </summary>
		private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// The table from GetEFTable must provide the columns named here and in
			// setEFColumnTexts: value, calc_type_id, gas_id, process, carbide and remark.
			EmissionFactors.DisplayMember = "value";
			EmissionFactors.ValueMember = "value";

			// Rows size freely and columns size to their content instead of fitting the width, so
			// long process or remark texts stay readable.
			e.Layout.Override.RowSizing         = RowSizing.AutoFree;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			e.Layout.AutoFitStyle = AutoFitStyle.None;

			e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			e.Layout.Bands[0].Columns["calc_type_id"].Hidden = true;
			e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

			// The captions come from the current language. changeDynamicTexts sets them again when
			// the language changes.
			setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

			UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
		}

		#endregion EmissionFactors properties

        #region IWorksheetUC Members

        /// <summary>
        /// This requires that Load has already run, because bsGas and bsCalcType are created there.
        /// It is also called again after the time-series dialog closes.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

			// The key "worksheet_2B5a" must match the one used in FillCalculationType and
			// UpdateSelectedCalculationType, or the stored basis will not be found.
			CalculationType calcType = MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B5a");
			// Because cbxCalcType is bound to bsCalcType, setting SelectedItem also moves
			// bsCalcType.Current, which the header texts and the factor filter read.
			cbxCalcType.SelectedItem = calcType;

            // Initialization is still true here, so selecting the stored calculation type and
            // moving to the first gas do not run the CurrentChanged handlers. The stored type is
            // therefore not written back, and FillData is not called twice. The handler is then
            // called by hand once the flag is cleared.
            bsGas.Position = 0;
            Initialization = false;
            bsGas_CurrentChanged(bsGas, null);

            // Clearing the source before assigning the table forces the dropdown to rebind, which
            // rebuilds its layout through EmissionFactors_InitializeLayout.
            EmissionFactors.DataSource = null;
            // The rebind happens on every activation, so the dropdown always shows the table as it
            // stands now.
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);
        }

        /// <summary>
        /// Only the event handlers are detached. After this, the control no longer follows language
        /// or colour changes.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #endregion

        /// <summary>
        /// Both CurrentChanged handlers read this flag, and Load and OnUCActivate set it.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

		public UltraDropDown EmissionFactors
		{
			get{return emissionFactors;}
			set{emissionFactors = value;}
		}

        #region IFormWorksheetUC Members

        /// <summary>
        /// Grid, BtnRowSave, BtnUncertainties and Data4UC make up the IFormWorksheetUC surface.
        /// Data4UC.FillData receives this control through it.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return grid2B5a; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// There is no delete button, and grid_InitializeLayout also forbids deleting and adding
        /// rows.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC
        {
            get
            {
                return data4UC;
            }
            set
            {
                data4UC = value;
            }
        }


        /// <summary>
        /// Sector returns the designer label text. Only Category and SubCategory have setters.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // The value must not be null, because Trim is called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            // This stays fixed whatever the gas, while lblSheet follows the gas through
            // setLabelSheet.
            get { return "CO2 and CH4 Emissions"; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Each text property below looks up its text by id through Data4UC.getText when it is
        /// read, so it always returns the current language.
        /// </summary>
        private string Process
        {
            get { return getText(345); }
        }

        private string Carbide
        {
            get { return getText(346); }
        }

        private string Value
        {
            get { return getText(347); }
        }

        private string Remark
        {
            get { return getText(144); }
        }

        private string NK
        {
            get { return getText(202); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string NotEstimated
        {
            get { return getText(214); }
        }

        private string Uncertainties
        {
            get { return getText(174); }
        }

        /// <summary>
        /// Both binding sources must have a current item, otherwise the header is empty, for
        /// example before Load. With CH4 and RMU it gives text 220, a line break, then "(kg CH4/"
        /// text 315 ")". With CH4 and another basis, text 316 takes the place of 315.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                Gas gas = bsGas.Current as Gas;
                if (gas == null) return string.Empty;

                CalculationType calcType = bsCalcType.Current as CalculationType;
                if (calcType == null) return string.Empty;

                switch (gas.Formulae)
                {
                    case "CO2":
                        // For CO2, a basis other than RMU falls through to the return after the
                        // switch.
                        if (calcType.Abbreviation == "RMU")
                            return string.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(315));
                        break;
                    case "CH4":
                        if (calcType.Abbreviation == "RMU")
                            return string.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(315));
                        else
                            return string.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(316));
                    default:
                        return string.Empty;
                }

                // This is reached only for CO2 with a basis other than RMU.
                return string.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(316));
            }
        }

        /// <summary>
        /// For CH4, emissions are in kg, which matches the division by 10^6 into Gg in the formula
        /// column.
        /// </summary>
        private string Emissions
        {
            get
            {
                Gas gas = bsGas.Current as Gas;
                if (gas == null) return string.Empty;

                switch (gas.Formulae)
                {
                    case "CO2":
                        return string.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160));
                    case "CH4":
                        return string.Format("{1}{0}(kg)", Environment.NewLine, getText(203));
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// This is the header over the computed emissions_gg column. Only CO2 and CH4 give a text.
        /// </summary>
        private string EmissionsGg
        {
            get 
            {
                Gas gas = bsGas.Current as Gas;
                if (gas == null) return string.Empty;

                switch (gas.Formulae)
                {
                    case "CO2":
                        return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(163));
                    case "CH4":
                        return string.Format("{1}{0}(Gg CH4)", Environment.NewLine, getText(203));
                }

                return string.Empty;
            }
        }

        private string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring
        {
            get { return getText(239); }
        }

        private string CarbideType
        {
            get { return getText(312); }
        }

        /// <summary>
        /// RMU shows the material-consumption text and CBP the carbide-produced text, each followed
        /// by text 158 on a second line. Any other abbreviation leaves the activity header empty.
        /// </summary>
        private string Activity
        {
            get 
            {
                CalculationType calcType = bsCalcType.Current as CalculationType;
                if (calcType == null) return string.Empty;

                string result = string.Empty;
                switch (calcType.Abbreviation)
                {
                    case "RMU":
                        result = MaterialConsumption;
                        break;
                    case "CBP":
                        result = CarbideProduced;
                        break;
                    default:
                        return string.Empty;
                }

                return string.Format("{1}{0}({2})", Environment.NewLine, result, getText(158)); 
            }
        }

        private string MaterialConsumption
        {
            get { return getText(313); }
        }

        private string CarbideProduced
        {
            get { return getText(314); }
        }

        private string FromSilicon
        {
            get { return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(341)); }
        }

        private string FromCalcium
        {
            get { return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(342)); }
        }

        private string FromAcetylen
        {
            get { return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(342)); }
        }

        private string Total
        {
            get { return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(344)); }
        }

        #endregion

        #region Events
        /// <summary>
        /// This runs once when the control is first shown, before OnUCActivate can work with the
        /// binding sources.
        /// </summary>
        private void ucTP2B5a_Load(object sender, System.EventArgs e)
		{
			// This flag blocks both CurrentChanged handlers while the binding sources are filled
			// and the combos are bound. During load the calculation type is neither stored nor is
			// the grid filled.
			Initialization = true;

			// static texts
			changeStaticTexts();

			bsGas = new BindingSource();
			bsGas.CurrentChanged += new EventHandler(bsGas_CurrentChanged);
			// get the gases which are used (CO2 and CH4)
			Data4UC.MngGas.LoopAndExecute("Formulae", new Action<Gas>((Gas gas) => bsGas.Add(gas)), new object[][] { 
            new object[] { "CO2" },
            new object[] { "CH4" } });

			// Binding the combo to bsGas keeps cbxGas.SelectedItem and bsGas.Current on the same
			// gas, so SelectedGas and bsGas.Current agree.
			cbxGas.DataSource = bsGas;
			cbxGas.DisplayMember = "FullName";

			bsCalcType = new BindingSource();
			bsCalcType.CurrentChanged+=new EventHandler(bsCalcType_CurrentChanged);

			// This uses the same "worksheet_2B5a" key that OnUCActivate and
			// bsCalcType_CurrentChanged use for the stored basis.
			MngCalcType.FillCalculationType(bsCalcType, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B5a");
			
			cbxCalcType.DataSource = bsCalcType;
			cbxCalcType.DisplayMember = "Value";

			Initialization = false;
		}

		/// <summary>
		/// The order is: tell listeners about the gas, update the sheet label, change the Gg
		/// formula if the layout exists, then reload the rows for this gas.
		/// </summary>
		private void bsGas_CurrentChanged(object sender, System.EventArgs e)
		{
			if (Initialization)
				return;

			Gas gas = bsGas.Current as Gas;
			if (gas == null)
				return;

			// Listeners are told about the new gas before FillData reloads the rows.
			raiseSelectedGasChanged(gas);

			// change worksheet number
			setLabelSheet(gas);

			// change formula by gas
			if (Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Columns.Count > 0)
				setFormulaByGas(gas, Grid.DisplayLayout.Bands[0].Columns["emissions_Gg"]);

			// fills data into grid
			Data4UC.FillData(this);
		}

		/// <summary>
		/// This stores the chosen basis per inventory and category, then rewrites the headers. It
		/// does not call FillData, so the rows are not reloaded.
		/// </summary>
		private void bsCalcType_CurrentChanged(object sender, System.EventArgs e)
		{
			if (Initialization)
				return;

			CalculationType calcType = bsCalcType.Current as CalculationType;
			if (calcType == null)
				return;

			// Writing the stored basis here is what lets OnUCActivate restore it later.
			MngCalcType.UpdateSelectedCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B5a", calcType);
			// Activity and emission-factor headers depend on the calculation type, so they are
			// rebuilt when it changes. This assumes the grid layout already exists.
			setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
		}

		private void grid2B5a_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
		{
			// When an activity key of IE or NO is set, typed edits to the activity cell are
			// refused, so the cell stays empty as set by grid_Activity_NK_Click.
			string aNK = (string)e.Cell.Row.Cells["a_nk"].Value;

			// a_nk must hold a string, never DBNull, for the cast above. An empty string means no
			// key.
			if (e.Cell.Column.Key == "activity")
			{
				if (aNK == "IE" || aNK == "NO")
					e.Cancel = true;
			}
		}

		#region GridEvents

		/// <summary>
		/// This builds the header tree and the computed columns each time the grid gets a new
		/// layout. It reads SelectedGas, so a gas must already be selected.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// This makes the SetColumnError texts from grid_InitializeRow show as cell error
			// marks.
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
			e.Layout.Override.AllowAddNew = AllowAddNew.No;
			e.Layout.Override.AllowDelete = DefaultableBoolean.False;
			e.Layout.Override.RowSizing = RowSizing.AutoFree;
			e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			// Headers form three levels: the letter group (A to D), the caption group (grpCol*)
			// and the formula group (f*). Columns attach to the formula level. setGridHeaderTexts
			// rewrites the grpCol* captions by key, so the keys must not change.
			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			// Column headers are hidden, so the blank or formula captions of the f* groups form
			// the lowest header row.
			e.Layout.Bands[0].ColHeadersVisible = false;

			// Create rowlayout band groups
			e.Layout.Bands[0].Groups.Add("grp1", "");
			e.Layout.Bands[0].Groups.Add("grpA", "A");
			e.Layout.Bands[0].Groups.Add("grpB", "B");
			e.Layout.Bands[0].Groups.Add("grpC", "C");
			e.Layout.Bands[0].Groups.Add("grpD", "D");
			e.Layout.Bands[0].Groups.Add("grpDoc", "");

			e.Layout.Bands[0].Groups.Add("grpCol1", CarbideType );
			e.Layout.Bands[0].Groups["grpCol1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
			e.Layout.Bands[0].Groups.Add("grpColA", this.Activity );
			e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
			e.Layout.Bands[0].Groups.Add("grpColB", EmissionFactor);
			e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("grpColC", Emissions);
			e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
			e.Layout.Bands[0].Groups.Add("grpColD", EmissionsGg);
			e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
			e.Layout.Bands[0].Groups.Add("grpColDoc", "");
			e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            
			// Only the C and D formula groups carry text. The others use a single space so that
			// the header row keeps its height.
			e.Layout.Bands[0].Groups.Add("f1", " ");
			e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCol1"];
			e.Layout.Bands[0].Groups.Add("fA", " ");
			e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
			e.Layout.Bands[0].Groups.Add("fB", " ");
			e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];
			e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
			e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];
			
            // bsGas is filled only with the CO2 and CH4 gases. One of these cases must match,
            // because the "fD" group is indexed right after the switch.
            switch(SelectedGas.Formulae)
			{
				case "CO2":
                    e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
                    break;
				case "CH4":
				    e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
                    break;
			}

			e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];
            
			// doc column headers
			e.Layout.Bands[0].Groups.Add("fDoc", "");
			e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

			// These key columns stay in the data for FillData and saving but are not shown.
			e.Layout.Bands[0].Columns["record_id"].Hidden = true;
			e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
			e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

			// choose
			e.Layout.Bands[0].Columns["carbide"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
			// The carbide name comes from the loaded rows and cannot be edited. Its first word
			// also drives the emission-factor filter.
			e.Layout.Bands[0].Columns["carbide"].CellActivation = Activation.Disabled;

			
			//sample with image
			EditorWithText ewt;
			EditorButton btn;

            e.Layout.Bands[0].Columns["activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
			e.Layout.Bands[0].Columns["activity"].CellAppearance.TextHAlign = HAlign.Right;
			// A MinValue of 0 rejects negative activity. ef_value gets the same bound below.
			e.Layout.Bands[0].Columns["activity"].MinValue = 0;
			// The activity editor carries a button that opens the dialog for the IE, C and NO
			// keys.
			ewt = new EditorWithText();
			btn = new EditorButton();
			btn.Appearance.Image = Properties.Resources.NotationKey;
			btn.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
			ewt.ButtonsRight.Add(btn);
			e.Layout.Bands[0].Columns["activity"].Editor = ewt;
			e.Layout.Bands[0].Columns["activity"].ButtonDisplayStyle = ButtonDisplayStyle.Always;

			e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
			// Choosing a dropdown row writes its "value" column into ef_value, because
			// DisplayMember and ValueMember are both "value".
			e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
			// grid_BeforeEnterEditMode finds the factor column by this tag, not by its key.
			e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
			e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

			// Neither computed column is bound to the data. Both are added here each time the
			// layout is built.
			UltraGridColumn c = e.Layout.Bands[0].Columns.Add("emissions");
			c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
			c.CellAppearance.BackColor = Color.LightGreen;
			c.CellAppearance.TextHAlign = HAlign.Right;
			// This is an unbound column added here, computed per row. For example, activity 10 and
			// factor 2 give 20.
			c.Formula = "[activity] * [ef_value]";

			c = e.Layout.Bands[0].Columns.Add("emissions_gg");
			c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
			c.CellAppearance.BackColor = Color.LightGreen;
			c.CellAppearance.TextHAlign = HAlign.Right;
			// This switch must stay in step with setFormulaByGas, which replaces the formula when
			// the gas changes. The divisor must match the "fD" header text. For CO2, 20 becomes
			// 0.02. For CH4, 2500000 kg becomes 2.5 Gg.
			switch(SelectedGas.Formulae)
			{
				case "CO2":
					c.Formula = "[emissions] / 1000";
					break;
				case "CH4":
					c.Formula = "[emissions] / 1000000";
					break;
			}

			// The Gg column carries a button that opens the dialog for the NE key.
			ewt = new EditorWithText();
			btn = new EditorButton();
			btn.Appearance.Image = Properties.Resources.NotationKey;
			btn.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
			ewt.ButtonsRight.Add(btn);
			c.Editor = ewt;
			c.ButtonDisplayStyle = ButtonDisplayStyle.Always;

			// doc column
			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
			e.Layout.Bands[0].Columns["documentation"].Hidden = true;

			e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
			e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

			// Add summaries to the groups
			e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["activity"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";
			e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
			e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";
			// This uses the same text lookup as changeDynamicTexts, so the footer caption follows
			// the language.
			Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

			// This applies the same styling helper the colour handler uses, here with no event
			// arguments.
			UltraUtilities.ApplyStyle2Grid(Grid, null);

			// The fixed label height of 100 leaves room for the two-line activity caption, whose
			// text changes with the calculation type.
			e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
		}

		/// <summary>
		/// Rows are reinitialised, for example after Refresh(ReloadData) on a language change.
		/// Every cell state is reset first so that images, tooltips, disabled cells and errors from
		/// an earlier key do not remain.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{

			// init cell properties
			e.Row.Cells["activity"].Activation = Activation.AllowEdit;
			// Only the activity and emissions_gg cells ever get a key image, so only they are
			// cleared here.
			e.Row.Cells["activity"].Appearance.Image = null;
			e.Row.Cells["activity"].ToolTipText = "";

			e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;
			
			e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
			e.Row.Cells["emissions_gg"].Appearance.Image = null;
			e.Row.Cells["emissions_gg"].ToolTipText = "";

			// The grid must be bound to DataRowView items. The errors are set on the underlying
			// DataRow, which SupportDataErrorInfo then shows in the cells.
			DataRowView dataRow = (DataRowView)e.Row.ListObject;
			dataRow.Row.SetColumnError("activity", "");
			dataRow.Row.SetColumnError("ef_value", "");

			// Both key columns must hold strings. An empty string means no key.
			string aNK = (string)e.Row.Cells["a_nk"].Value;
			string eNK = (string)e.Row.Cells["e_nk"].Value;


			// With no activity key, or with C, values are still expected. A missing emission
			// factor counts as an error only when no emission key is set.
			if (aNK == "" || aNK == "C")
			{
				// For example, with a_nk "" and e_nk "", a row with neither activity nor factor
				// gets both errors. With e_nk "NE", only the activity error remains.
				if (e.Row.Cells["activity"].Value == DBNull.Value)
					dataRow.Row.SetColumnError("activity", MissingValue);

				if (e.Row.Cells["ef_value"].Value == DBNull.Value && eNK == "")
					dataRow.Row.SetColumnError("ef_value", MissingValue);

				if (aNK == "C")
				{
					e.Row.Cells["activity"].Appearance.Image = Properties.Resources.c;
					e.Row.Cells["activity"].ToolTipText = Confidential;
				}
			}
			else
			{
				// IE and NO leave no values to enter, so neither missing-value check is made. The
				// factor and Gg cells are disabled below.
				if (aNK == "IE")
				{
					e.Row.Cells["activity"].Appearance.Image = Properties.Resources.ie;
					e.Row.Cells["activity"].ToolTipText = IncludedElsewhere;
				}
				else if (aNK == "NO")
				{
					e.Row.Cells["activity"].Appearance.Image = Properties.Resources.no;
					e.Row.Cells["activity"].ToolTipText = NotOccuring;
				}

				e.Row.Cells["ef_value"].Activation = Activation.Disabled;
				e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
			}

			// NE only stops factor entry. The activity value stays editable and is still checked.
			if (eNK == "NE")
			{
				e.Row.Cells["ef_value"].Activation = Activation.Disabled;
				e.Row.Cells["emissions_gg"].Appearance.Image = Properties.Resources.ne;
				e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
			}
		}

		#endregion GridEvents

		#endregion Events

        /// <summary>
        /// sets all text properties of the emission factor control
        /// </summary>
		private void setEFColumnTexts(ColumnsCollection cc)
		{
            // Each caption is looked up by column key, so the EF table must keep these column
            // names.
            cc["process"].Header.Caption = Process;
			cc["carbide"].Header.Caption = Carbide;
            cc["value"].Header.Caption = Value;
            cc["remark"].Header.Caption = Remark;
		}
     
        /// <summary>
        /// filter rows by calc_type, gas and carbide 
        /// </summary>
        /// <param name="ugb"></param>
        /// <param name="calc_type_id"></param>
        /// <param name="gas_id"></param>
        /// <param name="carbide"></param>
        private void applyFilter(UltraGridBand ugb, int calc_type_id, int gas_id, string carbide)
        {
            // The dropdown has no columns until its data source is set. Filtering is skipped then.
            if (ugb.Columns.Count > 0)
            {
                FilterCondition fc = null;

                // filter calc_type
                ugb.ColumnFilters["calc_type_id"].ClearFilterConditions();
                // Equality on all three columns means a factor row shows only when its
                // calc_type_id, gas_id and carbide all match.
                fc = new FilterCondition(FilterComparisionOperator.Equals, calc_type_id);
                ugb.ColumnFilters["calc_type_id"].FilterConditions.Add(fc);

                // filter gas
                ugb.ColumnFilters["gas_id"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, gas_id);
                ugb.ColumnFilters["gas_id"].FilterConditions.Add(fc);

                // filter carbide
                ugb.ColumnFilters["carbide"].ClearFilterConditions();
                fc = new FilterCondition(FilterComparisionOperator.Equals, carbide);
                ugb.ColumnFilters["carbide"].FilterConditions.Add(fc);
            }
        }

		#region grid events

        /// <summary>
        /// This only acts when the active cell belongs to the ef_value column. It assumes the grid
        /// has an active cell when edit mode starts.
        /// </summary>
        private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
			if (!(sender is UltraGrid))
				return;

			UltraGrid grid = (sender as UltraGrid);
			
			// process only for emission factor cell
			if (grid.ActiveCell.Column.Tag is string && (string)grid.ActiveCell.Column.Tag == "ef_value")
			{
				CalculationType calcType = null;
				if((calcType = bsCalcType.Current as CalculationType) == null)
					return;
				
				// get row for filter
				string carbide = (string)grid.ActiveRow.Cells["carbide"].Value;
				// The row's carbide must not be null. A value such as "X Y" is reduced to "X"
				// before it is compared with the dropdown's carbide column.
				carbide = carbide.Split(' ')[0];
				// The dropdown shows only factors whose calculation type, gas and carbide all
				// match the current row. That is why calc_type_id and gas_id stay in the
				// dropdown's data even though they are hidden.
				applyFilter(EmissionFactors.DisplayLayout.Bands[0], calcType.ID, SelectedGas.Id, carbide);
			}
        }

		/// <summary>
		/// Both overloads pass the lookup to Data4UC, one by text id and one by control.
		/// </summary>
		private string getText(int id)
		{
			return Data4UC.getText(id);
		}

		private string getText(Control ctrl)
		{
			return Data4UC.getText(ctrl);
		}

		/// <summary>
		/// Only the row-save button is switched. The designer makes it hidden and disabled.
		/// </summary>
		public void SetControls(bool enabled)
		{
			btnRowSave.Enabled = enabled;
		}

		#region button events
		/// <summary>
		/// OK with no key clears a_nk, and closing the dialog any other way leaves the row as it
		/// was. The row's display state is then rebuilt by grid_InitializeRow.
		/// </summary>
		private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
		{
			FormNotationKey form = new FormNotationKey();
			form.NkList.Add("IE");
            form.NkList.Add("C");
			form.NkList.Add("NO");

			form.ShowDialog(this);

			if (form.DialogResult == DialogResult.OK)
			{
				if (form.SelectedNotationKey == null)
				{
					// no NK
					Grid.ActiveRow.Cells["a_nk"].Value = "";

				}
				else
				{
					// IE and NO clear activity and factor, and drop any emission key, since no
					// data is entered for such a row. C keeps the entered values and only marks
					// them.
					if (form.SelectedNotationKey.NotationKeyAbbreviation == "IE" || form.SelectedNotationKey.NotationKeyAbbreviation == "NO")
					{
						// This discards any edit still pending in the active cell and in the
						// activity cell before their values are cleared.
						Grid.ActiveCell.CancelUpdate();
						Grid.ActiveRow.Cells["activity"].CancelUpdate();
						Grid.ActiveRow.Cells["activity"].Value = DBNull.Value;
						Grid.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
						// a_nk is written after activity is cleared. Once a_nk is IE or NO,
						// grid2B5a_BeforeCellUpdate refuses changes to activity.
						Grid.ActiveRow.Cells["a_nk"].Value = form.SelectedNotationKey.NotationKeyAbbreviation;
						Grid.ActiveRow.Cells["e_nk"].Value = "";
					}
					else if (form.SelectedNotationKey.NotationKeyAbbreviation == "C")
					{
						Grid.ActiveRow.Cells["a_nk"].Value = "C";
					}
				}
			}
		}

		/// <summary>
		/// Only NE is offered. OK with no key clears e_nk, and closing the dialog any other way
		/// changes nothing.
		/// </summary>
		private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
		{
			FormNotationKey form = new FormNotationKey();
            form.NkList.Add("NE");
			form.ShowDialog(this);

			if (form.DialogResult == DialogResult.OK)
			{
				if (form.SelectedNotationKey == null)
				{
					// no NK
					Grid.ActiveRow.Cells["e_nk"].Value = "";

				}
				else
				{
					if (form.SelectedNotationKey.NotationKeyAbbreviation == "NE")
					{
						// NE clears the factor but keeps activity.
						Grid.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
						Grid.ActiveRow.Cells["e_nk"].Value = "NE";
					}
				}
			}
		}

		#endregion

		#endregion grid events

		/// <summary>
		/// Legend labels get ": " added after the looked-up text. The gas label and the time-series
		/// button use fixed text ids, the others are looked up by control.
		/// </summary>
		private void changeStaticTexts()
		{
			gbxWorksheet.Text = getText(gbxWorksheet);
			lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
			lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
			lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
			lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
			gbxData.Text = getText(gbxData);

			lblGas.Text = getText(247);
			lblCalcType.Text = getText(lblCalcType);
			btnUncertainties.Text = getText(btnUncertainties);
			btnRowSave.Text = getText(btnRowSave);

            btnTSEntry.Text = getText(1242);
		}

		/// <summary>
		/// This runs on every language change, after changeStaticTexts.
		/// </summary>
		private void changeDynamicTexts()
		{
			// The language can change before the grid is bound, so each step checks that bands,
			// groups and rows exist.
			if (Grid != null)
			{
				if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && 
                    Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null &&
					Grid.DisplayLayout.Bands[0].Groups.Count > 0)
				{
					setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
				}

				if (Grid.Rows != null && Grid.Rows.Count > 0)
				{
					// Reloading re-runs grid_InitializeRow, so tooltips and error texts pick up
					// the new language.
					Grid.Rows.Refresh(RefreshRow.ReloadData);
				}

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
			}
            
			if (EmissionFactors != null && EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
		}

		/// <summary>
		/// Only the caption groups are rewritten. The letter groups and the formula captions keep
		/// the texts set in grid_InitializeLayout.
		/// </summary>
		private void setGridHeaderTexts(GroupsCollection gc)
		{
			gc["grpCol1"].Header.Caption = CarbideType;
			gc["grpColA"].Header.Caption = this.Activity;
			gc["grpColB"].Header.Caption = EmissionFactor;
			gc["grpColC"].Header.Caption = Emissions;
			gc["grpColD"].Header.Caption = EmissionsGg;
		}

		/// <summary>
		/// For example, CH4 gives "CH4 Emissions". This text is not looked up by language.
		/// </summary>
		private void setLabelSheet(Gas gas)
		{
			lblSheet.Text = string.Format("{0} Emissions", gas.Formulae);
		}

		/// <summary>
		/// Both the initial choice in grid_InitializeLayout and this method use a divisor of 1000
		/// for CO2 and 1000000 for CH4. Any other gas leaves the formula as it is.
		/// </summary>
		private void setFormulaByGas(Gas gas, UltraGridColumn column)
		{
			switch(gas.Formulae)
			{
				case "CO2":
					column.Formula = "[emissions] / 1000";
					break;
				case "CH4":
					column.Formula = "[emissions] / 1000000";
					break;
			}
		}

		#region IGasControl Members

		/// <summary>
		/// This is raised only from bsGas_CurrentChanged, so it does not fire while Initialization
		/// is set.
		/// </summary>
		public event EventHandler<GasArgs> SelectedGasChanged;

		private void raiseSelectedGasChanged(Gas gas)
		{
			if (SelectedGasChanged != null)
				SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
		}

		/// <summary>
		/// This returns null when the combo has no selection. grid_InitializeLayout and
		/// grid_BeforeEnterEditMode read members of it without a null check.
		/// </summary>
		public Gas SelectedGas
		{
			get
			{
				return (Gas)cbxGas.SelectedItem;
			}
		}
		#endregion

        /// <summary>
        /// OnUCActivate runs whatever the dialog returns.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // After the dialog, the stored calculation type, the first gas, the grid rows and the
            // factor table are all reloaded, so data entered in the dialog is shown.
            FormTimeseriesDataEntry timeseriesForm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            timeseriesForm.ShowDialog(this);
            OnUCActivate();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// This sets up the designer layout. The texts set here are replaced by changeStaticTexts
		/// during Load, and the four grid event handlers are wired here.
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
			this.btnUncertainties = new System.Windows.Forms.Button();
			this.cbxCalcType = new System.Windows.Forms.ComboBox();
			this.lblCalcType = new System.Windows.Forms.Label();
			this.grid2B5a = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.cbxGas = new System.Windows.Forms.ComboBox();
			this.lblGas = new System.Windows.Forms.Label();
			this.btnRowSave = new System.Windows.Forms.Button();
			this.lblSubCategory = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblSheet = new System.Windows.Forms.Label();
			this.lblLegendSheet = new System.Windows.Forms.Label();
			this.lblLegendCategory = new System.Windows.Forms.Label();
			this.gbxWorksheet.SuspendLayout();
			this.gbxData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid2B5a)).BeginInit();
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
			this.gbxData.Controls.Add(this.cbxCalcType);
			this.gbxData.Controls.Add(this.lblCalcType);
			this.gbxData.Controls.Add(this.grid2B5a);
			this.gbxData.Controls.Add(this.cbxGas);
			this.gbxData.Controls.Add(this.lblGas);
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
			this.btnTSEntry.TabIndex = 39;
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
			this.btnUncertainties.TabIndex = 31;
			this.btnUncertainties.Text = "Uncertainties";
			this.btnUncertainties.UseVisualStyleBackColor = true;
			// 
			// cbxCalcType
			// 
			this.cbxCalcType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbxCalcType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxCalcType.FormattingEnabled = true;
			this.cbxCalcType.Location = new System.Drawing.Point(546, 11);
			this.cbxCalcType.Name = "cbxCalcType";
			this.cbxCalcType.Size = new System.Drawing.Size(198, 21);
			this.cbxCalcType.TabIndex = 30;
			// 
			// lblCalcType
			// 
			this.lblCalcType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblCalcType.AutoSize = true;
			this.lblCalcType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblCalcType.Location = new System.Drawing.Point(413, 15);
			this.lblCalcType.Name = "lblCalcType";
			this.lblCalcType.Size = new System.Drawing.Size(134, 13);
			this.lblCalcType.TabIndex = 29;
			this.lblCalcType.Text = "Calculation based on: ";
			// 
			// grid2B5a
			// 
			this.grid2B5a.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.Color.White;
			this.grid2B5a.DisplayLayout.Appearance = appearance1;
			this.grid2B5a.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid2B5a.DisplayLayout.CaptionAppearance = appearance2;
			appearance3.BackColor = System.Drawing.Color.Transparent;
			this.grid2B5a.DisplayLayout.Override.CardAreaAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.FontData.SizeInPoints = 10F;
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid2B5a.DisplayLayout.Override.HeaderAppearance = appearance4;
			appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grid2B5a.DisplayLayout.Override.RowSelectorAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance6.ForeColor = System.Drawing.Color.Black;
			this.grid2B5a.DisplayLayout.Override.SelectedRowAppearance = appearance6;
			this.grid2B5a.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid2B5a.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grid2B5a.Location = new System.Drawing.Point(6, 35);
			this.grid2B5a.Name = "grid2B5a";
			this.grid2B5a.Size = new System.Drawing.Size(743, 239);
			this.grid2B5a.TabIndex = 26;
			this.grid2B5a.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
			this.grid2B5a.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			this.grid2B5a.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.grid_BeforeEnterEditMode);
			this.grid2B5a.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid2B5a_BeforeCellUpdate);
			// 
			// cbxGas
			// 
			this.cbxGas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxGas.FormattingEnabled = true;
			this.cbxGas.Location = new System.Drawing.Point(42, 11);
			this.cbxGas.Name = "cbxGas";
			this.cbxGas.Size = new System.Drawing.Size(170, 21);
			this.cbxGas.TabIndex = 23;
			// 
			// lblGas
			// 
			this.lblGas.AutoSize = true;
			this.lblGas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblGas.Location = new System.Drawing.Point(7, 15);
			this.lblGas.Name = "lblGas";
			this.lblGas.Size = new System.Drawing.Size(29, 13);
			this.lblGas.TabIndex = 22;
			this.lblGas.Text = "Gas";
			// 
			// btnRowSave
			// 
			this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRowSave.Enabled = false;
			this.btnRowSave.Location = new System.Drawing.Point(264, 277);
			this.btnRowSave.Name = "btnRowSave";
			this.btnRowSave.Size = new System.Drawing.Size(22, 23);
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
			this.lblSubCategory.Size = new System.Drawing.Size(32, 13);
			this.lblSubCategory.TabIndex = 5;
			this.lblSubCategory.Text = "2.B.5";
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblCategory.Location = new System.Drawing.Point(103, 32);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(189, 13);
			this.lblCategory.TabIndex = 3;
			this.lblCategory.Text = "Chemical Industry - Carbide Production";
			// 
			// lblSheet
			// 
			this.lblSheet.AutoSize = true;
			this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSheet.Location = new System.Drawing.Point(103, 64);
			this.lblSheet.Name = "lblSheet";
			this.lblSheet.Size = new System.Drawing.Size(77, 13);
			this.lblSheet.TabIndex = 7;
			this.lblSheet.Text = "CO2 Emissions";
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
			// ucTP2B5a
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbxWorksheet);
			this.Name = "ucTP2B5a";
			this.Size = new System.Drawing.Size(767, 392);
			this.Load += new System.EventHandler(this.ucTP2B5a_Load);
			this.gbxWorksheet.ResumeLayout(false);
			this.gbxWorksheet.PerformLayout();
			this.gbxData.ResumeLayout(false);
			this.gbxData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid2B5a)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
    }
}
