/*
 * Runs a worksheet panel where each grid row pairs a process type with production and an emission
 * factor, and the grid's formula columns derive emissions and their value in Gg for the gas picked
 * in cbxGas. On Load, cbxGas is filled with the CO2 and CH4 Gas objects. Committing a gas, or
 * OnUCActivate replaying that commit, updates the sheet label, raises SelectedGasChanged, rebinds
 * the factor dropdown (whose InitializeLayout rebuilds its headers) and then passes the panel to
 * Data4UC.FillData to load rows. Picking a process copies its total factor into the row. Two
 * notation-key buttons let the user mark activity data or the factor instead of entering values,
 * and InitializeRow turns those keys into locked cells, icons, tooltips and missing-value errors.
 * All captions come from Data4UC.getText and are refreshed on language changes from the event
 * distributor, which also restyles both grids on color-scheme changes.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Data;
using Infragistics.Win.UltraWinEditors;
using System.Diagnostics;
using PRILANIX.Properties;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;


namespace PRILANIX
{
    /// <summary>
    /// Worksheet panel for carbon black production. Each grid row holds a process type (from the
    /// emission-factor dropdown), production (A) and an emission factor (B). It computes emissions
    /// C = A * B and D, which is C in Gg. Everything gas-specific follows the gas chosen in cbxGas.
    /// </summary>
    public class ucTP2B8f : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Backing field for EmissionFactors: one dropdown instance that serves as the proc_type
        /// value list and is rebound on each gas change.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Backing field for Data4UC, the text and data provider. It is assigned from outside and
        /// never created in this class.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field for Initialization. In this class only the constructor and OnUCActivate
        /// write it.
        /// </summary>
        private bool initialization;

        private System.ComponentModel.IContainer components;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        /// <summary>
        /// Gas selector. Its items are Gas objects bound in uc_Load, and its committed selection
        /// drives rebinding and reloading.
        /// </summary>
        private ComboBox cbxGas;
        private Label lblGas;
        private Button btnUncertainties;
        private Button btnDelSelRows;
        /// <summary>
        /// Main data grid. All of its event handlers are wired in InitializeComponent.
        /// </summary>
        private UltraGrid grid2B8f;
        private Button btnTSEntry;

        /// <summary>
        /// Source of color-scheme and language notifications. Handlers are attached in the
        /// constructor and removed in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }        

        #region --- Constructor ---

        /// <summary>
        /// eventDistributor must not be null, because handlers are attached to it at once. Data4UC
        /// is not set here, so it must be assigned before the Load event fires, since uc_Load reads
        /// it.
        /// </summary>
        public ucTP2B8f(IEventDistributor eventDistributor)
        {
            // Creates the child controls first. cbxGas and the grid must exist before handlers are
            // attached to them below.
            InitializeComponent();

            Initialization = false;

            this.EventDistributor = eventDistributor;

            // The dropdown is created once. Its layout is rebuilt each time
            // cbxGas_SelectionChangeCommitted rebinds it, so the InitializeLayout handler is
            // attached here, before any binding.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;

            // These handlers stay attached until OnUCDeactivate removes them.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            // SelectionChangeCommitted fires only on a user choice, not when uc_Load sets the
            // DataSource, so rows for the initial gas load only when OnUCActivate replays this
            // handler.
            cbxGas.SelectionChangeCommitted += cbxGas_SelectionChangeCommitted;

        }

        #endregion


        #region --- Events ---
      
        /// <summary>
        /// Static labels are set first, then grid and dropdown captions. The dynamic step also
        /// re-fires InitializeRow so tooltips follow the new language.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Either grid may still be unbound here. The event args carry the new scheme, whereas the
        /// layout handlers pass null to apply the current one.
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
       #endregion


        #region --- EmissionFactor grid ---

        /// <summary>
        /// Runs on every rebind of the dropdown and reads Data4UC.SelectedGas, so Data4UC must be
        /// set and hold the new gas before DataSource is assigned.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            //displayMember must be set
            EmissionFactors.DisplayMember = "process";
            // The value stored in the proc_type cell is the process text itself, not a key.
            EmissionFactors.ValueMember = "process";

            // Rows keep an automatically computed fixed height, and columns size to the content of
            // all rows instead of being stretched to fit the dropdown width.
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // Two header lines leave room for the two-line grp2 caption. The grp1 group added next
            // holds only the process column and stays without a caption.
            e.Layout.Bands[0].GroupHeaderLines = 2;

            e.Layout.Bands[0].Groups.Add("grp1", "");
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                // These captions are placeholders; setEFHeaderTexts below replaces them with
                // localized text.
                e.Layout.Bands[0].Groups.Add("grp2", "Emission Factors\n\rtonne CO2/tonne produced");
            }
            else if (Data4UC.SelectedGas.Formulae == "CH4")
            {
                e.Layout.Bands[0].Groups.Add("grp2", "Emission Factors\n\rkg CH4/tonne produced");
                // For CH4 only the total column of the factor table is shown.
                e.Layout.Bands[0].Columns["fs_prim"].Hidden = true;
                e.Layout.Bands[0].Columns["fs_sec"].Hidden = true;
            }
            // Replaces the placeholder grp2 caption with EFValueCO2 or EFValueCH4 before any
            // column is placed in a group.
            setEFHeaderTexts(e.Layout.Bands[0].Groups);

             //Process type
            e.Layout.Bands[0].Columns["process"].Group = e.Layout.Bands[0].Groups["grp1"];
            // Long process names wrap over several lines, and the row height adjusts to fit them.
            e.Layout.Bands[0].Columns["process"].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["process"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["process"].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["process"].Width = 250;

            //Primary feedstock
            e.Layout.Bands[0].Columns["fs_prim"].Group = e.Layout.Bands[0].Groups["grp2"];
            e.Layout.Bands[0].Columns["fs_prim"].CellAppearance.TextHAlign = HAlign.Center;

            //Secondary feedstock
            e.Layout.Bands[0].Columns["fs_sec"].Group = e.Layout.Bands[0].Groups["grp2"];
            e.Layout.Bands[0].Columns["fs_sec"].CellAppearance.TextHAlign = HAlign.Center;

            //Total
            e.Layout.Bands[0].Columns["total"].Group = e.Layout.Bands[0].Groups["grp2"];
            e.Layout.Bands[0].Columns["total"].CellAppearance.TextHAlign = HAlign.Center;

            // Captions are set after the columns are placed in groups, and again on every language
            // change.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            // Passing null applies the current color scheme, as the main grid's layout handler
            // also does.
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }        

        #endregion


        #region --- Public methods ---

        /// <summary>
        /// Called from outside and after the time-series dialog closes. It reloads the dropdown and
        /// rows for the gas currently shown in cbxGas. If nothing is selected, the replayed handler
        /// returns early and nothing is reloaded.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            Initialization = false;

            // Replays the gas selection so the dropdown is rebound and the rows are reloaded for
            // the current gas.
            cbxGas_SelectionChangeCommitted(cbxGas, new System.EventArgs());
        }

        /// <summary>
        /// Detaches the distributor handlers attached in the constructor; OnUCActivate does not
        /// attach them again.
        /// </summary>
        public void OnUCDeactivate()
        {
            // After this, neither language nor color-scheme changes reach this panel.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;    
        }

        /// <summary>
        /// Only the save-row button follows this flag. InitializeComponent also starts it disabled
        /// and hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        #endregion

        #region --- Public properties ---
      
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }
        /// <summary>
        /// The InitializeLayout handler is attached only to the instance created in the
        /// constructor.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }
        /// <summary>
        /// Read-only access to grid2B8f. Members of this class also go through it, for example the
        /// color-scheme handler and changeDynamicTexts.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid2B8f; }
        }
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }
        /// <summary>
        /// Must be set before Load. uc_Load, both layout handlers, the gas-dependent caption
        /// properties and both getText overloads dereference it without a null check.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// Sector
        /// </summary>
        public string Sector
        {
            // Returns the label text set in InitializeComponent. There is no setter, so the sector
            // shown never changes.
            get { return lblSector.Text; }
        }
        
        /// <summary>
        /// Category
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            // value must not be null, since Trim is called on it.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Sheet
        /// </summary>
        public string Sheet
        {
            // Fixed text for both gases, unlike lblSheet, which switches with the selected gas.
            get { return "CO2 and CH4 Emissions from Carbon Black Production"; }
        }

        /// <summary>
        /// Sub Category
        /// </summary>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Trims the value. As with Category, a null value throws.
            set { lblSubCategory.Text = value.Trim(); }
        }

        private string Remark
        {
            // This and the caption properties below fetch localized text by id on every read, so a
            // read made after a language change returns the new text.
            get { return getText(144); }
        }

        private string NK
        {
            get { return getText(202); }
        }

        string MissingValue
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

        private string ProcessType
        {
            get
            {
                string CarbonBlackProductionConfiguration = getText(273);

                // A format string with a single placeholder returns the text unchanged, except
                // that a null text becomes an empty string.
                return string.Format("{0}", CarbonBlackProductionConfiguration);             
            }
        }

        private string Produced
        {
            get
            {
                // Caption on two lines: text 297, then text 158 in parentheses.
                return string.Format("{1}{0}({2})", Environment.NewLine, getText(297), getText(158));
            }
        }

        private string EmissionFactor
        {
            get
            {
                if(Data4UC.SelectedGas.Formulae == "CO2")
                {
            	    // For CO2 the unit in parentheses is built from localized texts 160 and 298.
            	    // The same text 160 also appears in the CO2 Emissions caption.
            	    return string.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(220), getText(160), getText(298));
                }
                else if(Data4UC.SelectedGas.Formulae == "CH4")
                {
                    // The CH4 unit is literal text; only the surrounding words are localized.
                    return string.Format("{1}{0}(kg CH4/{2})", Environment.NewLine, getText(220), getText(298));
                    }
                // Any gas other than CO2 or CH4 gets an empty caption.
                return "";
            }
        }

        private string Emissions
        {
            get 
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                {
                	return string.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160));
                }
                else if (Data4UC.SelectedGas.Formulae == "CH4")
                {
                    // For CH4 the emissions unit is the literal kg. This matches the kg factor
                    // unit and the 10^6 divisor used in the Gg formula.
                    return string.Format("{1}{0}(kg)", Environment.NewLine, getText(203));
                }
                return "";
            }
        }

        private string EmissionsGg
        {
            get 
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                {
                	// The Gg units are literal for both gases. Only the leading word is localized.
                	return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(163));                
                }
                else if (Data4UC.SelectedGas.Formulae == "CH4")
                {
                	return string.Format("{1}{0}(Gg CH4)", Environment.NewLine, getText(203));                
                }
                return "";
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

        /// <summary>
        /// Captions for the factor dropdown columns, applied by setEFColumnTexts on every layout
        /// rebuild and language change.
        /// </summary>
        private string ProcessConfiguration
        {
            get { return getText(510); }
        }

        private string PrimaryFeedstock
        {
            get { return getText(537); }
        }

        private string SecondaryFeedstock
        {
            get { return getText(538); }
        }

        private string Total
        {
            get { return getText(520); }
        }

        /// <summary>
        /// Group captions for the factor dropdown, applied by setEFHeaderTexts depending on the
        /// selected gas.
        /// </summary>
        private string EFValueCO2
        {
            get { return getText(521); }
        }

        private string EFValueCH4
        {
            get { return getText(522); }
        }

       #endregion

        #region --- Grid events ---
        /// <summary>
        /// Production cannot be edited while the activity notation key is IE or NO. C does not
        /// block it.
        /// </summary>
        private void grid2B8f_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // a_nk must hold a string, which is empty when no key is set. The cast fails if the
            // value is DBNull.
            String nk = (String)e.Cell.Row.Cells["a_nk"].Value;

            //if col is produced and there is NE NK set -- Cancell editing the cell
            if (e.Cell.Column.Key == "produced")
            {
                // Reads the key already stored on the row. After the notation-key handler writes
                // IE or NO, any later attempt to edit produced is cancelled.
                if (nk == "IE" || nk == "NO")
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Header tree per column: a top group (grpX) carries the column letter, a child group
        /// (colX) carries the localized caption, and a grandchild group (fX) carries the formula.
        /// Columns sit in the fX groups. ParentGroup only takes effect with GroupLayout, and column
        /// headers are hidden so these groups serve as headers.
        /// </summary>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Lets the DataRow column errors set in InitializeRow appear as error indicators on
            // both cells and rows.
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            // A fixed add-row stays at the top of the grid for entering new rows.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // add header groups
            e.Layout.Bands[0].Groups.Add("grp1", "");
            // The top groups carry the column letters A to D that the formula captions C = A * B
            // and D = C / 10^n refer to.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // col1 to colD take localized captions that setGridHeaderTexts rewrites on a language
            // change. colDoc keeps an empty caption.
            e.Layout.Bands[0].Groups.Add("col1", ProcessType);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
   
            e.Layout.Bands[0].Groups.Add("colA", Produced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", Emissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            
            e.Layout.Bands[0].Groups.Add("colD", EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
         
            // f1, fA and fB have empty captions. Only fC and fD show formulas, and the data
            // columns are placed inside these f groups.
            e.Layout.Bands[0].Groups.Add("f1", ""); 
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];
           
            e.Layout.Bands[0].Groups.Add("fA", "");         
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
          
            e.Layout.Bands[0].Groups.Add("fB", "");         
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
            	// CO2 emissions are in tonnes, so dividing by 10^3 gives Gg. For example 2,000 t
            	// becomes 2 Gg.
            	e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
            }
            else if (Data4UC.SelectedGas.Formulae == "CH4")
            {
                // CH4 emissions are in kg, so dividing by 10^6 gives Gg. For example 2,000,000 kg
                // becomes 2 Gg.
                e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
            }
            // fD is added only for CO2 or CH4, which are the only gases uc_Load puts in cbxGas.
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
          
            e.Layout.Bands[0].Groups.Add("fDoc", "");           
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // record_id stays in the row data but is not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            //Process type
            e.Layout.Bands[0].Columns["proc_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["proc_type"].Tag = "ef_value";
            // Gives proc_type the factor table as its dropdown. Picking a row raises
            // CellListSelect, which copies the factor.
            e.Layout.Bands[0].Columns["proc_type"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["proc_type"].Width = 300;

            //Carbon Black Produced column
            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Center;

            //CUSTOM EDITOR -- NK button
            EditorWithText myEditor = new EditorWithText();
            EditorButton myButton = new EditorButton();
            // Clicking the button opens the activity key dialog. That handler works on
            // grid2B8f.ActiveRow, so it acts on whichever row is active.
            myButton.Appearance.Image = Resources.NotationKey;
            myButton.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            myEditor.ButtonsRight.Add(myButton);
            e.Layout.Bands[0].Columns["produced"].Editor = myEditor;
            // The button is always visible, not only while the cell is being edited.
            e.Layout.Bands[0].Columns["produced"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            // Negative production is rejected by the grid.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;

            //EmissionFactor
            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = HAlign.Center;
            // Negative emission factors are rejected in the same way as negative production.
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            /******************* Emissions *******************/
            UltraGridColumn newCol;           
            // Unbound column computed by the grid's formula engine. For example 1,000 t produced
            // at a factor of 2 gives 2,000.
            newCol = e.Layout.Bands[0].Columns.Add("emissions");
            newCol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            newCol.CellAppearance.BackColor = Color.LightGreen;
            newCol.CellAppearance.TextHAlign = HAlign.Center;
            newCol.Formula = "[produced] * [emission_factor]";

            /******************* EmissionsGg *******************/
            newCol = e.Layout.Bands[0].Columns.Add("emissions_gg");
            newCol.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            newCol.CellAppearance.BackColor = Color.LightGreen;
            newCol.CellAppearance.TextHAlign = HAlign.Center;
            // Every gas other than CO2 is scaled as kg, by 10^6.
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                // The divisor matches the fD caption: 10^3 for CO2, and 10^6 for every other gas.
                newCol.Formula = "[emissions] / 1000";
            }
            else
            {
                newCol.Formula = "[emissions] / 1000000";
            }
            // Second notation-key button, on the Gg column. It offers NE, which applies to the
            // emission factor.
            myEditor = new EditorWithText();
            myButton = new EditorButton();
            myButton.Appearance.Image = Resources.NotationKey;
            myButton.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            myEditor.ButtonsRight.Add(myButton);
            newCol.Editor = myEditor;
            newCol.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            // UltraUtilities adds its action button columns under the fDoc group. The
            // documentation column is then hidden, so it is not shown.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Both key columns stay in the data but are hidden. Their state is shown through the
            // icons, tooltips and locked cells set in InitializeRow.
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            //Summaries (footers)
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            // and set it's display format...
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            // Each footer total sums its column over all rows. The plain {0} format shows the bare
            // value without any summary label text.
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            // and set it's display format...
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            // and set it's display format...
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";
            // The footer caption is looked up by the grid control itself, and changeDynamicTexts
            // sets it again after a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixes the label height of the colA group at 100, leaving its width unset.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// Runs for new rows, for changed rows and on Rows.Refresh. Activation, icons, tooltips and
        /// column errors are reset first so that a cleared notation key leaves nothing stale
        /// behind.
        /// </summary>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            e.Row.Cells["produced"].Activation = Activation.AllowEdit;
            e.Row.Cells["produced"].Appearance.Image = null;
            e.Row.Cells["produced"].ToolTipText = "";
            e.Row.Cells["emission_factor"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            //>>>>>>>>>  Data validation
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // The cast requires the grid to be bound to DataTable rows through a DataView. Empty
            // strings clear any error set by an earlier pass.
            drv.Row.SetColumnError("produced", "");
            drv.Row.SetColumnError("emission_factor", "");

            // Both key columns must hold strings, with an empty string meaning that no key is set.
            // A DBNull value would fail the cast.
            String aNK = (String)e.Row.Cells["a_nk"].Value;
            String eNK = (String)e.Row.Cells["e_nk"].Value;

            // With no activity key, or with C, values are still expected, so missing entries are
            // flagged.
            if(aNK == "" || aNK == "C")
            {
                //Missing value check produced
                if (e.Row.Cells["produced"].Value == System.DBNull.Value)
                    drv.Row.SetColumnError("produced", MissingValue);

                //Missing value check emission_factor
                if (e.Row.Cells["emission_factor"].Value == System.DBNull.Value && eNK == "")
                    drv.Row.SetColumnError("emission_factor", MissingValue);

                // Example: with aNK C, production 500, an empty factor and eNK NE, no error is set
                // and produced only gets the C icon with the Confidential tooltip.
                if (aNK == "C")
                {
                    e.Row.Cells["produced"].Appearance.Image = Resources.c;
                    e.Row.Cells["produced"].ToolTipText = Confidential;
                }
            }
            else
            {
                //If aNK = NO or IE then only aNK show in grid
                if (aNK == "IE")
                {
                    // No missing-value errors are set under IE or NO, because the activity key
                    // handler clears both values when it sets either key.
                    e.Row.Cells["produced"].Appearance.Image = Resources.ie;
                    e.Row.Cells["produced"].ToolTipText = IncludedElsewhere;
                }
                else if (aNK == "NO")
                {
                    e.Row.Cells["produced"].Appearance.Image = Resources.no;
                    e.Row.Cells["produced"].ToolTipText = NotOccuring;
                }

                //Disable cell emi_fac input when NK is on
                e.Row.Cells["emission_factor"].Activation = Activation.ActivateOnly;
                // ActivateOnly keeps these cells selectable but not editable.
                e.Row.Cells["emissions_gg"].Activation = Activation.ActivateOnly;
            }
            // Checked after the activity branch because NE is independent of it. The activity
            // handler clears e_nk when IE or NO is set, so both keys are not expected together.
            if (eNK == "NE")
            {
                //Disable cell emi_fac input when NK is on
                e.Row.Cells["emission_factor"].Activation = Activation.ActivateOnly;
                // The NE icon goes on the Gg column, where the NE button is, rather than on the
                // cleared factor cell.
                e.Row.Cells["emissions_gg"].Appearance.Image = Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
            }
            //<<<<<<  DataValidation
        }
        #endregion

        #region --- NK handlers ---
        /// <summary>
        /// All localized text goes through Data4UC. The int overload fetches text by id, and the
        /// Control overload fetches text keyed by the given control.
        /// </summary>
        private String getText(int id)
        {
            return Data4UC.getText(id);
        }

        private String getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Lets the user set the activity notation key. IE and NO replace the data, while C only
        /// marks it.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // A new dialog is created for each click, offering only the three activity keys.
            FormNotationKey frm = new FormNotationKey();
            frm.NkList.Add("IE");
            frm.NkList.Add("C");
            frm.NkList.Add("NO");
            
            // Shown modally and owned by this panel, so the handler blocks until the dialog
            // closes.
            frm.ShowDialog(this);
            // Cancel or close leaves the row unchanged.
            if (frm.DialogResult != DialogResult.OK)
                return;

            // OK with nothing selected clears the key. Values cleared earlier are not restored.
            if (frm.SelectedNotationKey == null)
                grid2B8f.ActiveRow.Cells["a_nk"].Value = "";
            else
            {
                if ((frm.SelectedNotationKey.NotationKeyAbbreviation == "IE") || (frm.SelectedNotationKey.NotationKeyAbbreviation == "NO"))
                {
                    // produced must be cleared before a_nk becomes IE or NO. After that,
                    // BeforeCellUpdate cancels any change to produced.
                    grid2B8f.ActiveCell.CancelUpdate();
                    // Discards the uncommitted edit in the produced cell so it is not written back
                    // over the cleared value.
                    grid2B8f.ActiveRow.Cells["produced"].CancelUpdate();
                    grid2B8f.ActiveRow.Cells["produced"].Value = System.DBNull.Value;//produced
                    grid2B8f.ActiveRow.Cells["emission_factor"].Value = System.DBNull.Value;

                    // Example: a row with production 500 and factor 1.5 set to NO ends with both
                    // cells empty, a_nk NO and e_nk empty.
                    grid2B8f.ActiveRow.Cells["a_nk"].Value = frm.SelectedNotationKey.NotationKeyAbbreviation;
                    // e_nk is cleared with IE and NO, so NE never stays on a row without activity
                    // data.
                    grid2B8f.ActiveRow.Cells["e_nk"].Value = "";

                }
                else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "C")
                {
                    // C keeps production, factor and e_nk as they are.
                    grid2B8f.ActiveRow.Cells["a_nk"].Value = "C";
                }
            }
        }

        /// <summary>
        /// NE clears only the factor. Production and the activity key are kept.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Offers only NE, which applies to the factor and not to the activity data.
            FormNotationKey frm = new FormNotationKey();
            frm.NkList.Add("NE");

            frm.ShowDialog(this);
            if (frm.DialogResult != DialogResult.OK)
                return;

            // OK with nothing selected clears only e_nk. A factor cleared by an earlier NE is not
            // restored.
            if (frm.SelectedNotationKey == null)
                grid2B8f.ActiveRow.Cells["e_nk"].Value = "";
            else
            {
                if (frm.SelectedNotationKey.NotationKeyAbbreviation == "NE")
                {
                    // Once e_nk is NE, InitializeRow no longer flags the empty factor as missing
                    // and locks the factor cell.
                    grid2B8f.ActiveRow.Cells["emission_factor"].Value = System.DBNull.Value; //emi_fac
                    grid2B8f.ActiveRow.Cells["e_nk"].Value = "NE";
                }
            }
        }
        #endregion



        /// <summary>
        /// Acts only on dropdown-backed cells, which here means proc_type.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            // ValueListResolved covers a value list set on the cell or inherited from its column,
            // which here is the proc_type column.
            if (!(e.Cell.ValueListResolved is UltraDropDown))
                return;

            // ddn.ActiveRow is the dropdown row that was just picked, and its total column is read
            // below.
            UltraDropDown ddn = (UltraDropDown)e.Cell.ValueListResolved;

            //Checking only unsaved rows
            if (UltraUtilities.DefaultExists(e.Cell) == true)
            {
                // The warning is the cell text followed by localized text 1577, with localized
                // text 122 as the title. The factor cell is left unchanged.
                MessageBox.Show(e.Cell.Text + " " + getText(1577), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else
            {
                // Always copies the total column of the picked row, even for CO2, where primary
                // and secondary feedstock values are also shown.
                e.Cell.Row.Cells["emission_factor"].Value = ddn.ActiveRow.Cells["total"].Value;
            }
        }
   
        private void grid2B8f_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit is not checked, so Escape always works.
            if (e.CancellingEditOperation)
                return;

            //Duplicity Check for CarbonBlackProductionConfiguration
            if (Grid.ActiveCell.Column.Key == "proc_type")
            {
                // Grid.ActiveCell is the proc_type cell being left. The helper receives e so that
                // it can decide about duplicate process values before the edit ends.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
            }
        }
        #region --- ChangeText metodes ---
        /// <summary>
        /// Legend labels get a trailing colon and space, and the delete button gets trailing dots,
        /// added here around the text that was looked up.
        /// </summary>
        private void changeStaticTexts()
        {           
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            // The gas label and the time-series button use numeric ids rather than lookups by
            // control.
            lblGas.Text = getText(247);

            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);          
            btnTSEntry.Text = getText(1242);
        }
        /// <summary>
        /// Can run before either grid has been bound, hence the checks on layout, bands, groups and
        /// columns.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null) && (Grid.DisplayLayout.Bands.Count > 0) &&
                   (Grid.DisplayLayout.Bands[0].Groups != null) && (Grid.DisplayLayout.Bands[0].Groups.Count > 0))
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if ((Grid.Rows != null) && (Grid.Rows.Count > 0))
                {
                    // Re-fires InitializeRow so tooltips and missing-value messages pick up the
                    // new language.
                    Grid.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);
                }

                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null) && (Grid.DisplayLayout.Bands.Count > 0))
                {
                    // The footer caption is set again here, because grid_InitializeLayout sets it
                    // only when the layout is built.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            // Header and column captions are checked separately, so each updates as soon as its
            // collection exists. Unlike Grid, EmissionFactors itself is not null-checked.
            if ((EmissionFactors.DisplayLayout != null) && (EmissionFactors.DisplayLayout.Bands != null) && (EmissionFactors.DisplayLayout.Bands.Count > 0) &&
                (EmissionFactors.DisplayLayout.Bands[0].Groups != null) && (EmissionFactors.DisplayLayout.Bands[0].Groups.Count > 0))
            {
                setEFHeaderTexts(EmissionFactors.DisplayLayout.Bands[0].Groups);
            }
            if ((EmissionFactors.DisplayLayout != null) && (EmissionFactors.DisplayLayout.Bands != null) && (EmissionFactors.DisplayLayout.Bands.Count > 0) &&
                (EmissionFactors.DisplayLayout.Bands[0].Columns != null) && (EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0))
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// col1 is checked before use, while colA to colD are expected to exist whenever the group
        /// collection is not empty.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            if (gc["col1"] != null)
            {
                gc["col1"].Header.Caption = ProcessType;
            }

            gc["colA"].Header.Caption = Produced;
            gc["colB"].Header.Caption = EmissionFactor;
            gc["colC"].Header.Caption = Emissions;
            gc["colD"].Header.Caption = EmissionsGg;
        }

        private void setEFHeaderTexts(GroupsCollection gc)
        {
            // Any other gas leaves the caption unchanged.
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                gc["grp2"].Header.Caption = EFValueCO2;
            }
            else if (Data4UC.SelectedGas.Formulae == "CH4")
            {
                gc["grp2"].Header.Caption = EFValueCH4;
            }

        }

        /// <summary>
        /// Expects the factor table to have process, fs_prim, fs_sec and total columns. Columns
        /// hidden for CH4 still get captions.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["process"].Header.Caption = ProcessConfiguration ;
            cc["fs_prim"].Header.Caption = PrimaryFeedstock;
            cc["fs_sec"].Header.Caption = SecondaryFeedstock;
            cc["total"].Header.Caption = Total ;
        }
        #endregion

        #region --- IGasControl members ---
        public event System.EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Raised only from cbxGas_SelectionChangeCommitted, with the newly committed gas, before
        /// the dropdown is rebound.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        /// <summary>
        /// Casts the selected combo item. It is null when nothing is selected.
        /// </summary>
        public Gas SelectedGas
        {
            get { return (Gas)cbxGas.SelectedItem; }
        }
        #endregion --- IGasControl memers ---

        #region --- Event handlers ---
        /// <summary>
        /// The combo lists only CO2 and CH4, in that order, matched on Formulae.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            //Init gas
            BindingSource bs = new BindingSource();

            Data4UC.MngGas.LoopAndExecute("Formulae", gas =>
            {
                bs.Add(gas);
            }, new[]
            {
                new object[] {"CO2"},
                new object[] {"CH4"}
            }
            );                
            // Setting DataSource on a non-empty list selects its first item, CO2, without raising
            // SelectionChangeCommitted.
            cbxGas.DataSource = bs;
            // The combo shows FullName, while SelectedItem and SelectedValue stay the whole Gas
            // object.
            cbxGas.DisplayMember = "FullName";
        }

        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // No ValueMember is set, so SelectedValue is the Gas object itself. It is null when
            // nothing is selected.
            Gas g = (Gas)cbxGas.SelectedValue;
            if (g == null)
                return;

            // Any other gas leaves lblSheet with its previous text.
            switch (g.Formulae)
            {
                case "CO2":
                    lblSheet.Text = "CO2 Emissions from Carbon Black Production";
                    break;
                case "CH4":
                    lblSheet.Text = "CH4 Emissions from Carbon Black Production";
                    break;
            }

            // Raised before the rebind. Both layout handlers read Data4UC.SelectedGas, not this
            // combo.
            raiseSelectedGasChanged(g);
            // Clearing first forces a fresh bind, so InitializeLayout rebuilds groups and hidden
            // columns for the new gas even if the same table instance is returned.
            EmissionFactors.DataSource = null;
            // The factor table is requested for the current IPCC category code and the gas id.
            // SelectedGas reads the same combo item as g.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() 
            {
                IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, 
                GasId = SelectedGas.Id 
            });
            // Rows are filled after the dropdown is bound, so proc_type values can resolve against
            // it.
            Data4UC.FillData(this);

        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog receives this panel and the shared worksheet, and it is shown modally.
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);

            // Reloads the panel so rows reflect changes made in the time-series dialog.
            OnUCActivate();
        }
        #endregion

        #region --- Component Designer generated code ---

        /// <summary>
        /// Disposes the designer components. Distributor handlers are removed in OnUCDeactivate,
        /// not here.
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
        /// Builds the control tree and wires the Load handler and the grid's five event handlers.
        /// btnRowSave starts disabled and hidden, and btnDelSelRows starts disabled.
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
            this.grid2B8f = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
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
            ((System.ComponentModel.ISupportInitialize)(this.grid2B8f)).BeginInit();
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
            this.gbxData.Controls.Add(this.grid2B8f);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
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
            this.btnTSEntry.Location = new System.Drawing.Point(473, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 48;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // grid2B8f
            // 
            this.grid2B8f.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid2B8f.DisplayLayout.Appearance = appearance1;
            this.grid2B8f.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2B8f.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid2B8f.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2B8f.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2B8f.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid2B8f.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid2B8f.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.grid2B8f.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2B8f.Location = new System.Drawing.Point(6, 35);
            this.grid2B8f.Name = "grid2B8f";
            this.grid2B8f.Size = new System.Drawing.Size(743, 241);
            this.grid2B8f.TabIndex = 26;
            this.grid2B8f.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2B8f.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2B8f.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_CellListSelect);
            this.grid2B8f.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2B8f_BeforeExitEditMode);
            this.grid2B8f.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid2B8f_BeforeCellUpdate);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 276);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 276);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 24;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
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
            this.btnRowSave.Location = new System.Drawing.Point(140, 276);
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
            this.lblCategory.Size = new System.Drawing.Size(308, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Chemical Industry - Petrochemical and Carbon Black Production";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(266, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "CO2 and CH4 Emissions from Carbon Black Production";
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
            // ucTP2B8f
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2B8f";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2B8f)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }

}
