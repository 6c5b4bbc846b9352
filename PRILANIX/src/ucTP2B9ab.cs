/*
 * Shows a data-entry worksheet for IPCC codes 2.B.9.a and 2.B.9.b. Each grid row holds a product
 * type, a gas, a produced amount and an emission factor, and cell formulas derive emissions in kg
 * and Gg. The host assigns Data4UC and then calls OnUCActivate. That call fills the gas and
 * emission-factor drop-downs and has Data4UC fill the grid. Notation keys in the hidden a_nk and
 * e_nk columns, written by two editor-button dialogs, decide in grid_InitializeRow which cells are
 * editable and which icons and error marks appear. Row activation raises SelectedGasChanged, and
 * language and colour-scheme events re-run the caption and style setup.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Shared;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet control reached through three interfaces. All captions, header texts and data come
    /// through Data4UC, so every text property below needs Data4UC to be assigned before the grid
    /// lays itself out or a language event arrives.
    /// </summary>
    public class ucTP2B9ab : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Drop-down created in the constructor rather than by the designer. It serves as the value
        /// list of the emission_factor column, and OnUCActivate rebinds it to the current
        /// category's factor table.
        /// </summary>
        private UltraDropDown emissionFactors;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Exposed through Initialization; it is true only while OnUCActivate refills the
        /// drop-downs and grid, and false otherwise.
        /// </summary>
        private Boolean initialization;
        /// <summary>
        /// Backing delegate for SelectedGasChanged; the event's add and remove accessors change it
        /// only through the compare-exchange loops further down.
        /// </summary>
        private EventHandler<GasArgs> selectedGasChanged;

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
        private Button btnUncertainties;
        private Button btnDelSelRows;
        private UltraGrid grid2B9ab;
        private UltraDropDown uddGas;
        private Button btnTSEntry;

        //-----
        // serves for refreshing of multilanguage captions
        private IEventDistributor EventDistributor { get; set; }

        //-----
        public ucTP2B9ab(IEventDistributor eventDistributor)
        {
            // Designer controls must exist before anything below touches them or the event
            // handlers can run.
            InitializeComponent();
            Initialization = false;

            //-----
            // serves for refreshing of multilanguage captions
            EventDistributor = eventDistributor;

            // The layout handler is attached before any DataSource is set, so the formatting in
            // EmissionFactors_InitializeLayout applies when OnUCActivate first binds the factor
            // table.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            //-----
            // register event receivers
            this.EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;
            // These subscriptions stay active until OnUCDeactivate removes them; until then every
            // language or colour-scheme change re-runs the handlers below.
            this.EventDistributor.LanguageChanged += this.OnLanguageChanged;
        }

        //-----
        // serves for refreshing of multilanguage captions
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static captions of labels, group boxes and buttons are refreshed first. Then come
            // grid headers, row error texts and drop-down headers, which depend on the grid
            // already having a layout.
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        //-----
        // serves for refreshing of multilanguage captions
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Each target is null-checked because a colour-scheme event can arrive before the grid
            // or drop-downs are built or bound.
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
            if (this.EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
            }
            if (this.uddGas != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.uddGas, e);
            }
        }

        //-----
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value member are both ef_value, so picking a row writes the factor
            // number itself into the emission_factor cell rather than a key.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Two header lines give room for the captions, which are built with an
            // Environment.NewLine between the text and the unit.
            e.Layout.Bands[0].ColHeaderLines = 2;

            // The technology and ef_value columns are looked up by key, so the table returned by
            // GetEFTable must contain both.
            e.Layout.Bands[0].Columns["technology"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["technology"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["technology"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["technology"].Width = 250;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            // setEFColumnTexts writes EFValue into this same header right afterwards, so the
            // caption that ends up shown is EFValue.
            e.Layout.Bands[0].Columns["ef_value"].Header.Caption = EmissionFactor;  // multi-language support
            //-----------------------------------
            // set grid header texts
            this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            //-----------------------------------

            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);  // color sheme support
        }

        //-----
        public void OnUCActivate()
        {
            // Initialization stays true for the whole refill. Gases are loaded first so the gas_id
            // value list can show names when FillData binds the rows.
            Initialization = true;
            this.filluddGas();
            // The old factor source is cleared before the table for the selected category's IPCC
            // code is bound.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode });
            Data4UC.FillData(this);
            Initialization = false;
            // The gas drop-down gets the current colour scheme after its new table is bound.
            UltraUtilities.ApplyStyle2Grid(this.uddGas, null);  // color sheme support
        }

        //-----
        public void OnUCDeactivate()
        {
            // remove event receivers
            this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
            // After this the control no longer follows language or colour-scheme changes, and
            // OnUCActivate does not subscribe again.
            this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
        }

        //-----
        #region IWorksheetUC Members

        public Boolean Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Replacing the drop-down through this setter drops the InitializeLayout handler and the
        /// formatting that the constructor attached to the first instance.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get { return grid2B9ab; }
        }
        
        /// <summary>
        /// The designer creates this button hidden and disabled; SetControls changes only its
        /// Enabled state.
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// The designer creates this button disabled, and nothing in this class enables it.
        /// </summary>
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }
        
        /// <summary>
        /// Every getText call, the gas manager and the factor table come through this object, so it
        /// must be set before OnUCActivate or any header text is built.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        // *** pouzito v UC_1A3b na urceni gridu, do ktereho se importuje
        public String Sector
        {
            get { return lblSector.Text; }
        }

        // *** pouzito v UC_1A3b 
        public String Category
        {

            get { return this.lblCategory.Text; }
            // The value is trimmed before it is shown; a null value throws at Trim.
            set { this.lblCategory.Text = value.Trim(); }
        }

        // *** pouzito v UC_1A3b 
        public String Sheet
        {
            get { return lblSheet.Text; }
        }

        // *** nepouzito
        public String SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        //-----
        // texty pro sloupce a pouzivane v kodu
        // use getText() operation instead of this operation
        private String Remark
        {
            // The number is an id looked up through Data4UC.getText, so the text follows the
            // current language.
            get { return this.getText(144); }
        }

        // use getText() operation instead of this operation
        private String NK
        {
            get { return this.getText(202); }
        }

        // use getText() operation instead of this operation
        private String MissingValue
        {
            get { return this.getText(166); }
        }

        // use getText() operation instead of this operation
        private String NotEstimated
        {
            get { return this.getText(214); }
        }

        // redundant operation
        private String Uncertainties
        {
            get { return this.getText(174); }
        }
        /// <summary>
        /// The header text depends on which of the two IPCC codes is selected; any other code
        /// yields an empty caption.
        /// </summary>
        private String ProdType
        {
            get
            {
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.B.9.a")
                {
                    return this.getText(303);
                }
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.B.9.b")
                {
                    return this.getText(304);
                }
                return "";
            }
        }

        private String GasEmitted
        {
            get { return this.getText(305); }        
        }

        private String Produced
        {
            get
            {
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.B.9.a")
                {
                    // Argument {1} comes first: with text T the caption is "T", a line break, then
                    // "(kg)".
                    return String.Format("{1}{0}(kg)", Environment.NewLine, this.getText(306));
                }
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.B.9.b")
                {
                    return String.Format("{1}{0}(kg)", Environment.NewLine, this.getText(307));
                }
                return "";
            }
        }

        private String EmissionFactor
        {
            get
            {
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.B.9.a")
                {
                    // The layout is the text for id 220, a line break, then the two looked-up unit
                    // texts in parentheses separated by "/". The 2.B.9.b branch differs only in
                    // its first unit id.
                    return String.Format("{1}{0}({2}/{3})", Environment.NewLine, this.getText(220), this.getText(309), this.getText(308));
                }
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.B.9.b")
                {
                    return String.Format("{1}{0}({2}/{3})", Environment.NewLine, this.getText(220), this.getText(310), this.getText(308));
                }
                return "";
            }
        }

        private String Emissions
        {
            // Same text as EmissionsGg but labelled in kg; it heads column C.
            get { return String.Format("{1}{0}(kg)", Environment.NewLine, this.getText(311)); }           
        }

        private String EmissionsGg
        {
            // Heads column D, whose formula divides C by 1000000 (1 Gg = 10^6 kg).
            get { return String.Format("{1}{0}(Gg)", Environment.NewLine, this.getText(311)); }
        }

        // use getText() operation instead of this operation
        private String IncludedElsewhere
        {
            get { return this.getText(237); }
        }

        // use getText() operation instead of this operation
        private String Confidential
        {
            get { return this.getText(238); }
        }

        // use getText() operation instead of this operation
        private String NotOccuring
        {
            get { return this.getText(239); }
        }
        //-----
        // nove - texty pro EmissionFactors ultradropdown
        private String Technology
        {
            get { return this.getText(539); }
        }
        private String EFValue
        {
            // Header of the drop-down's ef_value column: the id 220 text, a line break, then the
            // id 540 text in parentheses.
            get { return String.Format("{1}{0}({2})", Environment.NewLine, this.getText(220), this.getText(540)); }
        }

        //-----
        #endregion
        #region Grid Methods

        //-----
        private void grid2B9ab_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // The a_nk cell must hold a string, because casting DBNull.Value to String throws.
            String ank = (String)e.Cell.Row.Cells["a_nk"].Value;
            // When the activity key is IE or NO, any update to produced is cancelled, including
            // typing. grid_InitializeRow leaves that cell editable, so this is what keeps it
            // blank.
            if (e.Cell.Column.Key == "produced")
            {
                if (ank == "IE" || ank == "NO")
                {
                    e.Cancel = true;
                }
            }
        }

        //-----
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // RowsAndCells makes the SetColumnError messages set in grid_InitializeRow show up as
            // error marks on cells and rows.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            // nastaveni automatickeho velikosti radku podle obsahu
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            //-----
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Column headers are hidden, and the header is instead built from nested groups. The
            // outer group shows a letter or blank, the middle group shows the language-dependent
            // caption, the inner group shows a formula text, and the real columns sit inside the
            // inner group.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
        
            //-----
            // vytvoreni vyrazu pro hlavicku
            e.Layout.Bands[0].Groups.Add("grpProdType", "");
            e.Layout.Bands[0].Groups.Add("grpGas", "");
            // The letters A to D are the names used in the formula captions "C = A * B" and "D = C
            // / 10^6" set further down.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // setGridHeaderTexts later writes these col* captions again by key, so a renamed key
            // must change in both places.
            e.Layout.Bands[0].Groups.Add("colProdType", this.ProdType);
            e.Layout.Bands[0].Groups["colProdType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpProdType"];

            e.Layout.Bands[0].Groups.Add("colGas", this.GasEmitted);
            e.Layout.Bands[0].Groups["colGas"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGas"];

            e.Layout.Bands[0].Groups.Add("colA", this.Produced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", this.EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", this.Emissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", this.EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Innermost groups: only fC and fD carry text, the formula behind their column.
            e.Layout.Bands[0].Groups.Add("fProdType", "");
            e.Layout.Bands[0].Groups["fProdType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colProdType"];

            e.Layout.Bands[0].Groups.Add("fGas", "");
            e.Layout.Bands[0].Groups["fGas"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colGas"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            //-----
            // skryti neviditelnych sloupcu
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
          
            //-----
            // vytvoreni sloupcu do grupy pro produkt
            e.Layout.Bands[0].Columns["prod_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fProdType"];
            e.Layout.Bands[0].Columns["prod_type"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["prod_type"].Width = 150;

            //-----
            // vytvoreni sloupcu pro grupu plynu
            e.Layout.Bands[0].Columns["gas_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fGas"];
            // The gas cell stores gas_id and, through uddGas, shows the gas_full_name chosen in
            // uddGas_InitializeLayout.
            e.Layout.Bands[0].Columns["gas_id"].ValueList = uddGas;
            e.Layout.Bands[0].Columns["gas_id"].Width = 150;

            //-----
            // vytvoreni sloupcu pro grupu A
            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Right;
            //-----
            // zde je vytvoren textovy editor s buttonem
            // ktery otevre dialog notation key pro produced
            EditorWithText ew = new EditorWithText();
            // The editor button on produced opens grid_Activity_NK_Click, which sets the activity
            // key for the active row.
            EditorButton eb = new EditorButton();
            eb.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            eb.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            ew.ButtonsRight.Add(eb);
            //-----
            e.Layout.Bands[0].Columns["produced"].Editor = ew;
            e.Layout.Bands[0].Columns["produced"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // MinValue 0 keeps negative produced amounts from being accepted.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;

            //-----
            // vytvoreni sloupcu pro grupu B
            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].Tag = "ef_value";
            // Values come from the EmissionFactors drop-down, whose value member writes the
            // ef_value number into this cell.
            e.Layout.Bands[0].Columns["emission_factor"].ValueList = EmissionFactors;
            // zarovnani obsahu sloupce do praveho okraje
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            //-----
            // vytvoreni sloupcu do grupy C
            UltraGridColumn col;
            // emissions is an unbound column added here and exists only in the grid, not in the
            // bound table.
            col = e.Layout.Bands[0].Columns.Add("emissions");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            col.CellAppearance.BackColor = Color.LightGreen;
            col.CellAppearance.TextHAlign = HAlign.Right;
            // Example: produced 2000 and emission_factor 0.5 give emissions 1000 (kg).
            col.Formula = "[produced] * [emission_factor]";
            
            //-----
            // vytvoreni sloupcu do grupy D
            col = e.Layout.Bands[0].Columns.Add("emissions_gg");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            col.CellAppearance.BackColor = Color.LightGreen;
            col.CellAppearance.TextHAlign = HAlign.Right;
            // Continuing the example: 1000 / 1000000 = 0.001, shown as Gg.
            col.Formula = "[emissions] / 1000000";

            //-----
            // zde je vytvoren textovy editor s buttonem
            // ktery otevre dialog notation key pro emissions
            ew = new EditorWithText();
            // col now refers to emissions_gg, so this NE-key button is placed on the Gg column,
            // not on emissions.
            eb = new EditorButton();
            eb.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            eb.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            ew.ButtonsRight.Add(eb);
            //-----
            // vytvoreni ew jako editoru pro emissions
            col.Editor = ew;
            col.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            //-----
            // vytvoreni ikonkoveho sloupce a prirazeni do grupy documentation
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // CreateActionButtons places its buttons into the fDoc group; the documentation column
            // must exist, and it is then hidden from view.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            //-----
            // skryti neviditelnych sloupcu
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            // The key columns stay in the row data for grid_InitializeRow and the dialogs to read
            // and write, but are never shown.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            //-----
            // definice souctovych polozek pod sloupci
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            // A display format of "{0}" shows the plain sum with no label text.
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            // This footer caption is language-dependent and is set again in changeDynamicTexts.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            // nastaveni global color sheme
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            //-----
            // minimalni vyska pro skupinu bandu Produced
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }

        //-----
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            //-----
            // nastaveni defaultniho stavu u produced a emision_factor jako bunky pro editaci
            e.Row.Cells["produced"].Activation = Activation.AllowEdit;
            // odstraneni ikonek pro hodnoty uncertainties a ActivityDataButton
            e.Row.Cells["produced"].Appearance.Image = null;
            // Icons, tooltips, activation and errors are reset first because InitializeRow runs
            // again for every refresh. Without the reset, an icon left over from an earlier key
            // would stay after the key changes.
            e.Row.Cells["produced"].ToolTipText = "";
            e.Row.Cells["emission_factor"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            // odstraneni ikonek pro hodnoty uncertainties a ActivityDataButton
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            //-----
            // odstraneni DataErrorInfo v radku
            DataRowView drv = (DataRowView)e.Row.ListObject;
            // Errors live on the underlying DataRow, and an empty string clears them before the
            // checks below decide whether to set them again.
            drv.Row.SetColumnError("produced", "");
            drv.Row.SetColumnError("emission_factor", "");
            
            //-----
            // seditnuti editacnich prvku podle toho, jaka je hodnota akt. promenne
            String ank = (String)e.Row.Cells["a_nk"].Value;
            // e_nk is cast the same way as a_nk, so it also must not be DBNull.
            String enk = (String)e.Row.Cells["e_nk"].Value;

            //-----
            // akt. promenna se neocnuje nebo se ocnuje hodnotou C
            // pole production a emission_factor jsou editovatelna
            if (ank == "" || ank == "C")
            {
                //-----
                // vyhozeni hlasky, pokud chybi hodnota produkce
                if (e.Row.Cells["produced"].Value == DBNull.Value)
                {
                    // Example: a_nk "" and produced empty mark produced with MissingValue; a_nk
                    // "C" and produced empty does the same and also shows the C icon.
                    drv.Row.SetColumnError("produced", MissingValue);
                }
                //-----
                // vyhozeni hlasky, pokud chybi EF, musi se jednat o EF a ne kopii
                if (e.Row.Cells["emission_factor"].Value == DBNull.Value && enk == "")
                {
                    // A missing factor counts as an error only while no emissions key is set; with
                    // e_nk "NE" an empty factor is expected.
                    drv.Row.SetColumnError("emission_factor", MissingValue);
                }
                //-----
                // pokud se neznamy aktivity promenna musi se nastavit ikonka a poznamka
                if (ank == "C")
                {
                    // The C key keeps both produced and the factor editable, and only adds the
                    // icon and tooltip.
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["produced"].ToolTipText = this.Confidential;
                }
            }
            else
            {
                //-----
                // pro akt. promenne IE nebo NO
                if (ank == "IE")
                {
                    // IE and NO each get their own icon and tooltip. Any other non-empty, non-C
                    // value reaches the lock below with no icon.
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["produced"].ToolTipText = this.IncludedElsewhere;
                }
                else if (ank == "NO")
                {
                    e.Row.Cells["produced"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["produced"].ToolTipText = this.NotOccuring;
                }
                // nastaveni pro nepovolenou editaci emission factoru a emisnich nekilogramu
                e.Row.Cells["emission_factor"].Activation = Activation.NoEdit;
                // produced stays AllowEdit here; updates to it are blocked in
                // grid2B9ab_BeforeCellUpdate instead.
                e.Row.Cells["emissions_gg"].Activation = Activation.NoEdit;
            }
            //-----
            // dalsi kontrolou je notatione key u emisi
            if (enk == "NE")
            {
                // u nekg se nahazuje odpovidajici informace eticky ani poznamka
                // jenom takova ikonka a EF je cell readonly
                e.Row.Cells["emission_factor"].Activation = Activation.NoEdit;
                // NE locks the factor even when the activity key is "" or C, and marks the Gg
                // column instead of showing an error.
                e.Row.Cells["emissions_gg"].Appearance.Image = Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = this.NotEstimated;
            }
        }

        //-----
        private void grid2B9ab_CellListSelect(object sender, CellEventArgs e)
        {
            // Only a gas cell with an existing default triggers the warning; the warning does not
            // undo the selection.
            if (e.Cell.Column.Key == "gas_id" && UltraUtilities.DefaultExists(e.Cell))
            {
                MessageBox.Show(String.Format("{0} {1}", e.Cell.Text, this.getText(1577)), this.getText(122),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        //-----
        private void grid2B9ab_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // An edit the user is cancelling skips the duplicate check because no value will be
            // committed.
            if (e.CancellingEditOperation)
            {
                return;
            }

            // Only prod_type and gas_id are checked for duplicates, which makes that pair the
            // row's identity. ActiveCell must be set while edit mode is being left.
            if (this.Grid.ActiveCell.Column.Key == "prod_type" || this.Grid.ActiveCell.Column.Key == "gas_id")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
            }
        }

        //-----
        #endregion
        #region Helper Methods

        // ***
        private String getText(Int32 id)
        {
            // Both overloads forward to Data4UC; the Int32 version looks texts up by number, the
            // Control version by the control itself.
            return Data4UC.getText(id);
        }

        private String getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        // *** urceni, zda bude mozne ulozit zaznam i hodnoty
        public void SetControls(Boolean enabled)
        {
            // Only the save button is affected; the grid's editability is not changed.
            this.btnRowSave.Enabled = enabled;
        }

        //-----
        #endregion
        #region Notation Key Dialogs

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The activity dialog offers IE, C and NO; the emissions dialog below offers only NE.
            FormNotationKey nkf = new FormNotationKey();
            nkf.NkList.Add("IE");
            nkf.NkList.Add("C");
            nkf.NkList.Add("NO");
            nkf.ShowDialog(this);
            // Closing the dialog with anything but OK leaves the row unchanged.
            if (nkf.DialogResult != DialogResult.OK)
            {
                return;
            }

            // OK with no key selected clears a_nk but keeps the current produced and factor
            // values.
            if (nkf.SelectedNotationKey == null)
            {
                this.grid2B9ab.ActiveRow.Cells["a_nk"].Value = "";
            }
            else
            {
                if (nkf.SelectedNotationKey.NotationKeyAbbreviation == "IE" || nkf.SelectedNotationKey.NotationKeyAbbreviation == "NO")
                {
                    // ActiveCell is the produced cell whose button opened the dialog. Cancelling
                    // its edit first keeps the old typed text from reappearing once the cell
                    // leaves edit mode.
                    this.grid2B9ab.ActiveCell.CancelUpdate();
                    //-----
                    // nulovani hodnot pro produced a prislusnou cell
                    this.grid2B9ab.ActiveRow.Cells["produced"].CancelUpdate();
                    // produced is cleared before a_nk is written. Done the other way round,
                    // grid2B9ab_BeforeCellUpdate would see IE or NO already and cancel this
                    // update.
                    this.grid2B9ab.ActiveRow.Cells["produced"].Value = DBNull.Value;
                    this.grid2B9ab.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                    //-----
                    this.grid2B9ab.ActiveRow.Cells["a_nk"].Value = nkf.SelectedNotationKey.NotationKeyAbbreviation;
                    // e_nk is cleared too, so an earlier NE does not stay on a row whose factor
                    // has just been emptied.
                    this.grid2B9ab.ActiveRow.Cells["e_nk"].Value = "";
                }
                else if (nkf.SelectedNotationKey.NotationKeyAbbreviation == "C")
                {
                    // C only records the key; produced and the factor keep their values.
                    this.grid2B9ab.ActiveRow.Cells["a_nk"].Value = "C";
                }
            }
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey nkf = new FormNotationKey();
            nkf.NkList.Add("NE"); 
            nkf.ShowDialog(this);
            if (nkf.DialogResult != DialogResult.OK)
            {
                return;
            }

            if (nkf.SelectedNotationKey == null)
            {
                // OK with no key clears e_nk and leaves the factor empty if NE had emptied it.
                this.grid2B9ab.ActiveRow.Cells["e_nk"].Value = "";
            }
            else
            {
                if (nkf.SelectedNotationKey.NotationKeyAbbreviation == "NE")
                {
                    // The factor is emptied first so the row holds no factor alongside the NE key;
                    // grid_InitializeRow then locks that cell.
                    this.grid2B9ab.ActiveRow.Cells["emission_factor"].Value = DBNull.Value;
                    this.grid2B9ab.ActiveRow.Cells["e_nk"].Value = "NE";
                }
            }
        }
        //-----
        #endregion

        #region multi-language support

        // *** multi-language support
        private void changeStaticTexts()
        {
            // Texts are looked up by control. Legend labels get ": " appended and the delete
            // button gets "...".
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));

            this.gbxData.Text = this.getText(this.gbxData);

            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnDelSelRows.Text = String.Format("{0}...", this.getText(this.btnDelSelRows));
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            // This button's text comes from a numeric id rather than from the control.
            this.btnTSEntry.Text = this.getText(1242);  // Time series data entry...
        }

        // *** multi-language support
        // *** nastaveni novych popisku pro sloupce
        private void changeDynamicTexts()
        {
            //-----
            // refresh grid
            if (this.Grid != null)
            {
                //-----
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // set language dependent grid header 
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                //-----
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // update data in rows -> set language dependent error messages for rows
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                //-----
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    // Each block checks the layout first, because a language change can arrive
                    // before the grid was ever bound.
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }

            //-----
            // refresh ultradropdown ef
            // ultradropdown ef je diky selected row nepatrny
            if (this.EmissionFactors.DisplayLayout != null &&
                this.EmissionFactors.DisplayLayout.Bands != null && this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                this.EmissionFactors.DisplayLayout.Bands[0].Columns != null && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                // set language dependent grid header 
                this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        // *** multi-language support
        // *** definovano pro refreshe aktualnich popisku
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Keys must match the groups created in grid_InitializeLayout. The letter and formula
            // groups are not language-dependent and are not touched.
            gc["colProdType"].Header.Caption = this.ProdType;
            gc["colGas"].Header.Caption = this.GasEmitted;
            gc["colA"].Header.Caption = this.Produced;
            gc["colB"].Header.Caption = this.EmissionFactor;
            gc["colC"].Header.Caption = this.Emissions;
            gc["colD"].Header.Caption = this.EmissionsGg;
        }

        // *** multi-language support
        // *** definovano pro refreshe aktualnich popisku
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            // Both columns must exist in the current factor table; changeDynamicTexts checks only
            // that some column exists.
            cc["technology"].Header.Caption = this.Technology;
            cc["ef_value"].Header.Caption = this.EFValue;
        }

        #endregion

        #region IGasControl Members

        // event triggert by this behaviour
        // zvoleni typu text (pouziti UC_TP_WSheetGas)
        private void raiseSelectedGasChanged(Gas gas)
        {
            // Nothing happens when no handler is attached.
            if (this.selectedGasChanged != null)
            {
                this.selectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        public event EventHandler<GasArgs> SelectedGasChanged
        {
            add
            {
                // The new delegate is stored only if the field still equals the value read.
                // Otherwise CompareExchange returns the newer value and the loop combines again,
                // so a concurrent add is not lost.
                EventHandler<GasArgs> ct1 = this.selectedGasChanged;
                EventHandler<GasArgs> ct2;
                do
                {
                    ct2 = ct1;
                    ct1 = System.Threading.Interlocked.CompareExchange<EventHandler<GasArgs>>(
                        ref this.selectedGasChanged, (EventHandler<GasArgs>)Delegate.Combine(ct2, value), ct2);
                }
                while (ct1 != ct2);
            }
            remove
            {
                // Same compare-and-retry loop as add, but it removes the handler; removing one
                // that was never added leaves the field unchanged.
                EventHandler<GasArgs> ct1 = this.selectedGasChanged;
                EventHandler<GasArgs> ct2;
                do
                {
                    ct2 = ct1;
                    ct1 = System.Threading.Interlocked.CompareExchange<EventHandler<GasArgs>>(
                        ref this.selectedGasChanged, (EventHandler<GasArgs>)Delegate.Remove(ct2, value), ct2);
                }
                while (ct1 != ct2);
            }
        }

        // zjisteni, zda je aktivni radek
        // return - zda je null nebo je prepinac typu plynu
        public Gas SelectedGas
        {
            get
            {
                // pokud bude null, pak null
                if (this.grid2B9ab.ActiveRow != null && this.grid2B9ab.ActiveRow.Cells["gas_id"].Value != DBNull.Value)
                {
                    // The unbox needs gas_id to hold an Int16. The result is null when there is no
                    // active row or no gas in it.
                    return this.Data4UC.MngGas.GetItem((Int16)this.grid2B9ab.ActiveRow.Cells["gas_id"].Value);
                }
                return null;
            }
        }

        #endregion

        // ***
        // ucitani textu pri zadani 
        private void uc_Load(object sender, EventArgs e)
        {
            // Only static texts are set on load; grid and drop-down headers are captioned in their
            // InitializeLayout handlers.
            this.changeStaticTexts();
        }

        //-----
        // nova mapa gas - nova
        private void filluddGas()
        {
            // Gases come from the manager's IpccCodeWS index for the shared current category and
            // worksheet. Each gas goes through the binding source into a fresh GasDataTable.
            GasDataTable dt = new GasDataTable();
            BindingSource bs = new BindingSource();
            this.Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
            {
                // podminka pro plyny, ktere nemaji definici GWP, pak se ve vstupnim gridu nezobrazi
                if (SharedItems.Instance.GwpType.HasGwpValue(gas.Id))
                {
                    bs.Add(gas);
                }
            },
            new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            // Gases without a GWP value are not in this table, so rows cannot select them in the
            // gas_id column.
            dt.FillFromBindingSource(bs);
            this.uddGas.DataSource = dt;
        }

        // ***************
        private void uddGas_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            (sender as UltraDropDown).ValueMember = "gas_id";
            (sender as UltraDropDown).DisplayMember = "gas_full_name";
            // gas_id and gas_full_name are hidden in the list but still used as value and display
            // member. gas_group is shown without merging, in bold on grey.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_full_name"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_group"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["gas_group"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["gas_group"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
        }

        // ***
        private void grid2B9ab_AfterRowActivate(object sender, EventArgs e)
        {
            //-----
            // zjisteni, zda je v radku ocnovana nejaka hodnota, od toho se odvazi
            // moznost pridani noveho plynu (jde o podobnou situaci jako u CH4)
            // to se udela, pokud jsou plyny v db
            if (this.grid2B9ab.ActiveRow.Cells["gas_id"].Value == DBNull.Value)
            {
                // A row without a gas, such as the empty add-row, raises no event.
                return;
            }
            Gas gas = this.Data4UC.MngGas.GetItem((Int16)this.grid2B9ab.ActiveRow.Cells["gas_id"].Value);
            // Subscribers receive the gas looked up from the row's Int16 gas_id.
            this.raiseSelectedGasChanged(gas);  // event triggert
        }

        //-----
        // vyvola formular pro editaci time series
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The time-series form gets this control and the shared worksheet. OnUCActivate then
            // reloads drop-downs and rows however the dialog was closed.
            FormTimeseriesDataEntry frmTSEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTSEntry.ShowDialog(this);
            this.OnUCActivate();
        }

        protected override void Dispose(bool disposing)
        {
            // Only designer components held in components are disposed here; child controls are
            // disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the designer layout. uddGas is created hidden because it serves only as a value
        /// list, and btnRowSave is hidden and disabled. The grid's layout, row, activation,
        /// list-select, exit-edit and update events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.uddGas = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.grid2B9ab = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uddGas)).BeginInit();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2B9ab)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.uddGas);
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
            // uddGas
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uddGas.DisplayLayout.Appearance = appearance1;
            this.uddGas.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uddGas.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.uddGas.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uddGas.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.uddGas.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uddGas.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.uddGas.DisplayLayout.MaxColScrollRegions = 1;
            this.uddGas.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uddGas.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uddGas.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.uddGas.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uddGas.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.uddGas.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uddGas.DisplayLayout.Override.CellAppearance = appearance8;
            this.uddGas.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uddGas.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.uddGas.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.uddGas.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.uddGas.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uddGas.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.uddGas.DisplayLayout.Override.RowAppearance = appearance11;
            this.uddGas.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uddGas.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.uddGas.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uddGas.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uddGas.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uddGas.Location = new System.Drawing.Point(483, 11);
            this.uddGas.Name = "uddGas";
            this.uddGas.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uddGas.Size = new System.Drawing.Size(272, 34);
            this.uddGas.TabIndex = 10;
            this.uddGas.Text = "ultraDropDown1";
            this.uddGas.Visible = false;
            this.uddGas.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddGas_InitializeLayout);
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
            this.gbxData.Controls.Add(this.grid2B9ab);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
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
            this.btnTSEntry.Location = new System.Drawing.Point(473, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 50;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // grid2B9ab
            // 
            this.grid2B9ab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance13.BackColor = System.Drawing.Color.White;
            this.grid2B9ab.DisplayLayout.Appearance = appearance13;
            this.grid2B9ab.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance14.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance14.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2B9ab.DisplayLayout.CaptionAppearance = appearance14;
            appearance15.BackColor = System.Drawing.Color.Transparent;
            this.grid2B9ab.DisplayLayout.Override.CardAreaAppearance = appearance15;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.FontData.BoldAsString = "True";
            appearance16.FontData.Name = "Arial";
            appearance16.FontData.SizeInPoints = 10F;
            appearance16.ForeColor = System.Drawing.Color.White;
            appearance16.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2B9ab.DisplayLayout.Override.HeaderAppearance = appearance16;
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.grid2B9ab.DisplayLayout.Override.RowSelectorAppearance = appearance17;
            appearance18.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance18.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance18.ForeColor = System.Drawing.Color.Black;
            this.grid2B9ab.DisplayLayout.Override.SelectedRowAppearance = appearance18;
            this.grid2B9ab.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2B9ab.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2B9ab.Location = new System.Drawing.Point(6, 15);
            this.grid2B9ab.Name = "grid2B9ab";
            this.grid2B9ab.Size = new System.Drawing.Size(743, 260);
            this.grid2B9ab.TabIndex = 26;
            this.grid2B9ab.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2B9ab.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2B9ab.AfterRowActivate += new System.EventHandler(this.grid2B9ab_AfterRowActivate);
            this.grid2B9ab.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid2B9ab_CellListSelect);
            this.grid2B9ab.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2B9ab_BeforeExitEditMode);
            this.grid2B9ab.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid2B9ab_BeforeCellUpdate);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 277);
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
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 277);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 24;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(124, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(21, 23);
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
            this.lblCategory.Size = new System.Drawing.Size(224, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Chemical Industry - Fluorochemical Production";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(400, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "By-product and Fugitive Emissions from Production of Other Fluorinated Compounds";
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
            // ucTP2B9ab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2B9ab";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uddGas)).EndInit();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid2B9ab)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
