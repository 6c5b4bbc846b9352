/*
 * Shows and edits the worksheet grid for CO2-C emissions from managed peatlands. In each row, an
 * extracted peat amount times a carbon fraction gives off-site carbon, which is added to an
 * on-site value and converted to CO2. The host calls OnUCActivate, which loads the
 * calculation-type list for the selected IPCC category, restores or stores the chosen type,
 * announces the gas and asks Data4UC.FillData to load the rows; grid_InitializeLayout builds the
 * nested header groups, formula columns and summaries, and grid_InitializeRow hides inputs on rows
 * that don't use them. Picking another calculation type in the combo box stores it through
 * Managers.MngCalcType, rewrites the headers whose units depend on that type, and reloads the
 * data. The Initialization flag is raised around programmatic selection so that
 * bsCalcType_CurrentChanged neither stores a type nor reloads during setup.
 */
namespace PRILANIX
{
    using Infragistics.Win.UltraWinGrid;
    using MimeVex.Common.Events.Args;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Contains worksheet 3B4 (3/3) - 'CO2-C emissions from managed peatlands'.
    /// </summary>
    public class ucTP3B4_3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private and Protected Members

        /// <summary>
        /// Contains a reference to <see cref="IData4WorksheetUC"/> object.
        /// </summary>
        private IData4WorksheetUC data4UC = null;

        /// <summary>
        /// Contains a value of 'Initialization' flag.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Contains a reference to <see cref="bsCalcType"/> object.
        /// </summary>
        private BindingSource bsCalcType = null;

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets the shared items.
        /// </summary>
        /// <value>The shared items.</value>
        private SharedItems ShrItems
        {
            // Set once in the constructor to SharedItems.Instance. OnUCActivate uses its
            // IpccCategory; ResetData and btnTSEntry_Click take the current worksheet from it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the event distributor.
        /// </summary>
        /// <value>The event distributor.</value>
        private MimeVex.Common.Events.IEventDistributor EventDistributor
        {
            // Kept so that OnUCDeactivate can detach the same two handlers the constructor
            // attaches.
            get;
            set;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ucTP3B4_3" /> class.
        /// </summary>
        public ucTP3B4_3(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // Runs first so that the grid, combo box and buttons exist, and the grid's
            // InitializeLayout and InitializeRow handlers are attached, before anything below
            // touches them.
            InitializeComponent();

            // Get shared items
            this.ShrItems = SharedItems.Instance;

            // Starts cleared; uc_Load and OnUCActivate raise it only while they set the combo box
            // in code.
            this.Initialization = false;

            // Assign event distributor 
            this.EventDistributor = eventDistributor;
            // Both handlers stay attached until OnUCDeactivate removes them, and while attached
            // the distributor holds a reference to this control.
            this.EventDistributor.ColorSchemeChanged += new System.EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new System.EventHandler<LanguageArgs>(OnLanguageChanged);

        }
        #endregion

        /// <summary>
        /// Relabels the control in two steps: first the fixed control texts, then the grid's group
        /// headers, its row re-initialization and its summary footer caption.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts(); // label texts
            changeDynamicTexts(); // DataTable texts
        }

        /// <summary>
        /// Called when [color scheme changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AppPreferencesChangedEventArgs"/> instance containing the event data.</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Passes the new preferences to ApplyStyle2Grid only when there is a grid to restyle.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        /// <summary>
        /// Called when [UC activate].
        /// </summary>
        public void OnUCActivate()
        {
            // Raised for the whole reload, so that the list refill and the combo box selection
            // below don't run bsCalcType_CurrentChanged, which would store a type and call
            // FillData early. It is cleared only at the end.
            this.Initialization = true;

            // In case something was just added (e.g. Lands) reactive this lands into IPCCCategory
            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                // Rebuilds the category's land type conversion data only when it is empty, so land
                // types added since the last visit reach the rows.
                this.ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // The control is kept across categories, so the list is read for the category shown now
            Managers.MngCalcType.FillCalculationType(this.bsCalcType, this.Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_3B4_3");

            // Get stored calculation type and show it
            CalculationType ct = Managers.MngCalcType.getStoredCalculationType(this.Data4UC.CurrentInventory.InventoryId,
                                                                               this.Data4UC.SelectedIPCCCategory.IpccCode,
                                                                               "worksheet_3B4_3");
            // No type is stored for this inventory, category and worksheet key, so the first list
            // entry is selected and written back, and the next activation finds it. The write
            // happens only if the selected item is a CalculationType.
            if (ct == null)
            {
                //Select first element in combobox
                this.cbxCalcType.SelectedIndex = 0;

                // Update database
                if (this.cbxCalcType.SelectedItem is CalculationType)
                {
                    // Only one is used
                    CalculationType tmpType = (CalculationType)this.cbxCalcType.SelectedItem;

                    Managers.MngCalcType.UpdateSelectedCalculationType(this.Data4UC.CurrentInventory.InventoryId,
                                                                        this.Data4UC.SelectedIPCCCategory.IpccCode,
                                                                        "worksheet_3B4_3",
                                                                        tmpType);
                }
            }
            else
            {
                // Selects the stored type. Because the combo box is bound to bsCalcType, the
                // header properties ExtractedPeat and CarbonFraction see this type through
                // bsCalcType.Current.
                this.cbxCalcType.SelectedItem = ct;
            }

            // Tells SelectedGasChanged subscribers about the worksheet's fixed gas before the rows
            // are loaded.
            raiseSelectedGasChanged(SelectedGas);
            // Data4UC gets this control so it can load the worksheet rows into it; once rows are
            // bound, the grid's InitializeLayout and InitializeRow handlers format them.
            this.Data4UC.FillData(this);
            // Cleared so that later user choices in the combo box are stored and reloaded again.
            this.Initialization = false;
        }

        /// <summary>
        /// Called when [UC deactivate].
        /// </summary>
        public void OnUCDeactivate()
        {
            // Ensure there are no Events still assigned (this solved problem in circular reference with IoC DI)
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            // Removing by method group matches the handlers added in the constructor, because
            // delegates with the same target and method compare equal.
            this.EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #region IWorksheetUC Members

        /// <summary>
        /// Gets or sets the 'Initialization' flag.
        /// </summary>
        public bool Initialization
        {
            // While true, bsCalcType_CurrentChanged ignores every change of the selected
            // calculation type.
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        /// <summary>
        /// Gets the Grid.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get
            {
                // Every grid access in this control goes through this property, which returns
                // grid3B4_3.
                return this.grid3B4_3;
            }
        }

        /// <summary>
        /// Gets the button BtnRowSave.
        /// </summary>
        public Button BtnRowSave
        {
            // The button is created hidden and disabled; SetControls changes only its Enabled
            // state.
            get { return this.btnRowSave; }
        }

        /// <summary>
        /// Gets the button BtnDelRows.
        /// </summary>
        public Button BtnDelRows
        {
            // Rows can't be deleted in this worksheet (grid_InitializeLayout sets AllowDelete to
            // False), so the interface gets null instead of a button.
            get
            {
                // No button to return, must return NULL
                return null;
            }
        }

        /// <summary>
        /// Gets the button BtnUncertainties.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        /// <summary>
        /// Gets or sets the IData4WorksheetUC object.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Gets the sector.
        /// </summary>
        public string Sector
        {
            // Read-only: the sector text is set at construction, and changeStaticTexts relabels
            // only the legend beside it, not this label.
            get { return this.lblSector.Text; }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public string Category
        {
            get { return this.lblCategory.Text; }
            // Trims surrounding whitespace before display; a null value throws, because Trim is
            // called on it.
            set { this.lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Gets the sheet.
        /// </summary>
        public string Sheet
        {
            // Read-only; the sheet text comes from the label as created and isn't changed in this
            // class.
            get { return this.lblSheet.Text; }
        }

        /// <summary>
        /// Gets or sets the sub category.
        /// </summary>
        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            // Trimmed like Category; null throws here too.
            set { this.lblSubCategory.Text = value.Trim(); }
        }
        #endregion

        #region Translation related code

        /// <summary>
        /// Gets the remark text (i.e. text explaining what "R" means).
        /// </summary>
        private string Remark
        {
            get
            {
                // This property and the ones below ask Data4UC for the text with a fixed id on
                // every read, so they follow the current language, and Data4UC must be set before
                // any of them is read.
                return this.getText(144);
            }
        }

        /// <summary>
        /// Gets the 'NK' text (i.e. 'Not Known')
        /// </summary>
        private string NK
        {
            get
            {
                return this.getText(202);
            }
        }

        /// <summary>
        /// Gets the text associated with 'missing value' (i.e. 'M').
        /// </summary>
        private string MissingValue
        {
            get
            {
                return this.getText(166);
            }
        }

        /// <summary>
        /// Gets the text associated with 'not estimated' (i.e. 'NE').
        /// </summary>
        private string NotEstimated
        {
            get
            {
                return this.getText(214);
            }
        }

        /// <summary>
        /// Gets the text associated with 'Uncertainties'.
        /// </summary>
        private string Uncertainties
        {
            get
            {
                return this.getText(174);
            }
        }

        /// <summary>
        /// Gets the localized value of 'indicates that emissions/removals from the subcategory are estimated 
        /// elsewhere, and these estimates are included in another reported subcategory'.
        /// </summary>
        private string IncludedElsewhere
        {
            get
            {
                return this.getText(237);
            }
        }

        /// <summary>
        /// Gets the localized value of 'indicates that the disclosure of the data would reveal confidential information'.
        /// </summary>
        private string Confidential
        {
            get
            {
                return this.getText(238);
            }
        }

        /// <summary>
        /// Gets the localized value of 'NO (Not occurring)'.
        /// </summary>
        private string NotOccuring
        {
            get
            {
                return this.getText(239);
            }
        }

        /// <summary>
        /// Gets the text for 'Equation' (localized).
        /// </summary>
        private string Equation
        {
            get
            {
                return this.getText(652);
            }
        }

        /// <summary>
        /// Gets the text for 'Land Use Categories' (localized).
        /// </summary>
        private string LandUseCategory
        {
            get
            {
                return this.getText(653);
            }
        }

        /// <summary>
        /// Gets the localized value of 'Area of managed peatlands disturbed by peat extraction'.
        /// </summary>
        private string ExtractedPeat
        {
            get
            {
                // bsCalcType is created in uc_Load, so this header can only be built after the
                // control has loaded.
                CalculationType ct = this.bsCalcType.Current as CalculationType;
                string unit = string.Empty;

                if (ct != null)
                {
                    // The unit depends on the basis: WET builds a per-year unit from text id 261,
                    // VOL uses cubic metres per year, and any other abbreviation or no selection
                    // leaves the unit empty.
                    switch (ct.Abbreviation)
                    {
                        case "WET":
                            unit = string.Format("({0} / yr)", this.getText(261));
                            break;
                        case "VOL":
                            unit = "(m3 / yr)";
                            break;
                        default:
                            break;
                    }
                }
                // Gives label, line break, unit; for VOL that is the text with id 799, a new line
                // and "(m3 / yr)". With no unit, the header ends in a bare line break.
                return string.Format("{1}{0}{2}", Environment.NewLine, this.getText(799), unit);
            }
        }

        /// <summary>
        /// Gets the localized value of 'Carbon fraction'.
        /// </summary>
        private string CarbonFraction
        {
            get
            {
                string line = "";
                string unit = "";
                CalculationType ct = this.bsCalcType.Current as CalculationType;

                if (ct != null)
                {
                    // The first line joins text id 802 and the selected type's Description with a
                    // space. With no selection, both parts stay empty and the header is just a
                    // line break.
                    line = string.Format("{0} {1}", this.getText(802), ct.Description);

                    // Unlike ExtractedPeat, the second line here is a whole localized text (id 800
                    // or 801), not a unit built in code.
                    switch (ct.Abbreviation)
                    {
                        case "WET":
                            unit = this.getText(800);
                            break;
                        case "VOL":
                            unit = this.getText(801);
                            break;
                        default:
                            break;
                    }
                }
                return string.Format("{1}{0}{2}", Environment.NewLine, line, unit);
            }
        }

        /// <summary>
        /// Gets the localized value of 'CO2 emissions'.
        /// </summary>
        private string Emissions
        {
            get
            {
                // The unit is fixed in code: CO2 in Gg per year here, while the two carbon headers
                // below use Gg C per year.
                return string.Format("{1}{0}(Gg CO2 / yr)", Environment.NewLine, this.getText(803));
            }
        }

        /// <summary>
        /// Gets the localized value of 'CO2-C emissions'.
        /// </summary>
        private string EmissionsOffSite
        {
            get
            {
                return string.Format("{1}{0}(Gg C / yr)", Environment.NewLine, this.getText(804));
            }
        }

        /// <summary>
        /// Gets the localized value of 'CO2-C emissions'.
        /// </summary>
        private string EmissionsManaged
        {
            get
            {
                return string.Format("{1}{0}(Gg C / yr)", Environment.NewLine, this.getText(787));
            }
        }

        /// <summary>
        /// Gets the localized value of 'Initial Land Use(s)'.
        /// </summary>
        private string InitLandUse
        {
            get
            {
                return this.getText(664);
            }
        }

        /// <summary>
        /// Gets the localized value of 'Finals Land Uses(s)'.
        /// </summary>
        private string FinalLandUse
        {
            get
            {
                return this.getText(665);
            }
        }

        /// <summary>
        /// Gets the localized value of 'Subcategories for reporting years'.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get
            {
                return this.getText(666);
            }
        }

        /// <summary>
        /// Gets the localized value of 'Table 7.5'.
        /// </summary>
        private string Table75
        {
            get
            {
                // Gives the localized word with id 762 followed by " 7.5"; the same string is set
                // again in setGridHeaderTexts.
                return string.Format("{0} 7.5", this.getText(762));
            }
        }
        #endregion

        #region Grid events

        /// <summary>
        /// Handles the AfterExitEditMode event of the grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the InitializeLayout event of the grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs"/> instance containing the event data.</param>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // The row set comes only from the bound data: adding and deleting are switched off,
            // and data error info is shown on both rows and cells.
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // GroupLayout lets the groups below nest into a header hierarchy; column headers are
            // hidden, so the deepest group level serves as each column's caption.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            e.Layout.Bands[0].ColHeadersVisible = false;

            // The top level holds the land use category, Equations 7.5, 7.3 and 7.2, and an
            // untitled documentation group. Each group added below gets a ParentGroup, giving four
            // levels in all: top group, localized quantity name, equation or table reference, and
            // the symbol above the column.
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 7.5");
            e.Layout.Bands[0].Groups.Add("grpC", Equation + " 7.3");
            e.Layout.Bands[0].Groups.Add("grpD", Equation + " 7.2");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            // Equation 7.5 holds extracted peat, carbon fraction and off-site carbon; Equation 7.3
            // holds the managed total; Equation 7.2 holds the CO2 result.
            e.Layout.Bands[0].Groups.Add("grpEP1", ExtractedPeat);
            e.Layout.Bands[0].Groups["grpEP1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCF1", CarbonFraction);
            e.Layout.Bands[0].Groups["grpCF1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEmOffSite1", EmissionsOffSite.ToString());
            e.Layout.Bands[0].Groups["grpEmOffSite1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEmManaged1", EmissionsManaged);
            e.Layout.Bands[0].Groups["grpEmManaged1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpEmissions1", Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpEP2", "");
            e.Layout.Bands[0].Groups["grpEP2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEP1"];

            e.Layout.Bands[0].Groups.Add("grpCF2", Table75);
            e.Layout.Bands[0].Groups["grpCF2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF1"];

            // These captions only show the formulas as text. The calculation itself is in the
            // Formula strings of the columns added further down, so a change to one must be copied
            // to the other.
            e.Layout.Bands[0].Groups.Add("grpEmOffSite2", "CO2-Coffsite = (EP * CF) / 1000");
            e.Layout.Bands[0].Groups["grpEmOffSite2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmOffSite1"];

            e.Layout.Bands[0].Groups.Add("grpEmManaged2", "CO2-C = CO2-Consite + CO2-Coffsite");
            e.Layout.Bands[0].Groups["grpEmManaged2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmManaged1"];

            e.Layout.Bands[0].Groups.Add("grpEmissions2", "CO2 = CO2-C * 44/12");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpEP3", "EP");
            e.Layout.Bands[0].Groups["grpEP3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEP2"];

            e.Layout.Bands[0].Groups.Add("grpCF3", "CF");
            e.Layout.Bands[0].Groups["grpCF3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF2"];

            e.Layout.Bands[0].Groups.Add("grpEmOffSite3", "CO2-Coffsite");
            e.Layout.Bands[0].Groups["grpEmOffSite3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmOffSite2"];

            e.Layout.Bands[0].Groups.Add("grpEmManaged3", "CO2-C");
            e.Layout.Bands[0].Groups["grpEmManaged3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmManaged2"];

            e.Layout.Bands[0].Groups.Add("grpEmissions3", "CO2");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // The helper columns stay hidden. em_peat_onsite still feeds the em_managed formula
            // while hidden, so it can't be removed from the table.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["em_peat_onsite"].Hidden = true;  // column for variable DataTable usage
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // The land type columns are grey and can't be edited. MergedCellStyle.Always joins
            // runs of equal adjacent values into one cell, so a repeated initial land use shows
            // once.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;

            // The final land use is shown only through CustomLandTypeFinal; the plain
            // LandTypeFinal column stays hidden.
            e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["extracted_peat"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEP3"];
            e.Layout.Bands[0].Columns["extracted_peat"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["extracted_peat"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // Extracted peat is the one editable input, bounded below by zero.
            e.Layout.Bands[0].Columns["extracted_peat"].MinValue = 0;

            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCF3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Carbon fraction is bounded to 0..1 but can't be edited, so it only shows the value
            // supplied with the data.
            e.Layout.Bands[0].Columns["carbon_fraction"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // The three computed columns aren't in the data table; grid formulas fill them. For
            // example, EP 500 and CF 0.4 give (500 * 0.4) / 1000 = 0.2 Gg C off-site; with 0.1
            // on-site, em_managed is 0.3 and emissions_gg is 0.3 * 44/12 = 1.1 Gg CO2.
            UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("em_offsite");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmOffSite3"];
            ugc.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ugc.Formula = "([extracted_peat] * [carbon_fraction]) / 1000";

            ugc = e.Layout.Bands[0].Columns.Add("em_managed");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmManaged3"];
            ugc.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // The formula refers to em_offsite by key, so that column must be added before this
            // one.
            ugc.Formula = "[em_peat_onsite] + [em_offsite]";

            ugc = e.Layout.Bands[0].Columns.Add("emissions_gg");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            ugc.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // 44/12 is the ratio of the molar masses of CO2 and carbon, turning a mass of carbon
            // into a mass of CO2.
            ugc.Formula = "[em_managed] * 44/12";
            ugc.Tag = UltraUtilities.ColumnTag.total_gg;

            // The action buttons go into the documentation group, and the bound documentation
            // column is then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Add summaries
            e.Layout.Bands[0].Summaries.Add("sumEP", SummaryType.Sum, e.Layout.Bands[0].Columns["extracted_peat"], SummaryPosition.UseSummaryPositionColumn);
            // Each summary sums one column over all rows and sits under that column; the carbon
            // fraction column has no sum.
            e.Layout.Bands[0].Summaries.Add("sumEmOffSite", SummaryType.Sum, e.Layout.Bands[0].Columns["em_offsite"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmManaged", SummaryType.Sum, e.Layout.Bands[0].Columns["em_managed"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            // The footer caption is looked up by the grid control itself, the same lookup that
            // changeDynamicTexts repeats after a language change.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid); // Summaries in the footer

            // Applies the base style with no preference arguments; OnColorSchemeChanged restyles
            // later with the changed preferences.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Define vertical levels height
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
            // Label heights of the land use header levels: 80 for the first and 60 for the second.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
        }

        /// <summary>
        /// Handles the InitializeRow event of the grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinGrid.InitializeRowEventArgs"/> instance containing the event data.</param>
        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // Expects each row's list object to be a DataRowView; the cast throws for any other
            // binding.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
            // The initial land type cell holds a CustomLandTypeWetland; for any other value,
            // including an empty cell, `as` yields null.
            CustomLandTypeWetland clt = e.Row.Cells["CustomLandTypeInit"].Value as CustomLandTypeWetland;

            // Only drained-inundated wetland rows use the extraction inputs. For every other row,
            // and when the land type is missing, the peat, fraction and off-site cells are hidden.
            if (clt == null || clt.CustomWetlandType != CustomLandTypeWetland.CustomWetlandTypes.DrainedInundated)
            {
                // Hide some columns
                e.Row.Cells["extracted_peat"].Hidden = true;
                e.Row.Cells["carbon_fraction"].Hidden = true;
                e.Row.Cells["em_offsite"].Hidden = true;
            }
        }
        #endregion

        #region Methods Private
        /// <summary>
        /// Gets the text associated with the passed 'id'.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string getText(int id)
        {
            // All translation lookups go through Data4UC, so it must be assigned before any text
            // is requested.
            return this.Data4UC.getText(id);
        }

        /// <summary>
        /// Gets the text associated with the passed Control's Tag property.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private string getText(Control ctrl)
        {
            // Looks the text up by the control itself; changeStaticTexts uses it for group boxes,
            // labels and most buttons.
            return this.Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Activate/Deactivate some controls in the workseet.
        /// </summary>
        /// <param name="enabled">Set as TRUE to activate the controls, FALSE otherwise.</param>
        public void SetControls(bool enabled)
        {
            // Only the row save button changes; the other buttons keep their state.
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Applies the selected language to the static text within UserControl.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            // The legend labels get a colon and a space after the translated text; a text "Sector"
            // is shown as "Sector: ".
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnRowSave.Text = getText(this.btnRowSave);
            // These three buttons use fixed text ids instead of a lookup by control.
            this.btnLandTypeManager.Text = getText(671);
            this.btnResetData.Text = getText(678);
            this.lblCalcType.Text = getText(this.lblCalcType);
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// Applies the selected language to the dynamic text within the DataTable.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)   // It's null at load time
            {
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Rewrites the group captions, which also picks up the units of the current
                    // calculation type.
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // Fires grid_InitializeRow again for every row, so the row-level settings are
                    // applied once more after the switch.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                // Summary grid
                if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
        }

        /// <summary>
        /// Sets localized headers into grid's groups.
        /// </summary>
        /// <param name="gc"></param>
        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            // Sets only the captions that are localized or depend on the calculation type; the
            // formula and symbol captions stay fixed. The keys must match those created in
            // grid_InitializeLayout.
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 7.5";
            gc["grpC"].Header.Caption = Equation + " 7.3";
            gc["grpD"].Header.Caption = Equation + " 7.2";

            gc["grpEP1"].Header.Caption = ExtractedPeat;
            gc["grpCF1"].Header.Caption = CarbonFraction;
            gc["grpEmOffSite1"].Header.Caption = EmissionsOffSite;
            gc["grpEmManaged1"].Header.Caption = EmissionsManaged;
            gc["grpEmissions1"].Header.Caption = Emissions;

            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;

            gc["grpCF2"].Header.Caption = Table75;
        }

        /// <summary>
        /// Handles the Load event of the user control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void uc_Load(object sender, EventArgs e)
        {
            // Raised so that filling bsCalcType and binding the combo box to it, both of which can
            // move its current item, neither store a type nor reload data.
            this.Initialization = true;

            // Set header texts, so users magaer can get access to Text property
            changeStaticTexts();

            // Populate cbxCalcType
            this.bsCalcType = new BindingSource();
            // The handler is attached before the list is filled and bound; the Initialization flag
            // keeps those steps from acting on it.
            this.bsCalcType.CurrentChanged += new System.EventHandler(this.bsCalcType_CurrentChanged);
            Managers.MngCalcType.FillCalculationType(this.bsCalcType, this.Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_3B4_3");

            this.cbxCalcType.DataSource = this.bsCalcType;
            // Each CalculationType in the list is shown by its Value property.
            this.cbxCalcType.DisplayMember = "Value";

            this.Initialization = false;
        }

        /// <summary>
        /// Handles the CurrentChanged event of the bsCalcType control when Calculation type is changed inside ComboBox list.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void bsCalcType_CurrentChanged(object sender, EventArgs e)
        {
            // Returns at once during the setup in uc_Load and OnUCActivate.
            if (this.Initialization)
            {
                return;
            }

            CalculationType ct = bsCalcType.Current as CalculationType;
            // An empty list or a cleared selection leaves Current null, and nothing is stored.
            if (ct == null)
            {
                return;
            }

            // The user's choice is stored per inventory, IPCC category and worksheet key;
            // OnUCActivate reads it back on the next visit.
            Managers.MngCalcType.UpdateSelectedCalculationType(this.Data4UC.CurrentInventory.InventoryId,
                                                                this.Data4UC.SelectedIPCCCategory.IpccCode,
                                                                "worksheet_3B4_3",
                                                                ct);

            // Set header texts, so users magaer can get access to Text property
            this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);

            // Reloads the rows so their values follow the new calculation basis.
            UpdateDataForCalculationType();
        }

        /// <summary>
        /// Updates the data for calculation type.
        /// </summary>
        private void UpdateDataForCalculationType()
        {
            // Nothing has been bound yet, so there is nothing to reload.
            if (this.Grid.DataSource == null)
            {
                return;
            }

            CalculationType ct = bsCalcType.Current as CalculationType;
            if (ct == null)
            {
                return;
            }

            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// Handles the Click event of the BtnLandTypeManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land type manager of the main form. OnUCActivate refills the conversion
            // data only when it is empty.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Handles the Click event of the BtnResetData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            ResetData();
        }

        /// <summary>
        /// Resets the current in use 'worksheet' table.
        /// </summary>
        private void ResetData()
        {
            // Only worksheets that implement IDataResetable can be reset; for any other worksheet
            // the click does nothing. The reset button is created hidden.
            IDataResetable idr = this.Data4UC.GetWorksheet(this.ShrItems.Worksheet) as IDataResetable;

            if (idr == null)
            {
                return;
            }

            // Asks a yes/no question; any answer other than Yes leaves the data as it is.
            DialogResult dr = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dr != DialogResult.Yes)
            {
                return;
            }

            // Resets the data of the shared current inventory, then reloads the grid from it.
            idr.ResetData(this.ShrItems.CurrentInventory);
            this.Data4UC.FillData(this);
        }
        #endregion

        #region SelectedGasChanged
        /// <summary>
        /// Occurs when [selected gas changed].
        /// </summary>
        public event System.EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Gets the selected gas.
        /// </summary>
        /// <value>The selected gas.</value>
        public Gas SelectedGas
        {
            get
            {
                // The gas is fixed: always the MngGas item with key 1, whatever the row or
                // calculation type.
                return this.Data4UC.MngGas.GetItem((short)1);
            }
        }

        /// <summary>
        /// Raises the selected gas changed.
        /// </summary>
        /// <param name="gas">The gas.</param>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raised only when someone subscribes, since invoking a null event delegate would
            // throw.
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }
        #endregion

        /// <summary>
        /// Handles the Click event of the btnTSEntry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opens the time series entry form for the current worksheet. ShowDialog blocks until
            // the form closes, so the reload below sees whatever the form stored.
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, this.ShrItems.Worksheet);
            form.ShowDialog(this);

            // Refresh data
            this.OnUCActivate();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The label pairs show legend and value for sector, category, subcategory and sheet;
        /// cbxCalcType picks the calculation basis; grid3B4_3 is the worksheet grid.
        /// </summary>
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
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3B4_3;
        private System.Windows.Forms.Button btnLandTypeManager;
        private System.Windows.Forms.Button btnResetData;
        private System.Windows.Forms.ComboBox cbxCalcType;
        private System.Windows.Forms.Label lblCalcType;
        private System.Windows.Forms.Button btnTSEntry;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only when called from Dispose(); the base class
            // then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this.cbxCalcType = new System.Windows.Forms.ComboBox();
            this.lblCalcType = new System.Windows.Forms.Label();
            this.btnResetData = new System.Windows.Forms.Button();
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.grid3B4_3 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3B4_3)).BeginInit();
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
            this.gbxData.Controls.Add(this.cbxCalcType);
            this.gbxData.Controls.Add(this.lblCalcType);
            this.gbxData.Controls.Add(this.btnResetData);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.grid3B4_3);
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
            this.btnTSEntry.Location = new System.Drawing.Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 60;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // cbxCalcType
            // 
            this.cbxCalcType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxCalcType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCalcType.FormattingEnabled = true;
            this.cbxCalcType.Location = new System.Drawing.Point(551, 11);
            this.cbxCalcType.Name = "cbxCalcType";
            this.cbxCalcType.Size = new System.Drawing.Size(198, 21);
            this.cbxCalcType.TabIndex = 34;
            // 
            // lblCalcType
            // 
            this.lblCalcType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalcType.AutoSize = true;
            this.lblCalcType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCalcType.Location = new System.Drawing.Point(411, 14);
            this.lblCalcType.Name = "lblCalcType";
            this.lblCalcType.Size = new System.Drawing.Size(134, 13);
            this.lblCalcType.TabIndex = 33;
            this.lblCalcType.Text = "Calculation based on: ";
            // 
            // btnResetData
            // 
            this.btnResetData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetData.Location = new System.Drawing.Point(56, 277);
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
            this.btnLandTypeManager.Location = new System.Drawing.Point(335, 277);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
            this.btnLandTypeManager.TabIndex = 27;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
            // 
            // grid3B4_3
            // 
            this.grid3B4_3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3B4_3.DisplayLayout.Appearance = appearance1;
            this.grid3B4_3.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3B4_3.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3B4_3.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3B4_3.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3B4_3.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3B4_3.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3B4_3.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.grid3B4_3.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid3B4_3.Location = new System.Drawing.Point(6, 35);
            this.grid3B4_3.Name = "grid3B4_3";
            this.grid3B4_3.Size = new System.Drawing.Size(743, 241);
            this.grid3B4_3.TabIndex = 26;
            this.grid3B4_3.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3B4_3.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3B4_3.AfterExitEditMode += new System.EventHandler(this.grid_AfterExitEditMode);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(470, 277);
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
            this.btnRowSave.Location = new System.Drawing.Point(25, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(25, 23);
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
            this.lblSheet.Text = "3 of 3 CO2-C emissions from managed peatlands";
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
            // ucTP3B4_3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3B4_3";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3B4_3)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
