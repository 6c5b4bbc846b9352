/*
 * Shows one emissions worksheet as a WinForms user control whose grid takes four inputs, turns
 * them into two emission factors, averages these, and multiplies the mean by production to get
 * emissions in Gg. The constructor subscribes to language and colour-scheme events, and
 * OnUCDeactivate removes those subscriptions. OnUCActivate asks the object in Data4UC to fill the
 * grid, then raises SelectedGasChanged with the gas whose "Formulae" key is "CHF3". The header
 * captions and labels are all translated through Data4UC.getText. Data4UC must therefore be
 * assigned before the control loads, before the grid lays itself out, and before activation. The
 * grid's InitializeLayout handler builds a four-level group tree for the headers and adds the
 * calculated columns. The InitializeRow and cell handlers pass the hidden a_nk and e_nk values to
 * UltraUtilities.
 */
namespace PRILANIX {
    using System;
    using System.Data;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    using MimeVex.Common.Events;
    using MimeVex.Common.Events.Args;

    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinTree;
    using Infragistics.Win.UltraWinEditors;

    /// <summary>
    /// The grid, the action buttons and the category labels are exposed through the worksheet
    /// interfaces, so the object held in Data4UC can fill and drive the control. The control itself
    /// only builds the layout, handles the NK buttons, translates texts and raises the gas event.
    /// </summary>
    public class ucTP2B9a_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl {

        /// <summary>
        /// This stays null until the Data4UC setter runs. The getText overloads, OnUCActivate and
        /// SelectedGas all dereference it without a check.
        /// </summary>
        private IData4WorksheetUC _data4UC;
        /// <summary>
        /// This is the backing field for the Initialization property and has no other reader in
        /// this control.
        /// </summary>
        private bool _initialization;
        /// <summary>
        /// It is set once in the constructor and is the source of the colour-scheme and language
        /// events.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        // selekce plynu
        private EventHandler<GasArgs> _selectedGasChanged;

        // komponenty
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
        private System.Windows.Forms.Button btnDelSelRows;
        /// <summary>
        /// Its data source must supply record_id, produced, untreated, cbe, cbe_factor, fbe,
        /// fbe_factor, documentation, a_nk and e_nk. grid_InitializeLayout looks each of these up
        /// by key, and a missing key throws.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private System.Windows.Forms.Button btnTSEntry;

        // konstruktor
        public ucTP2B9a_T2(MimeVex.Common.Events.IEventDistributor eventDistributor) {
            // system component
            InitializeComponent();
            // After InitializeComponent the flag is false, because grid events fired during
            // construction are not part of a data fill.
            Initialization = false;
            // event distributor
            this.EventDistributor = eventDistributor;
            // These handlers stay attached until OnUCDeactivate removes them.
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // eventDistributor is dereferenced directly, so passing null throws here.
            this.EventDistributor.LanguageChanged    += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        // jazyk
        private void OnLanguageChanged(object sender, LanguageArgs e) {
            // Static texts come first: they cover the group boxes, the legend labels and the
            // buttons.
            changeStaticTexts();
            // This pass only reapplies grid captions and row state. The grid guards itself, so it
            // is safe to call before any data is bound.
            changeDynamicTexts();
        }

        // barevne schema
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            // Grid comes from the designer and is never null after construction. The check mirrors
            // the one for EmissionFactors.
            if (Grid != null) {
                // The event arguments are passed through so the grid is styled by the new scheme.
                // InitializeLayout calls the same method with null.
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
            if (EmissionFactors != null) {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        // aktivace UC
        public void OnUCActivate() {
            // Initialization stays true only while FillData runs and the gas event is raised, and
            // it goes back to false afterwards.
            Initialization = true;
            // The control passes itself to FillData, which fills it through its interfaces while
            // Initialization reads true.
            Data4UC.FillData(this);
            // 2.2.2 refresh
            raiseSelectedGasChanged(Data4UC.MngGas.GetItem("Formulae", new object[] { "CHF3" }));
            // The flag is reset only after subscribers have handled the gas event, so they also
            // see Initialization as true.
            Initialization = false;
        }

        // deaktivace UC
        public void OnUCDeactivate() {
            // The handlers are removed with new delegate instances. This works because delegates
            // compare equal by target and method. They are added only in the constructor.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // After this call the control no longer reacts to language or colour changes until a
            // new instance is created.
            this.EventDistributor.LanguageChanged    -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #region IWorksheetUC interface ***************************************************
        // Initialization
        public bool Initialization {
            get {
                return _initialization;
            }
            set {
                _initialization = value;
            }
        }

        // drop down seznam pro grid
        public UltraDropDown EmissionFactors {
            get { 
                // This worksheet has no emission-factor drop-down and always returns null.
                // OnColorSchemeChanged therefore only styles Grid.
                return null;
            }
        }

        // grid
        public UltraGrid Grid {
            // Other code reaches the designer grid through this property. Every handler in this
            // class also uses Grid instead of the field.
            get {
                return grid;
            }
        }

        // tlacitko SAVE
        public Button BtnRowSave {
            // InitializeComponent creates this button hidden and disabled, and attaches no Click
            // handler to it.
            get {
                return btnRowSave;
            }
        }

        // tlacitko mazani radek
        public Button BtnDelRows {
            // InitializeComponent creates this button disabled, and attaches no Click handler to
            // it.
            get {
                return btnDelSelRows;
            }
        }

        // tlacitko nejistot
        public Button BtnUncertainties {
            // InitializeComponent attaches no Click handler to this button.
            get {
                return btnUncertainties;
            }
        }
        #endregion

        #region IFormWorksheetUC interface ***********************************************
        // Data4UC rozhrani
        public IData4WorksheetUC Data4UC {
            // This returns whatever was assigned and may be null before assignment.
            get {
                return _data4UC;
            }
            set {
                // Assign this before the Load event, because ucTP2B9_Load calls changeStaticTexts,
                // which calls getText through this object.
                _data4UC = value;
            }
        }

        // sektor
        public string Sector {
            get {
                // Sector has no setter, and changeStaticTexts does not touch lblSector, so this
                // returns the designer text.
                return lblSector.Text;
            }
        }
        // kategorie
        public string Category {
            get {
                return lblCategory.Text;
            }
            set {
                // Trim is called on the incoming value, so a null Category throws a
                // NullReferenceException instead of clearing the label.
                lblCategory.Text = value.Trim();
            }
        }
        // sheet
        public string Sheet {
            // Sheet is read-only like Sector, and this returns the designer text of lblSheet.
            get {
                return lblSheet.Text;
            }
        }
        // subkategorie
        public string SubCategory { 
            get {
                return lblSubCategory.Text;
            }
            set {
                // This has the same null rule as Category: the value must be non-null.
                lblSubCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// In the format, {0} is the line break, {1} is the translated text, and {2}, where
        /// present, is a translated unit. Every caption therefore has two lines: the name, then the
        /// unit in parentheses.
        /// </summary>
        private string LegendProduced { get {
                // Only the name is translated here. The unit "(kg)" is fixed, so the format uses
                // just {0} and {1}.
                return String.Format("{1}{0}(kg)",
                    Environment.NewLine,
                    getText(300));
        }}

        /// <summary>
        /// Text id 162 also supplies the unit for LegendCBEFactor and LegendFBEFactor.
        /// </summary>
        private string LegendUntreated { get {
                return String.Format("{1}{0}({2})",
                    Environment.NewLine,
                    getText(1787),
                    getText(162));
        }}

        /// <summary>
        /// LegendFBE uses the same unit id, 1789, so the CBE and FBE captions show the same unit.
        /// </summary>
        private string LegendCBE { get {
                return String.Format("{1}{0}({2})",
                    Environment.NewLine,
                    getText(1788),
                    getText(1789));
        }}

        /// <summary>
        /// This builds from ids 1790 and 162, exactly like LegendFBEFactor, so the two factor
        /// columns show identical captions.
        /// </summary>
        private string LegendCBEFactor { get {
                return String.Format("{1}{0}({2})",
                    Environment.NewLine,
                    getText(1790),
                    getText(162));
        }}

        /// <summary>
        /// This has no unit line, because it captions grpH2, the header that spans letter groups C,
        /// D and E.
        /// </summary>
        private string LegendEFCbeHeader { get {
                return getText(1794);
        }}

        private string LegendEFCbe { get {
                // Only the name is translated here. The unit text "kg HFC-23/kg HCFC-22" is fixed.
                return String.Format("EF {1}{0}(kg HFC-23/kg HCFC-22)",
                    Environment.NewLine,
                    getText(1791));
        }}

        /// <summary>
        /// This is built like LegendCBE, with text id 1792 in place of 1788.
        /// </summary>
        private string LegendFBE { get {
                return String.Format("{1}{0}({2})",
                    Environment.NewLine,
                    getText(1792),
                    getText(1789));
        }}

        /// <summary>
        /// This duplicates LegendCBEFactor. Changing one of them does not change the other caption.
        /// </summary>
        private string LegendFBEFactor { get {
                return String.Format("{1}{0}({2})",
                    Environment.NewLine,
                    getText(1790),
                    getText(162));
        }}

        /// <summary>
        /// This captions grpH3, the header above letter groups F, G and H, and has a single line.
        /// </summary>
        private string LegendEFFbeHeader { get {
                return getText(1795);
        }}

        /// <summary>
        /// This mirrors LegendEFCbe, using text id 1793. The "EF " prefix and the unit stay outside
        /// the translation.
        /// </summary>
        private string LegendEFFbe { get {
                return String.Format("EF {1}{0}(kg HFC-23/kg HCFC-22)",
                    Environment.NewLine,
                    getText(1793));
        }}

        /// <summary>
        /// This captions the mean factor column, colI. The unit text is fixed.
        /// </summary>
        private string LegendEmissionFactor { get {
                return String.Format("{1}{0}(kg HFC23/kg HCFC-22)",
                    Environment.NewLine,
                    getText(1796));
        }}

        /// <summary>
        /// The Gg unit matches em_gg, which divides by 10^6.
        /// </summary>
        private string LegendEmissionsGg { get {
                return String.Format("{1}{0}(Gg)",
                    Environment.NewLine,
                    getText(1797));
        }}

        #region Grid events

        //*******************************************************************
        // grid
        //*******************************************************************
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            // editace buneck
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // povolenim a zakazanim pridavani radku
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            // povoleni mazani radku
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            // AutoFree lets the user resize rows one at a time, so taller wrapped text still fits.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // vnejsi vzhled
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            // Summary cells use the same light green as the calculated columns, marking them as
            // values the user cannot type.
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            // Wrapping is needed because every legend caption has an Environment.NewLine between
            // its name and its unit.
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // 1. RowLayoutStyle band
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden because every caption comes from the group tree. The tree
            // has four levels: grpH*, then a letter group, then a col* caption group, then an f*
            // formula or padding label holding the column.
            e.Layout.Bands[0].ColHeadersVisible = false;
            // 2. skupina (prazdna pro odsazeni)
            e.Layout.Bands[0].Groups.Add("grpH1", "");
            // grpH1 and grpH4 have empty captions. The fixed height of 40 reserves the top header
            // row so the CBE and FBE captions in grpH2 and grpH3 line up above their letter
            // groups.
            e.Layout.Bands[0].Groups["grpH1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
            // skupina CBE
            e.Layout.Bands[0].Groups.Add("grpH2", LegendEFCbeHeader);
            // skupina FBE
            e.Layout.Bands[0].Groups.Add("grpH3", LegendEFFbeHeader);
            // 2. skupina (prazdna pro odsazeni)
            e.Layout.Bands[0].Groups.Add("grpH4", "");
            // A
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            // A letter group only appears in the header if its ParentGroup points to one of the
            // grpH* groups added above. Groups must be added before they are used as a parent.
            e.Layout.Bands[0].Groups["grpA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH1"];
            // B
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            // Both A and B hang under the empty grpH1, so the inputs before the CBE block have no
            // top caption.
            e.Layout.Bands[0].Groups["grpB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH1"];
            // C
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            // C, D and E share grpH2, so the CBE header spans all three columns that feed ef_cbe.
            e.Layout.Bands[0].Groups["grpC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH2"];
            // D
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups["grpD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH2"];
            // E
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups["grpE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH2"];
            // F
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            // F, G and H share grpH3, so the FBE header spans the three columns that feed ef_fbe.
            e.Layout.Bands[0].Groups["grpF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH3"];
            // G
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups["grpG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH3"];
            // H
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups["grpH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH3"];
            // I
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            // I, J and the documentation group sit under the empty grpH4, on the right-hand side.
            e.Layout.Bands[0].Groups["grpI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH4"];
            // J
            e.Layout.Bands[0].Groups.Add("grpJ", "J");
            e.Layout.Bands[0].Groups["grpJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH4"];
            // DOC
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups["grpDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH4"];
            // produced
            e.Layout.Bands[0].Groups.Add("colA", LegendProduced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            // This gives the caption level a 100-pixel label height so the legends can fit. Each
            // legend is text, a line break, then the unit.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            // untreated
            e.Layout.Bands[0].Groups.Add("colB", LegendUntreated);
            // From here on, each col* caption group hangs under the letter group with the same
            // letter, one to one.
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            // CBE
            e.Layout.Bands[0].Groups.Add("colC", LegendCBE);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            // CBE factor
            e.Layout.Bands[0].Groups.Add("colD", LegendCBEFactor);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            // EF CBE
            e.Layout.Bands[0].Groups.Add("colE", LegendEFCbe);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            // FBE
            e.Layout.Bands[0].Groups.Add("colF", LegendFBE);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            // FBE factor
            e.Layout.Bands[0].Groups.Add("colG", LegendFBEFactor);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
            // EF FBE
            e.Layout.Bands[0].Groups.Add("colH", LegendEFFbe);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];
            // EF
            e.Layout.Bands[0].Groups.Add("colI", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];
            // Emissions Gg
            e.Layout.Bands[0].Groups.Add("colJ", LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpJ"];
            // DOC
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            // prazdny label pro odsazeni dole
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            // prazdny label pro odsazeni dole
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            // prazdny label pro odsazeni dole
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            // prazdny label pro odsazeni dole
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            // label se vzorcem
            e.Layout.Bands[0].Groups.Add("fE", "E=(100-C)/100*D*0.81");
            // The fE formula text is shown only as a header caption and is not evaluated. The grid
            // computes the value from the Formula property set on ef_cbe.
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            // prazdny label pro odsazeni dole
            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            // prazdny label pro odsazeni dole
            e.Layout.Bands[0].Groups.Add("fG", "");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
            // label se vzorcem
            e.Layout.Bands[0].Groups.Add("fH", "H=(100-F)/100*G*0.54");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];
            // label se vzorcem
            e.Layout.Bands[0].Groups.Add("fI", "I=(E+H)/2");
            // This label matches the ef_value formula, ([ef_cbe] + [ef_fbe]) / 2.
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];
            // label se vzorcem
            e.Layout.Bands[0].Groups.Add("fJ", "J=A*B*I/10^6");
            // Here "10^6" is caption text only. The em_gg formula writes the divisor out as
            // 1000000.
            e.Layout.Bands[0].Groups["fJ"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colJ"];
            // prazdny label pro odsazeni dole
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
            // sloupce
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // Every bound column must find its f* group by key. The groups are therefore all
            // created before this point, and a renamed key would throw here.
            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            // Every numeric column is right-aligned so the decimal places line up.
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Right;
            // produced has a lower bound of 0 and no upper bound.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;
            // The Tag sorts the column into one of the UltraUtilities categories. em_gg uses
            // total_gg, and the factor inputs use ef_value.
            e.Layout.Bands[0].Columns["produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // This adds an NK editor button to the produced cells. Clicking it runs
            // grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["produced"], new EditorButtonEventHandler(grid_Activity_NK_Click));
            // untreated
            e.Layout.Bands[0].Columns["untreated"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            // untreated carries the same ef_value tag as the cbe and fbe inputs, even though em_gg
            // multiplies it directly.
            e.Layout.Bands[0].Columns["untreated"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["untreated"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["untreated"].MinValue = 0;
            // untreated is a fraction capped at 1, while cbe and fbe are percentages capped at
            // 100. Mixing up the scales would distort em_gg by a factor of 100.
            e.Layout.Bands[0].Columns["untreated"].MaxValue = 1;
            // cbe
            e.Layout.Bands[0].Columns["cbe"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["cbe"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["cbe"].CellAppearance.TextHAlign = HAlign.Right;
            // cbe has a floor of 0, so (100-cbe)/100 never rises above 1.
            e.Layout.Bands[0].Columns["cbe"].MinValue = 0;
            // The cap of 100 keeps (100-cbe) from going negative, so ef_cbe never drops below zero
            // through this term.
            e.Layout.Bands[0].Columns["cbe"].MaxValue = 100;
            // cbe_factor
            e.Layout.Bands[0].Columns["cbe_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["cbe_factor"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["cbe_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cbe_factor"].MinValue = 0;
            // cbe_factor is limited to 0 to 1. With cbe=0, the largest ef_cbe is 1*1*0.81 = 0.81.
            e.Layout.Bands[0].Columns["cbe_factor"].MaxValue = 1;
            // This one variable holds each unbound column added below, in turn.
            UltraGridColumn c;
            // ef_cbe
            c = e.Layout.Bands[0].Columns.Add("ef_cbe");
            // ef_cbe is not part of the data source. Columns.Add creates it in the layout, and
            // only its formula gives it a value.
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = HAlign.Right;
            // C is a percentage from 0 to 100, so (100-C)/100 turns it into the share left, which
            // is then scaled by D and the fixed 0.81. For example, C=40 and D=0.5 give
            // 0.6*0.5*0.81 = 0.243. The text of the fE label must be changed together with this
            // formula.
            c.Formula = "(100-[cbe])/100*[cbe_factor]*0.81";
            // fbe
            e.Layout.Bands[0].Columns["fbe"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["fbe"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["fbe"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["fbe"].MinValue = 0;
            // fbe has the same 0 to 100 percentage range as cbe, so (100-fbe)/100 stays within 0
            // to 1.
            e.Layout.Bands[0].Columns["fbe"].MaxValue = 100;
            // fbe_factor
            e.Layout.Bands[0].Columns["fbe_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            e.Layout.Bands[0].Columns["fbe_factor"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["fbe_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["fbe_factor"].MinValue = 0;
            // With fbe=0 and fbe_factor=1, the largest ef_fbe is 0.54.
            e.Layout.Bands[0].Columns["fbe_factor"].MaxValue = 1;
            // ef_fbe
            c = e.Layout.Bands[0].Columns.Add("ef_fbe");
            // ef_fbe is added after ef_cbe and before ef_value, the column that reads both.
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = HAlign.Right;
            // This mirrors ef_cbe but uses the FBE inputs and the fixed 0.54. For example, F=20
            // and G=0.5 give 0.8*0.5*0.54 = 0.216. Keep the fH label in step with this formula.
            c.Formula = "(100-[fbe])/100*[fbe_factor]*0.54";
            // ef_value
            c = e.Layout.Bands[0].Columns.Add("ef_value");
            // With both inputs at their largest, ef_value is (0.81+0.54)/2 = 0.675.
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = HAlign.Right;
            // The result is the plain mean of the two methods, with equal weight. For example,
            // (0.243 + 0.216) / 2 = 0.2295 kg HFC-23 per kg HCFC-22.
            c.Formula = "([ef_cbe] + [ef_fbe]) / 2";
            // em_gg
            c = e.Layout.Bands[0].Columns.Add("em_gg");
            // em_gg is the last calculated column. It combines the produced and untreated inputs
            // with ef_value.
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fJ"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = HAlign.Right;
            // produced is in kg and untreated is a fraction from 0 to 1. Dividing by 10^6 turns kg
            // into Gg. For example, 1,000,000 kg * 0.5 * 0.2295 / 10^6 = 0.11475 Gg.
            c.Formula = "([produced] * [untreated] * [ef_value]) / 1000000";
            // em_gg is the only calculated column with a Tag, and that Tag marks it as the Gg
            // total for UltraUtilities.
            c.Tag = UltraUtilities.ColumnTag.total_gg;
            // The NK button on em_gg calls grid_Emissions_NK_Click, which touches only e_nk, while
            // the produced button passes both a_nk and e_nk.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], new EditorButtonEventHandler(grid_Emissions_NK_Click));
            // dokumentace
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // The raw documentation value is hidden. CreateActionButtons places the visible
            // buttons under fDoc.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            // pomocne sloupce
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            // a_nk and e_nk hold the NK state strings that grid_InitializeRow and
            // grid_BeforeCellDeactivate pass to UltraUtilities.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            // vytvoreni souhrnu
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            // The "{0}" format shows the bare sum with no caption text. For example, rows with
            // 1000 and 2500 show 3500.
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";
            // This totals the calculated em_gg across all rows, giving the sheet's emissions in
            // Gg.
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            // barevne schema
            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }

        /// <summary>
        /// The cast to DataRowView requires the grid to be bound to a DataTable or DataView. Any
        /// other list object throws InvalidCastException.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
            // The casts need a_nk and e_nk to hold string or null values, for both new and loaded
            // rows.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, (string)e.Row.Cells["a_nk"].Value, (string)e.Row.Cells["e_nk"].Value);
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e) {
            // Grid.ActiveRow is passed unchecked. The button lives in a cell, so clicking it
            // normally makes that cell's row active.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            // The ActiveCell check matters because the NK button can be clicked when no cell is
            // active.
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated) {
                // This takes the cell out of its active state after the row's NK values have been
                // changed.
                Grid.ActiveCell.Activated = false;
            }
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e) {
            // Only e_nk is passed here, because the emissions NK state does not depend on the
            // activity column.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated) {
                // The guard and deactivation match grid_Activity_NK_Click.
                Grid.ActiveCell.Activated = false;
            }
        }

        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e) {
            // ActiveRow must not be null here. The cell being left always belongs to the active
            // row.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        #endregion
        #endregion

        // text podle id
        private string getText(int id) {
            // Every numeric caption id flows through here, so an unset Data4UC throws
            // NullReferenceException.
            return Data4UC.getText(id);
        }
        // text podle prvku
        private string getText(Control ctrl) {
            // This overload looks up the text by control instead of by id.
            return Data4UC.getText(ctrl);
        }

        //***************************************************************
        // SetControls
        //***************************************************************
        public void SetControls(bool enabled) {
            // Only the save button is toggled, and it is created hidden.
            btnRowSave.Enabled = enabled;
        }

        //*******************************************************
        // changeStaticTexts
        //*******************************************************
        private void changeStaticTexts() {
            // Worksheet
            this.gbxWorksheet.Text = getText(gbxWorksheet);
            // The ": " suffix is added to the translated text, so the translations themselves must
            // not include a colon.
            this.lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            // The legend labels follow the same pattern as lblLegendSector, with ": " added after
            // the translated text.
            this.lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            // Data
            this.gbxData.Text = getText(gbxData);
            this.btnUncertainties.Text = getText(btnUncertainties);
            // The trailing "..." is added in code, like the colon on the legends.
            this.btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            this.btnRowSave.Text = getText(btnRowSave);
            // This button is translated by numeric id, not by control lookup like the other
            // buttons.
            this.btnTSEntry.Text = getText(1242);
        }

        //******************************************************************
        // changeDynamicTexts
        //******************************************************************
        private void changeDynamicTexts() {
            // This runs on every language change, even before any data has been bound.
            if (Grid != null) {
                // zmena headeru
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
                    // The chain of checks skips the caption update until InitializeLayout has
                    // created the groups. Before that, Bands or Groups may be empty.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                // aktualizace datasource
                if (Grid.Rows != null && Grid.Rows.Count > 0) {
                    // This reruns grid_InitializeRow for every row, so each row's NK and error
                    // state is applied again after the texts change.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }
        }

        // nastaveni iniciaca gridu (zmena jazyka)
        private void setGridHeaderTexts(GroupsCollection gc) {
            // Only groups with translated captions are updated here. The empty padding groups, the
            // letters A–J and the formula labels are left as set in InitializeLayout.
            gc["grpH2"].Header.Caption = LegendEFCbeHeader;
            // The key indexer throws if a key is missing. Any non-empty group collection is taken
            // to be the full tree built in InitializeLayout.
            gc["grpH3"].Header.Caption = LegendEFFbeHeader;
            gc["colA"].Header.Caption = LegendProduced;
            gc["colB"].Header.Caption = LegendUntreated;
            gc["colC"].Header.Caption = LegendCBE;
            gc["colD"].Header.Caption = LegendCBEFactor;
            gc["colE"].Header.Caption = LegendEFCbe;
            gc["colF"].Header.Caption = LegendFBE;
            gc["colG"].Header.Caption = LegendFBEFactor;
            gc["colH"].Header.Caption = LegendEFFbe;
            gc["colI"].Header.Caption = LegendEmissionFactor;
            // Group captions are updated in place, so the tree and the column placement stay as
            // they are.
            gc["colJ"].Header.Caption = LegendEmissionsGg;
        }

        //***************************************************************
        // IGasControl.raiseSelectedGasChanged
        //***************************************************************
        private void raiseSelectedGasChanged(Gas gas) {
            // The null check skips the raise when no handler has subscribed.
            if (_selectedGasChanged != null) {
                // A new GasArgs is created for each raise and carries only the selected gas.
                _selectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }
        /// <summary>
        /// The explicit accessors store handlers in _selectedGasChanged, which
        /// raiseSelectedGasChanged reads.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged {
            add    { this._selectedGasChanged += value; }
            remove { this._selectedGasChanged -= value; }
        }

        //***************************************************************
        // IGasControl.SelectedGas
        //***************************************************************
        public Gas SelectedGas {
            get {
                // The lookup runs on every read and does not depend on grid contents, so the
                // result is always the "CHF3" entry of MngGas.
                return Data4UC.MngGas.GetItem("Formulae", new object[] { "CHF3" });
            }
        }

        //***************************************************************
        // events
        //***************************************************************

        private void ucTP2B9_Load(object sender, EventArgs e) {
            // Only the static texts are set on Load. The grid captions are already translated when
            // InitializeLayout reads the Legend properties.
            changeStaticTexts();
        }

        // edit time series
        private void btnTSEntry_Click(object sender, EventArgs e) {
            // ShowDialog blocks until the time-series form closes. OnUCActivate then reloads the
            // data, so the grid shows the edits made in the form.
            FormTimeseriesDataEntry ftsda = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            // The form takes this control and the shared worksheet, and ShowDialog makes it modal,
            // owned by this control.
            ftsda.ShowDialog(this);
            // The reactivation also raises SelectedGasChanged again, so subscribers see the gas as
            // if the worksheet had just been opened.
            OnUCActivate();
        }

        //***************************************************************
        // komponenty
        //***************************************************************
        protected override void Dispose(bool disposing) {
            // components is only disposed when it is non-null and disposal comes from Dispose
            // rather than a finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This designer method creates all the controls, sets their starting texts, states and
        /// positions, and wires the grid events, btnTSEntry.Click and Load.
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
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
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
            this.gbxData.Controls.Add(this.grid);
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
            this.btnTSEntry.Location = new System.Drawing.Point(473, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 49;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid.DisplayLayout.Appearance = appearance1;
            this.grid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid.Location = new System.Drawing.Point(6, 15);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(743, 260);
            this.grid.TabIndex = 26;
            this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid_BeforeCellDeactivate);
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
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(134, 276);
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
            this.lblSheet.Size = new System.Drawing.Size(267, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "By-product HFC-23 emissions from HCFC-22 production";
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
            // ucTP2B9a_T2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2B9a_T2";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2B9_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
