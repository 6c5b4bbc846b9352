/*
 * Runs a three-tab editor for livestock subcategories, custom manure management systems and custom
 * regions with temperatures. Each tab has its own UltraGrid bound to a DataTable. The tables are
 * created in the constructor, but no data is loaded until a tab is selected; the
 * SelectedTabChanged handler then refills that tab's table through LivestockManager. Save and Undo
 * act only on the active tab's table, and leaving a tab or closing the form first checks for
 * pending edits. Captions come from the injected translator, and a successful save sets
 * ChangedData so the caller can tell that data was written.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Xml.XPath;
using System.Runtime.InteropServices;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;

using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class FormLivestock : Form, ITranslatable
    {
        #region Constants

        // DataTables in DataSets
        private const string DS_LIVESTOCK = "dsLivestock";
        private const string DS_MMS = "dsMMS";
        private const string TBL_CATEGORIES = "categories";
        private const string TBL_LIVESTOCK = "livestock";
        private const string TBL_CUSTOM_MMS = "customMMS";

        // Relation in DataSets
        private const string REL_LC_LIVESTOCK = "relCategoryLivestock";

        // Constants for validation grid's cells
        private const string TAB_LIVESTOCK = "livestock";
        /// <summary>
        /// These keys, together with TAB_LIVESTOCK above, must equal the Key values given to the
        /// three tabs in InitializeComponent, because the tab-change and closing switches and the
        /// Tabs[...] indexer in translateTexts match on them.
        /// </summary>
        private const string TAB_MMS = "mms";
        private const string TAB_REGIONS = "regions";

        /// <summary>
        /// Column names must match the columns created by the LivestockManager table initializers,
        /// because every layout routine and the dropdown filter look columns up by these strings.
        /// </summary>
        private const string COL_CATEGORY_NAME = "category_name";
        private const string COL_LIVESTOCK_ID = "livestock_id";
        private const string COL_LIVESTOCK_TYPE_ID = "livestock_type_id";
        private const string COL_LIVESTOCK_TYPE = "livestock_type";
        private const string COL_DESCRIPTION = "description";
        private const string COL_INVENTORY_ID = "inventory_id";
        private const string COL_AMOUNT = "amount";
        private const string COL_MASS = "mass";
        private const string COL_EXCRETION_RATE = "excretion_rate";
        private const string COL_EXCRETION_RATE_ANIMAL = "excretion_rate_animal";

        /// <summary>
        /// These names are used by the default-value dropdown tables, the custom MMS table and the
        /// custom regions table; some (id, remark) appear in several tables.
        /// </summary>
        private const string COL_ID = "id";
        private const string COL_GAS_ID = "gas_id";
        private const string COL_IPCC_CODE = "ipcc_code";
        private const string COL_LIVESTOCK_CATEGORY_ID = "livestock_category_id";
        private const string COL_REGION_ID = "region_id";
        private const string COL_REGION_CUSTOM = "region_custom";
        private const string COL_LIVESTOCK_CATEGORY_CUSTOM = "livestock_category_custom";
        private const string COL_REMARK = "remark";
        private const string COL_VALUE = "value";
        private const string COL_DEFINITION = "definition";
        private const string COL_DEFINITION_CUSTOM = "custom_definition";
        private const string COL_UNCERTAINTY = "uncertainty";
        private const string COL_SOURCE = "source";
        private const string COL_SYSTEM = "system";
        private const string COL_CUSTOM_REGION = "custom_region";
        private const string COL_TEMPERATURE = "temperature";

        #endregion

        #region Variables

        /// <summary>
        /// Single manager instance used to build the table schemas, load them and save their
        /// changes for all three tabs.
        /// </summary>
        private LivestockManager MngLivestock;

        /// <summary>
        /// dsLivestock holds the categories table and the livestock table linked by
        /// REL_LC_LIVESTOCK, so the livestock grid shows categories as parent rows; dsMMS wraps the
        /// single custom MMS table.
        /// </summary>
        private DataSet dsLivestock;
        private DataSet dsMMS;
        /// <summary>
        /// Filled once in the constructor and not reloaded afterwards; they feed the mass and
        /// excretion-rate dropdowns of the livestock band.
        /// </summary>
        private DataTable tblDefaultExcretionRate;
        private DataTable tblDefaultAnimalMass;
        /// <summary>
        /// Bound to the regions grid directly, without a DataSet, so the grid has a single band.
        /// </summary>
        private DataTable tblCustomRegions;

        #endregion

        #region Properties

        #region Language Manager Related

        /// <summary>
        /// Source of every translated string on the form; set once in the constructor.
        /// </summary>
        private ITranslator Translator
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Reset to false in Form_Load and set to true after any successful save on any tab, so it
        /// reports whether at least one save happened while the form was open.
        /// </summary>
        public bool ChangedData { get; private set; }

        /// <summary>
        /// Code list of Temperature items whose values are doubles; used only to fill
        /// uddTemperature.
        /// </summary>
        private ICodeListManager<Temperature, double> MngTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Shared dropdown attached to the temperature column of the regions grid in
        /// uGridRegions_InitializeLayout.
        /// </summary>
        private UltraDropDown uddTemperature
        {
            get;
            set;
        }

        #region Legend texts

        /// <summary>
        /// Each legend calls getText on every read, so a layout initialized after a language change
        /// picks up the current language.
        /// </summary>
        private string LegendCategory { get { return getText(168); } }
        private string LegendLivestockSubcategory { get { return getText(831); } }
        private string LegendDescription { get { return getText(542); } }
        /// <summary>
        /// Builds two lines: text 575, a newline, then text 581 in parentheses, e.g. "X" + NewLine
        /// + "(Y)".
        /// </summary>
        private string LegendAmount { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(575), getText(581)); } }
        private string LegendMass { get { return string.Format("{1}{0}(kg)", Environment.NewLine, getText(928)); } }
        /// <summary>
        /// Produces text 929 on the first line and a unit such as "[kg N/(A B)]" on the second,
        /// where A and B are texts 930 and 931.
        /// </summary>
        private string LegendExcretionRateMass { get { return string.Format("{1}{0}[kg N/({2} {3})]", Environment.NewLine, getText(929),getText(930), getText(931)); } }
        private string LegendExcretionRateAnimal { get { return string.Format("{1}{0}[kg N/({2} {3})]", Environment.NewLine, getText(932), getText(933), getText(582)); } }
        private string LegendRemark { get { return getText(144); } }
        private string LegendLivestockType { get { return getText(574); } }
        private string LegendRegion { get { return getText(404); } }
        private string LegendEFValue { get { return getText(452); } }
        private string LegendDefinition { get { return getText(767); } }
        private string LegendSystem { get { return getText(1115); } }
        /// <summary>
        /// Uses the same text id as LegendRegion, so both captions always read the same.
        /// </summary>
        private string LegendCustomRegion { get { return getText(404); } }
        /// <summary>
        /// Appends the Celsius unit to text 1118, e.g. "T [°C]".
        /// </summary>
        private string LegendTemperature { get { return string.Format("{0} [°C]", getText(1118)); } }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the controls, subscribes to app-wide events, attaches a calc manager to the
        /// livestock grid (needed for the formula column added in livestock_InitializeLayout),
        /// builds the default-value tables, the temperature dropdown and the empty table schemas.
        /// Rows are loaded later by the set* methods when a tab is selected.
        /// </summary>
        public FormLivestock(ITranslator translator)
        {
            InitializeComponent();

            this.ChangedData = false;
            this.Translator = translator;

            // Both subscriptions are on long-lived objects and are removed in Form_FormClosed;
            // without that, the closed form would keep receiving the events.
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
            Program.LanguageManager.AfterLanguageChange += new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);

            // Set calc manager
            this.uGridLivestock.CalcManager = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager();

            // Inicializace správce tabulek
            this.MngLivestock = new LivestockManager();
            // The InitializeLayout handlers are attached here rather than in InitializeComponent;
            // they run when a DataSource is assigned in the set* methods.
            this.uGridLivestock.InitializeLayout += new InitializeLayoutEventHandler(this.uGridLivestock_InitializeLayout);
            this.uGridMMS.InitializeLayout += new InitializeLayoutEventHandler(this.uGridMMS_InitializeLayout);
            this.uGridRegions.InitializeLayout += new InitializeLayoutEventHandler(this.uGridRegions_InitializeLayout);

            // Inicializace seznamů pro dropdown list
            if (this.tblDefaultExcretionRate == null)
            {
                // The fields are still null at this point, so this block and the next run on each
                // construction.
                this.tblDefaultExcretionRate = new DataTable();
                this.MngLivestock.InitializeDefaultExcretionRateDataTable(this.tblDefaultExcretionRate);
                // Default excretion rates are loaded for the region of the current country held in
                // SharedItems.
                this.MngLivestock.FillDefaultExcretionRateData(this.tblDefaultExcretionRate, SharedItems.Instance.Country.Region.Id);
            }

            if (this.tblDefaultAnimalMass == null)
            {
                this.tblDefaultAnimalMass = new DataTable();
                this.MngLivestock.InitializeDefaultAnimalMassDataTable(this.tblDefaultAnimalMass);
                this.MngLivestock.FillDefaultAnimalMassData(this.tblDefaultAnimalMass, SharedItems.Instance.Country.Region.Id);
            }

            CodeListInitializerAfolu CodeListInitializerAfolu = new CodeListInitializerAfolu();
            // The temperature code list is built from the AFOLU initializer and read back through
            // GetItems.
            this.MngTemperature = new CodeListManager<Temperature, double>(CodeListInitializerAfolu.TemperatureInitializer);

            this.uddTemperature = new UltraDropDown();
            this.uddTemperature.InitializeLayout += new InitializeLayoutEventHandler(this.uddTemperature_InitializeLayout);
            // The dropdown binds to a copy of the items in a BindingList; its layout handler is
            // attached before DataSource so that handler can run when the data is bound.
            this.uddTemperature.DataSource = new BindingList<Temperature>(new System.Collections.Generic.List<Temperature>(this.MngTemperature.GetItems()));

            // event handling
            this.Load += new EventHandler(this.Form_Load);

            // Vytvoření DataSet gridu
            this.dsLivestock = new DataSet(DS_LIVESTOCK);

            // Vytvoření první DataTable
            this.dsLivestock.Tables.Add(new DataTable(TBL_CATEGORIES));
            // The categories table gets its schema here; its id column becomes the parent key of
            // the relation created below, so both tables must exist before that relation is added.
            this.MngLivestock.tableLivestockCategoryInitialize(this.dsLivestock.Tables[TBL_CATEGORIES]);

            // Vytvoření druhé DataTable
            this.dsLivestock.Tables.Add(new DataTable(TBL_LIVESTOCK));
            // The livestock table's livestock_category_id column is the child side of the
            // relation; the DataRelation constructor used here also adds constraints by default,
            // so each livestock row must point to an existing category id.
            this.MngLivestock.tableLivestockInitialize(this.dsLivestock.Tables[TBL_LIVESTOCK]);

            // Nastavení vztahu
            this.dsLivestock.Relations.Add(new DataRelation(REL_LC_LIVESTOCK,
                this.dsLivestock.Tables[TBL_CATEGORIES].Columns[COL_ID],
                this.dsLivestock.Tables[TBL_LIVESTOCK].Columns[COL_LIVESTOCK_CATEGORY_ID]));

            // Vytvoření DataSet gridu pro MMS
            this.dsMMS = new DataSet(DS_MMS);

            // Vytvoření DataTable
            this.dsMMS.Tables.Add(new DataTable(TBL_CUSTOM_MMS));
            // The custom MMS table gets its schema only; rows are loaded in
            // setManureManagementSystem.
            this.MngLivestock.tableCustomMMSInitialize(this.dsMMS.Tables[TBL_CUSTOM_MMS]);

            // Create DataTable for custom regions
            this.tblCustomRegions = new DataTable();
            // The regions table gets its schema only; rows are loaded in setCustomRegions.
            this.MngLivestock.tableRegionsInitialize(this.tblCustomRegions);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Closing through Close still raises FormClosing, so the user may still be asked about
        /// unsaved changes.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            Close();
        }

        private void uddTemperature_InitializeLayout(Object sender, InitializeLayoutEventArgs e)
        {
            // The dropdown writes Temperature.Value into the cell and shows DisplayValue.
            this.uddTemperature.ValueMember = "Value";
            this.uddTemperature.DisplayMember = "DisplayValue";

            e.Layout.Bands[0].ColHeadersVisible = false;

            foreach (var column in e.Layout.Bands[0].Columns)
            {
                column.Hidden = true;
            }

            // Only Type and DisplayValue stay visible; merging Type cells groups consecutive items
            // that share a type under one merged cell.
            e.Layout.Bands[0].Columns["Type"].Hidden = false;
            e.Layout.Bands[0].Columns["Type"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["DisplayValue"].Hidden = false;

            // Apply the default style
            UltraUtilities.ApplyStyle2Grid(this.uddTemperature, null);
        }

        #region Form Event Handlers

        private void Form_Load(object sender, EventArgs e)
        {
            // Also reset in the constructor; resetting again here starts each showing of the form
            // with no save recorded.
            this.ChangedData = false;

            // Texty dle jazyka
            this.translateTexts();
        }

        /// <summary>
        /// Returns true only if the user clicks Yes in the warning built from texts 573 and 122.
        /// </summary>
        private bool ConfirmDiscardChanges()
        {
            return MessageBox.Show(getText(573), getText(122),
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// Guards the tab being left (SelectedTab is still the old tab here). A cell in edit mode
        /// or a dirty grid row blocks the change outright; committed but unsaved table changes lead
        /// to a Yes/No prompt, and Yes discards them through the tab's Undo handler. On the first
        /// selection SelectedTab is null, so no case matches and the change is allowed.
        /// </summary>
        private void utcLivestock_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {
            switch (this.uGbxRegionsControls.SelectedTab?.Key)
            {
                case TAB_LIVESTOCK:

                    // In edit mode
                    if (UltraUtilities.GridInEditOrRowDirty(this.uGridLivestock))
                    {
                        MessageBox.Show(getText(1582), getText(122),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                        e.Cancel = true;
                    }
                    else if (TableUtilities.HasDirtyData(this.dsLivestock.Tables[TBL_LIVESTOCK]))
                    {
                        // Answering No keeps the user on the tab with the changes intact; the
                        // return skips the undo call below.
                        if (!ConfirmDiscardChanges())
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Discards the changes so the tab's table is clean; the table is reloaded
                        // anyway when the tab is selected again.
                        this.uBtnLivestockUndo_Click(this.uBtnLivestockUndo, new EventArgs());
                    }

                    break;

                case TAB_MMS:

                    // In edit mode
                    if (UltraUtilities.GridInEditOrRowDirty(this.uGridMMS))
                    {
                        MessageBox.Show(getText(1582), getText(122),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                        e.Cancel = true;
                    }
                    else if (TableUtilities.HasDirtyData(this.dsMMS.Tables[TBL_CUSTOM_MMS]))
                    {
                        if (!ConfirmDiscardChanges())
                        {
                            e.Cancel = true;
                            return;
                        }

                        this.uBtnMMSUndo_Click(this.uBtnMMSUndo, new EventArgs());
                    }

                    break;

                case TAB_REGIONS:

                    // In edit mode
                    if (UltraUtilities.GridInEditOrRowDirty(this.uGridRegions))
                    {
                        MessageBox.Show(getText(1582), getText(122),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                        e.Cancel = true;
                    }
                    else if (TableUtilities.HasDirtyData(this.tblCustomRegions))
                    {
                        if (!ConfirmDiscardChanges())
                        {
                            e.Cancel = true;
                            return;
                        }

                        this.uBtnRegionsUndo_Click(this.uBtnRegionsUndo, new EventArgs());
                    }

                    break;
            }
        }

        private void utcLivestock_SelectedTabChanged(Object sender, SelectedTabChangedEventArgs e)
        {
            // Reloads the newly selected tab's data each time it is shown, so switching away and
            // back discards nothing unsaved (the changing handler has already dealt with that) and
            // shows current database contents.
            switch (e.Tab.Key)
            {
                case TAB_LIVESTOCK:
                    this.setLivestock();
                    break;

                case TAB_MMS:
                    this.setManureManagementSystem();
                    break;

                case TAB_REGIONS:
                    this.setCustomRegions();
                    break;

                default:
                    break;
            }
        }

        private void Form_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // Only the currently selected tab's table is checked; the changing handler ensures the
            // other tabs were left clean or discarded. Unlike tab switching, a cell still in edit
            // mode is not checked here.
            switch (this.uGbxRegionsControls.SelectedTab.Key)
            {
                case TAB_LIVESTOCK:
                    if (TableUtilities.HasDirtyData(this.dsLivestock.Tables[TBL_LIVESTOCK])&& !ConfirmDiscardChanges())
                    {
                        e.Cancel = true;
                    }
                    break;

                case TAB_MMS:
                    if (TableUtilities.HasDirtyData(this.dsMMS.Tables[TBL_CUSTOM_MMS]) && !ConfirmDiscardChanges())
                    {
                        e.Cancel = true;
                    }
                    break;

                case TAB_REGIONS:
                    if (TableUtilities.HasDirtyData(this.tblCustomRegions) && !ConfirmDiscardChanges())
                    {
                        e.Cancel = true;
                    }
                    break;

                default:
                    break;
            }
        }

        private void Form_FormClosed(Object sender, FormClosedEventArgs e)
        {
            // Removing a new delegate works because delegates for the same method and instance
            // compare equal, so this detaches the handlers added in the constructor.
            DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);
            Program.LanguageManager.AfterLanguageChange -= new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
        }
        #endregion

        #region Grid Event Handlers

        /// <summary>
        /// Shared by all three grids; reacts only to the delete button column created by
        /// UltraUtilities.CreateDeleteButton.
        /// </summary>
        private void grid_ClickCellButton(Object sender, CellEventArgs e)
        {
            UltraGrid grid = (sender as UltraGrid);

            if (grid == null)
            {
                return;
            }

            if (e.Cell.Column.Key == "_btnDelete")
            {
                // Delete(false) suppresses the grid's own prompt; the BeforeRowsDeleted handlers
                // then decide whether to ask and whether to cancel.
                e.Cell.Row.Delete(false);
            }
        }

        /// <summary>
        /// Default MMS rows (non-null default_id) may not be deleted: if any row in the batch is a
        /// default, the whole deletion is cancelled after one warning, otherwise the shared
        /// confirmation runs.
        /// </summary>
        private void gridMMS_BeforeRowsDeleted(Object sender, BeforeRowsDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;

            foreach (UltraGridRow row in e.Rows)
            {
                // Compared against DBNull.Value because default_id is a nullable database column;
                // custom rows carry DBNull there.
                if (row.Cells["default_id"].Value != DBNull.Value)
                {
                    MessageBox.Show(getText(1660), getText(122),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
            }

            this.grid_BeforeRowsDeleted(sender, e);
        }

        private void grid_BeforeRowsDeleted(Object sender, BeforeRowsDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;

            // If we are deleting only AddNew Row, then no confirmation is needed (actually, if confirmation is turned on, then it will result in appearance of second dialog).
            if (e.Rows.Length == 1 && e.Rows[0].IsAddRow)
            {
                // Removing the fixed add row alone needs no confirmation; the grid's own prompt is
                // already off (DisplayPromptMsg), so no dialog appears.
                return;
            }

            DialogResult result = MessageBox.Show(Program.Translator.getTextByID(1579), // Are you sure you want to delete the selected row(s)?
                                                  Program.Translator.getTextByID(122),  // Hlášení
                                                  System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                                                  System.Windows.Forms.MessageBoxIcon.Warning);
            // Yes deletes; both No and Cancel keep the rows.
            if (result != System.Windows.Forms.DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Replaces the grid's built-in error dialog with a translated warning built by
        /// UltraUtilities.GetGridErrorMessage.
        /// </summary>
        private void grid_Error(Object sender, ErrorEventArgs e)
        {
            // Inhibit error dialog
            e.Cancel = true;

            string errorMsg = UltraUtilities.GetGridErrorMessage(e);
            MessageBox.Show(errorMsg, this.getText(122),
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows a translated message for an invalid cell value instead of raising the grid's Error
        /// event; nothing is shown when there is no active cell or when the grid is forcing an exit
        /// from edit mode.
        /// </summary>
        private void grid_CellDataError(Object sender, CellDataErrorEventArgs e)
        {
            UltraGrid grid = (sender as UltraGrid);

            if (grid == null || (grid.ActiveCell == null))
            {
                return;
            }

            // Turning this off keeps grid_Error from firing for the same failure, so the user sees
            // one message, not two.
            e.RaiseErrorEvent = false;

            if (e.ForceExit)
            {
                return;
            }

            string errorMsg = UltraUtilities.GetCellErrorMessage(grid.ActiveCell);
            MessageBox.Show(errorMsg, this.getText(122),
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Warning);
        }

        #endregion

        #endregion

        #region Grid Layouting
        /// <summary>
        /// Categories are the parent band: rows cannot be deleted, the id stays hidden and the name
        /// can be selected but not edited.
        /// </summary>
        private void category_InitializeLayout(UltraGridBand band)
        {
            // Prohibit row deleting and row sizing and allow header to wrap
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            band.Override.AllowAddNew = AllowAddNew.Yes;
            band.Override.AllowDelete = DefaultableBoolean.False;
            band.Override.RowSizing = RowSizing.AutoFixed;
            band.Override.WrapHeaderText = DefaultableBoolean.True;

            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;

            band.Columns[COL_ID].Hidden = true;

            band.Columns[COL_CATEGORY_NAME].CellActivation = Activation.ActivateOnly;

            this.setCategoryColumnTexts(band.Columns);
        }

        /// <summary>
        /// Gives the category name column its translated caption.
        /// </summary>
        private void setCategoryColumnTexts(ColumnsCollection cc)
        {
            cc[COL_CATEGORY_NAME].Header.Caption = this.LegendCategory;
        }

        /// <summary>
        /// Sets captions by column key only; the two-argument overload further down is the one
        /// called from livestock_InitializeLayout.
        /// </summary>
        private void setLivestockColumnTexts(ColumnsCollection cc)
        {
            cc[COL_LIVESTOCK_TYPE].Header.Caption = this.LegendLivestockSubcategory;
            cc[COL_DESCRIPTION].Header.Caption = this.LegendDescription;
        }

        /// <summary>
        /// Refreshes the livestock tab. The grid is detached while its tables are refilled and then
        /// bound to the whole DataSet, so its bands follow the tables and the relation.
        /// </summary>
        private void setLivestock()
        {
            this.uGridLivestock.DataSource = null;

            // Categories are loaded only while the table is empty, i.e. on the first visit, and
            // are kept for later visits.
            if (this.dsLivestock.Tables[TBL_CATEGORIES].Rows.Count == 0)
            {
                this.MngLivestock.LoadLivestockCategories(this.dsLivestock.Tables[TBL_CATEGORIES]);
            }

            // Livestock rows are reloaded on every visit to the tab.
            this.MngLivestock.LoadLivestock(this.dsLivestock.Tables[TBL_LIVESTOCK]);

            this.uGridLivestock.DataSource = this.dsLivestock;
        }

        /// <summary>
        /// Bands[0] is the categories table and Bands[1] is the child band created from
        /// REL_LC_LIVESTOCK; the order of these calls does not matter, but both indexes depend on
        /// the DataSet binding.
        /// </summary>
        private void uGridLivestock_InitializeLayout(Object sender, InitializeLayoutEventArgs e)
        {
            this.category_InitializeLayout(e.Layout.Bands[0]);
            this.livestock_InitializeLayout(e.Layout.Bands[1]);

            // Apply the default style
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Rejects a duplicate livestock subcategory name on leaving edit mode; edits being
        /// cancelled and the case with no active cell are skipped.
        /// </summary>
        private void uGridLivestock_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation || this.uGridLivestock.ActiveCell == null)
            {
                return;
            }

            // Despite its name, this variable holds the active cell, not a table.
            var table = this.uGridLivestock.ActiveCell;

            // Duplicities not allowed
            if (table.Band.Key == REL_LC_LIVESTOCK && table.Column.Key == COL_LIVESTOCK_TYPE)
            {
                // Only livestock_type cells in the child band are checked; the band key equals the
                // relation name because the band was created from that relation.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, table, null, null);
            }
        }

        /// <summary>
        /// Lays out the livestock band as three stacked header rows: row 0 holds symbols (T, N(T),
        /// TAM(T), ER, Nex(T)), row 1 the translated legends and row 2 the data columns, with the
        /// formula shown above Nex(T). Column headers are hidden, so these groups are the only
        /// headers. Also adds the computed per-animal excretion column and the delete button.
        /// </summary>
        private void livestock_InitializeLayout(UltraGridBand band)
        {
            // Allow header to wrap, set correct row layout style
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // New livestock rows are entered in a fixed add row at the top of each category's rows
            // and can be deleted, unlike categories.
            band.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            band.Override.AllowDelete = DefaultableBoolean.True;
            band.Override.RowSizing = RowSizing.AutoFixed;
            band.Override.WrapHeaderText = DefaultableBoolean.True;

            band.RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Hide column headers
            band.ColHeadersVisible = false;

            // Group the columns into header rows
            band.Groups.Add("grpR0C0", "T");
            band.Groups.Add("grpR0C1", "N(T)");
            band.Groups.Add("grpR0C2", "TAM(T)");
            band.Groups.Add("grpR0C3", "ER");
            band.Groups.Add("grpR0C4", "Nex(T)");
            band.Groups.Add("grpR0C5", "");
            band.Groups.Add("grpR0C6", "");

            // Each row-1 group is nested under the row-0 group of the same column index, so the
            // legend appears below its symbol.
            band.Groups.Add("grpR1C0", this.LegendLivestockSubcategory);
            band.Groups["grpR1C0"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C0"];

            band.Groups.Add("grpR1C1", this.LegendAmount);
            band.Groups["grpR1C1"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C1"];

            band.Groups.Add("grpR1C2", this.LegendMass);
            band.Groups["grpR1C2"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C2"];

            band.Groups.Add("grpR1C3", this.LegendExcretionRateMass);
            band.Groups["grpR1C3"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C3"];

            band.Groups.Add("grpR1C4", this.LegendExcretionRateAnimal);
            band.Groups["grpR1C4"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C4"];

            band.Groups.Add("grpR1C5", this.LegendRemark);
            band.Groups["grpR1C5"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C5"];

            band.Groups.Add("grpR1C6", "");
            band.Groups["grpR1C6"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR0C6"];

            band.Groups.Add("grpR2C0", "");
            band.Groups["grpR2C0"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C0"];

            band.Groups.Add("grpR2C1", "");
            band.Groups["grpR2C1"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C1"];

            band.Groups.Add("grpR2C2", "");
            band.Groups["grpR2C2"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C2"];

            band.Groups.Add("grpR2C3", "");
            band.Groups["grpR2C3"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C3"];

            // This caption shows the same formula that the computed column below uses.
            band.Groups.Add("grpR2C4", "Nex(T) = TAM(T) / 1000 * 365 * ER");
            band.Groups["grpR2C4"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C4"];

            band.Groups.Add("grpR2C5", "");
            band.Groups["grpR2C5"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C5"];

            band.Groups.Add("grpR2C6", "");
            band.Groups["grpR2C6"].RowLayoutGroupInfo.ParentGroup = band.Groups["grpR1C6"];

            // Key columns stay in the data but are hidden; livestock_category_id is still read
            // when filtering the dropdowns.
            band.Columns[COL_ID].Hidden = true;
            band.Columns[COL_LIVESTOCK_CATEGORY_ID].Hidden = true;
            band.Columns[COL_LIVESTOCK_TYPE_ID].Hidden = true;

            band.Columns[COL_AMOUNT].CellAppearance.TextHAlign = HAlign.Right;
            // MinValue 0 rejects negative amounts when a cell is edited; mass and excretion rate
            // get the same limit.
            band.Columns[COL_AMOUNT].MinValue = 0;

            band.Columns[COL_MASS].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_MASS].MinValue = 0;

            band.Columns[COL_EXCRETION_RATE].CellAppearance.TextHAlign = HAlign.Right;
            band.Columns[COL_EXCRETION_RATE].MinValue = 0;

            // This column is unbound, exists only in the grid and is not saved; each row's value
            // is computed by the calc manager and it cannot be edited.
            UltraGridColumn excretionRateAnimal = band.Columns.Add(COL_EXCRETION_RATE_ANIMAL);
            excretionRateAnimal.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            excretionRateAnimal.CellAppearance.TextHAlign = HAlign.Right;
            excretionRateAnimal.CellActivation = Activation.NoEdit;
            // Example: mass 500 kg and excretion rate 0.5 give 500 / 1000 * 0.5 * 365 = 91.25.
            excretionRateAnimal.Formula = "[mass] / 1000 * [excretion_rate] * 365";

            // Set last column containing delete row button
            UltraUtilities.CreateDeleteButton(band.Columns, band.Groups["grpR2C6"]);

            // Set texts according original library
            this.setLivestockColumnTexts(band.Columns, band.Groups);

            // Set initial sorting
            band.Columns[COL_LIVESTOCK_TYPE].SortIndicator = SortIndicator.Ascending;

            // Adjust sizes
            band.Groups["grpR0C0"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 20);
            // Label heights for the three header rows are set on the column-0 groups: 20 for
            // symbols, 70 for the two-line legends and 50 for the row holding the formula.
            band.Groups["grpR1C0"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 70);
            band.Groups["grpR2C0"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 50);
        }

        /// <summary>
        /// Places each data column into its row-2 group, fixes their left-to-right order and
        /// attaches the two default-value dropdowns. It must run after the groups exist and after
        /// excretion_rate_animal has been added, since it looks both up by key.
        /// </summary>
        private void setLivestockColumnTexts(ColumnsCollection cc, GroupsCollection gc)
        {
            UltraDropDown udd = null;

            // Set individual column headers
            cc[COL_LIVESTOCK_TYPE].RowLayoutColumnInfo.ParentGroup = gc["grpR2C0"];
            // VisiblePosition orders columns 0 to 5: subcategory, amount, mass, excretion rate,
            // computed Nex, remark.
            cc[COL_LIVESTOCK_TYPE].Header.VisiblePosition = 0;
            cc[COL_AMOUNT].RowLayoutColumnInfo.ParentGroup = gc["grpR2C1"];
            cc[COL_AMOUNT].Header.VisiblePosition = 1;
            cc[COL_MASS].RowLayoutColumnInfo.ParentGroup = gc["grpR2C2"];
            cc[COL_MASS].Header.VisiblePosition = 2;

            // The dropdown shows and returns the value column, so picking a default row copies its
            // value into the mass cell while the cell still accepts typed numbers.
            udd = new UltraDropDown();
            udd.DisplayMember = COL_VALUE;
            udd.ValueMember = COL_VALUE;
            udd.InitializeLayout += new InitializeLayoutEventHandler(uddDefaultAnimalMass_InitializeLayout);
            udd.DataSource = this.tblDefaultAnimalMass;
            // A new UltraDropDown is created on each layout initialization, all over the same
            // default mass table.
            cc[COL_MASS].ValueList = udd;

            cc[COL_EXCRETION_RATE].RowLayoutColumnInfo.ParentGroup = gc["grpR2C3"];
            cc[COL_EXCRETION_RATE].Header.VisiblePosition = 3;

            // Same pattern as the mass dropdown, backed by the default excretion rate table.
            udd = new UltraDropDown();
            udd.DisplayMember = COL_VALUE;
            udd.ValueMember = COL_VALUE;
            udd.InitializeLayout += new InitializeLayoutEventHandler(uddDefaultExcretionRate_InitializeLayout);
            udd.DataSource = this.tblDefaultExcretionRate;
            cc[COL_EXCRETION_RATE].ValueList = udd;

            cc[COL_EXCRETION_RATE_ANIMAL].RowLayoutColumnInfo.ParentGroup = gc["grpR2C4"];
            cc[COL_EXCRETION_RATE_ANIMAL].Header.VisiblePosition = 4;

            cc[COL_REMARK].RowLayoutColumnInfo.ParentGroup = gc["grpR2C5"];
            cc[COL_REMARK].Header.VisiblePosition = 5;
        }

        /// <summary>
        /// Formats the excretion-rate dropdown as a single band: key columns are hidden,
        /// descriptive columns are read-only, grey and multi-line, and captions are translated.
        /// </summary>
        private void uddDefaultExcretionRate_InitializeLayout(Object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.ViewStyle = ViewStyle.SingleBand;

            // The dropdown data must contain these key columns; livestock_category_id is hidden
            // here but is the column filtered on in uGridLivestock_BeforeCellListDropDown.
            e.Layout.Bands[0].Columns[COL_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_GAS_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_LIVESTOCK_CATEGORY_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_REGION_ID].Hidden = true;

            this.setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_LIVESTOCK_CATEGORY_CUSTOM]);
            this.setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_REGION_CUSTOM]);
            this.setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_REMARK]);
            // Captions are applied through the sender's own layout, which is the same dropdown as
            // e.Layout.
            this.setColumnTextsDefaultExcretionRate((sender as UltraGridBase).DisplayLayout.Bands[0].Columns);

            // Apply the default style
            UltraUtilities.ApplyStyle2Grid(sender as UltraGridBase, null);
        }

        /// <summary>
        /// The value column uses the emission-factor value legend for both dropdowns.
        /// </summary>
        private void setColumnTextsDefaultExcretionRate(ColumnsCollection cc)
        {
            cc[COL_LIVESTOCK_CATEGORY_CUSTOM].Header.Caption = this.LegendLivestockType;
            cc[COL_REGION_CUSTOM].Header.Caption = this.LegendRegion;
            cc[COL_VALUE].Header.Caption = this.LegendEFValue;
            cc[COL_REMARK].Header.Caption = this.LegendRemark;
        }

        /// <summary>
        /// Same layout as the excretion-rate dropdown, applied to the default animal mass list.
        /// </summary>
        private void uddDefaultAnimalMass_InitializeLayout(Object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.ViewStyle = ViewStyle.SingleBand;

            e.Layout.Bands[0].Columns[COL_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_GAS_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_LIVESTOCK_CATEGORY_ID].Hidden = true;
            e.Layout.Bands[0].Columns[COL_REGION_ID].Hidden = true;

            this.setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_LIVESTOCK_CATEGORY_CUSTOM]);
            this.setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_REGION_CUSTOM]);
            this.setEFRemarkColumnProperties(e.Layout.Bands[0].Columns[COL_REMARK]);
            this.setColumnTextsDefaultAnimalMass((sender as UltraGridBase).DisplayLayout.Bands[0].Columns);

            // Apply the default style
            UltraUtilities.ApplyStyle2Grid(sender as UltraGridBase, null);
        }

        /// <summary>
        /// Identical captions to setColumnTextsDefaultExcretionRate.
        /// </summary>
        private void setColumnTextsDefaultAnimalMass(ColumnsCollection cc)
        {
            cc[COL_LIVESTOCK_CATEGORY_CUSTOM].Header.Caption = this.LegendLivestockType;
            cc[COL_REGION_CUSTOM].Header.Caption = this.LegendRegion;
            cc[COL_VALUE].Header.Caption = this.LegendEFValue;
            cc[COL_REMARK].Header.Caption = this.LegendRemark;
        }

        /// <summary>
        /// Descriptive columns can be read in the dropdown but not edited, and wrap and grow to fit
        /// their content.
        /// </summary>
        private void setEFRemarkColumnProperties(UltraGridColumn column)
        {
            column.CellActivation = Activation.ActivateOnly;
            column.CellAppearance.BackColor = System.Drawing.Color.LightGray;
            column.AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            column.CellMultiLine = DefaultableBoolean.True;
        }

        /// <summary>
        /// Saves the livestock table. It refuses while a cell is still being edited or a row is
        /// uncommitted, asks once more if any rows are marked deleted, then passes the table to the
        /// manager; ChangedData and the success message depend on the manager returning true.
        /// </summary>
        private void uBtnLivestockSave_Click(object sender, EventArgs e)
        {
            // Potomci, kteří získali focus
            if (UltraUtilities.GridInEditOrRowDirty(this.uGridLivestock))
            {
                MessageBox.Show( this.getText(1581),
                                 this.getText(122),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);
                return;
            }

            // Potvrzování smazaných řádků
            DataTable deletedRowsTable = this.dsLivestock.Tables[TBL_LIVESTOCK].GetChanges(DataRowState.Deleted);

            // GetChanges returns null when no row is deleted, hence the null check before
            // counting.
            if (deletedRowsTable != null && deletedRowsTable.Rows.Count > 0)
            {
                // Porce se odehraje jen, když existuje alespoň jeden smazaný řádek
                DialogResult result = MessageBox.Show( this.getText(1580), // Are you sure you want to delete the selected row(s)?
                                                       this.getText(122),  // Hlášení
                                                       MessageBoxButtons.YesNoCancel,
                                                       MessageBoxIcon.Warning);
                // No or Cancel aborts the whole save; the deleted rows stay pending and can still
                // be saved or undone.
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            // Save changes
            if (this.MngLivestock.SaveLivestockChanges(this.dsLivestock.Tables[TBL_LIVESTOCK]))
            {
                // Set only on a true result; a failed save leaves ChangedData and the table's
                // pending changes as they were.
                this.ChangedData = true;
                MessageBox.Show( this.getText(407), // Data has been saved.
                                 this.getText(122),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Throws away all pending edits, additions and deletions of the livestock table; also
        /// called by the tab-changing handler after the user agrees to discard.
        /// </summary>
        private void uBtnLivestockUndo_Click(object sender, EventArgs e)
        {
            TableUtilities.DiscardChanges(this.dsLivestock.Tables[TBL_LIVESTOCK]);
        }
        #endregion

        #region Manure Management Systems Layouting
        /// <summary>
        /// The MMS grid has one band, the custom MMS table.
        /// </summary>
        private void uGridMMS_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.customMMS_InitializeLayout(e.Layout.Bands[0]);

            // Apply the default style
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Runs for each row as it is created or refreshed. Rows with a default_id are built-in
        /// systems: their system and definition cells are greyed out and locked and the delete
        /// button is hidden; gridMMS_BeforeRowsDeleted blocks their deletion by other means as
        /// well.
        /// </summary>
        private void uGridMMS_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Existing default record will not be possible to edit at all
            if (e.Row.Cells["default_id"].Value != DBNull.Value)
            {
                e.Row.Cells[COL_SYSTEM].Appearance.BackColor = System.Drawing.Color.LightGray;
                e.Row.Cells[COL_SYSTEM].Activation = Activation.NoEdit;
                e.Row.Cells[COL_DEFINITION].Appearance.BackColor = System.Drawing.Color.LightGray;
                e.Row.Cells[COL_DEFINITION].Activation = Activation.NoEdit;
                e.Row.Cells["_btnDelete"].Hidden = true;
            }

            // The back colour is reset first because rows are re-initialized, so a row whose
            // selected flag turns false loses the green.
            e.Row.Cells["selected"].Appearance.BackColor = System.Drawing.Color.White;

            // The cast requires a non-null boolean in selected; true shows the cell in light
            // green.
            if ((bool)e.Row.Cells["selected"].Value)
            {
                e.Row.Cells["selected"].Appearance.BackColor = System.Drawing.Color.LightGreen;
            }
        }

        /// <summary>
        /// Rejects a duplicate system value on leaving edit mode; cancelled edits and the case with
        /// no active cell are skipped.
        /// </summary>
        private void uGridMMS_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation || this.uGridMMS.ActiveCell == null)
            {
                return;
            }

            var table = this.uGridMMS.ActiveCell;

            // Duplicities not allowed
            if (table.Column.Key == COL_SYSTEM)
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, table, null, null);
            }
        }

        /// <summary>
        /// Configures the single MMS band: fixed add row on top, deletable rows, hidden keys, a
        /// narrow caption-less selected column first, multi-line system and definition columns and
        /// a delete button column.
        /// </summary>
        private void customMMS_InitializeLayout(UltraGridBand band)
        {
            // Prohibit selected rows, allow new row adding and allow header to wrap
            band.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            band.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            band.Override.AllowDelete = DefaultableBoolean.True;
            band.Override.RowSizing = RowSizing.AutoFixed;
            band.Override.WrapHeaderText = DefaultableBoolean.True;

            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;

            band.Columns[COL_ID].Hidden = true;
            band.Columns["default_id"].Hidden = true;
            // DropDownList lets the user only pick from the column's value list, not type free
            // text.
            band.Columns[COL_SYSTEM].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            band.Columns[COL_SYSTEM].CellMultiLine = DefaultableBoolean.True;
            band.Columns[COL_DEFINITION].CellMultiLine = DefaultableBoolean.True;
            band.Columns[COL_DEFINITION].Width = 300;

            // The selected column is 20 pixels wide and placed first, with no header text.
            band.Columns["selected"].Header.Caption = "";
            band.Columns["selected"].Header.VisiblePosition = 0;
            band.Columns["selected"].Width = 20;

            // Set last column containing delete row button
            UltraUtilities.CreateDeleteButton(band.Columns, null);

            // Set texts according original library
            this.setCustomMMSColumnTexts(band.Columns);
        }

        private void setCustomMMSColumnTexts(ColumnsCollection cc)
        {
            cc[COL_SYSTEM].Header.Caption = this.LegendSystem;
            cc[COL_DEFINITION].Header.Caption = this.LegendDefinition;
        }

        /// <summary>
        /// Detaches the grid, refills the custom MMS table through the manager and rebinds, so
        /// every visit shows fresh data.
        /// </summary>
        private void setManureManagementSystem()
        {
            this.uGridMMS.DataSource = null;

            this.MngLivestock.LoadCustomMMS(this.dsMMS.Tables[TBL_CUSTOM_MMS]);

            this.uGridMMS.DataSource = this.dsMMS;
        }

        /// <summary>
        /// Same save flow as uBtnLivestockSave_Click, applied to the custom MMS table.
        /// </summary>
        private void uBtnMMSSave_Click(object sender, EventArgs e)
        {
            // Potomci, kteří získali focus
            if (UltraUtilities.GridInEditOrRowDirty(this.uGridMMS))
            {
                MessageBox.Show( this.getText(1581),
                                 this.getText(122),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);
                return;
            }

            // Potvrzování smazaných řádků
            DataTable deletedRowsTable = this.dsMMS.Tables[TBL_CUSTOM_MMS].GetChanges(DataRowState.Deleted);

            // GetChanges returns null when nothing is deleted.
            if (deletedRowsTable != null && deletedRowsTable.Rows.Count > 0)
            {
                // Porce se odehraje jen, když existuje alespoň jeden smazaný řádek
                DialogResult result = MessageBox.Show( this.getText(1580), // Are you sure you want to delete the selected row(s)?
                                                       this.getText(122),  // Hlášení
                                                       MessageBoxButtons.YesNoCancel,
                                                       MessageBoxIcon.Warning);
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            // Save changes
            if (this.MngLivestock.SaveCustomMMSChanges(this.dsMMS.Tables[TBL_CUSTOM_MMS]))
            {
                // Only a true result from the manager marks the form as having saved data.
                this.ChangedData = true;
                MessageBox.Show( this.getText(407), // Data has been saved.
                                 this.getText(122),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Discards all pending changes of the custom MMS table.
        /// </summary>
        private void uBtnMMSUndo_Click(object sender, EventArgs e)
        {
            TableUtilities.DiscardChanges(this.dsMMS.Tables[TBL_CUSTOM_MMS]);
        }
        #endregion

        #region Regions Layouting

        /// <summary>
        /// Lays out the regions grid as three captioned groups (region, temperature, remark) plus
        /// an empty group holding the delete button; column headers are hidden, so the groups act
        /// as the headers.
        /// </summary>
        private void uGridRegions_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Prohibit selected rows, allow new row adding and allow header to wrap
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // The band is switched to group layout before the groups are added; the ParentGroup
            // assignments below rely on this layout style.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("grpA", this.LegendCustomRegion);
            e.Layout.Bands[0].Groups.Add("grpB", this.LegendTemperature);
            e.Layout.Bands[0].Groups.Add("grpC", this.LegendRemark);
            e.Layout.Bands[0].Groups.Add("grpAction", "");

            e.Layout.Bands[0].Columns[COL_ID].Hidden = true;

            e.Layout.Bands[0].Columns[COL_CUSTOM_REGION].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Columns[COL_CUSTOM_REGION].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns[COL_CUSTOM_REGION].Header.VisiblePosition = 0;

            e.Layout.Bands[0].Columns[COL_TEMPERATURE].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].Header.VisiblePosition = 1;
            // Temperatures outside -50 to 50 °C are rejected when entered.
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].MinValue = -50;
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].MaxValue = 50;
            // Uses the shared uddTemperature built in the constructor, so the choices come from
            // the temperature code list.
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].ValueList = this.uddTemperature;
            // DropDownValidate checks typed text against the dropdown's items.
            e.Layout.Bands[0].Columns[COL_TEMPERATURE].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;

            e.Layout.Bands[0].Columns[COL_REMARK].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Columns[COL_REMARK].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns[COL_REMARK].Header.VisiblePosition = 2;

            // Set last column containing delete row button
            UltraUtilities.CreateDeleteButton(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpAction"]);

            // Apply the default style
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Rejects a duplicate custom region name on leaving edit mode; cancelled edits and the
        /// case with no active cell are skipped.
        /// </summary>
        private void uGridRegions_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation || this.uGridRegions.ActiveCell == null)
            {
                return;
            }

            var table = this.uGridRegions.ActiveCell;

            // Duplicities not allowed
            if (table.Column.Key == COL_CUSTOM_REGION)
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, table, null, null);
            }
        }

        /// <summary>
        /// Detaches the grid, reloads the regions table and rebinds it directly.
        /// </summary>
        private void setCustomRegions()
        {
            this.uGridRegions.DataSource = null;

            // LoadRegionsTable refills the table created and given its schema in the constructor.
            this.MngLivestock.LoadRegionsTable(this.tblCustomRegions);

            this.uGridRegions.DataSource = this.tblCustomRegions;
        }

        /// <summary>
        /// Same save flow as the other tabs, applied to the custom regions table.
        /// </summary>
        private void uBtnRegionsSave_Click(object sender, EventArgs e)
        {
            // Potomci, kteří získali focus
            if (UltraUtilities.GridInEditOrRowDirty(this.uGridRegions))
            {
                MessageBox.Show( this.getText(1581),
                                 this.getText(122),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);
                return;
            }

            // Potvrzování smazaných řádků
            DataTable deletedRowsTable = this.tblCustomRegions.GetChanges(DataRowState.Deleted);

            if (deletedRowsTable != null && deletedRowsTable.Rows.Count > 0)
            {
                // Porce se odehraje jen, když existuje alespoň jeden smazaný řádek
                DialogResult result = MessageBox.Show( this.getText(1580), // Are you sure you want to delete the selected row(s)?
                                                       this.getText(122),  // Hlášení
                                                       MessageBoxButtons.YesNoCancel,
                                                       MessageBoxIcon.Warning);
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            // Save changes
            if (this.MngLivestock.SaveRegionsChanges(this.tblCustomRegions))
            {
                // Set only when SaveRegionsChanges reports success.
                this.ChangedData = true;
                MessageBox.Show( this.getText(407), // Data has been saved.
                                 this.getText(122),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Discards all pending changes of the regions table.
        /// </summary>
        private void uBtnRegionsUndo_Click(object sender, EventArgs e)
        {
            TableUtilities.DiscardChanges(this.tblCustomRegions);
        }

        #endregion

        /// <summary>
        /// The Close buttons on all three tabs share this handler; closing still goes through
        /// Form_FormClosing and its unsaved-data check.
        /// </summary>
        private void uBtnClose_Click(object sender, EventArgs e)
        {
            // Close the form
            this.Close();
        }

        /// <summary>
        /// Before the mass or excretion-rate dropdown opens, filters its rows to those whose
        /// livestock_category_id equals the edited row's category, so only defaults for that
        /// category are offered.
        /// </summary>
        private void uGridLivestock_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            UltraGridBase grid = null;

            switch (e.Cell.Column.Key)
            {
                case COL_MASS:
                case COL_EXCRETION_RATE:

                    // The filter is applied only when the resolved value list is a grid-based
                    // dropdown, as set up in setLivestockColumnTexts.
                    if (e.Cell.ValueListResolved is UltraGridBase)
                    {
                        grid = (UltraGridBase)e.Cell.ValueListResolved;

                        // The row's category id is cast straight to int, so the cell must hold a
                        // value; in the child band it is filled from the parent category through
                        // the relation.
                        UltraUtilities.ApplyGenericFilter(grid.DisplayLayout.Bands[0], COL_LIVESTOCK_CATEGORY_ID, (int)e.Cell.Row.Cells[COL_LIVESTOCK_CATEGORY_ID].Value, true);
                    }

                    break;
            }
        }

        #region Translations

        /// <summary>
        /// Looks up a text by id; if translation fails, the exception message is returned as the
        /// text, so a missing id shows a message instead of throwing.
        /// </summary>
        public String getText(int id)
        {
            try
            {
                return this.Translator.getTextByID(id);
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Looks up a text by the control's full path from UltraUtilities.getFullPath, with the
        /// same fallback to the exception message.
        /// </summary>
        public String getText(Control ctrl)
        {
            try
            {
                return this.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Called through the AfterLanguageChange subscription; it retranslates the form, tab and
        /// button captions, while grid captions change only when a grid's layout is initialized
        /// again.
        /// </summary>
        public void OnChangeLanguage(Spirit.TranslationManager.Language toLng)
        {
            this.translateTexts();
        }

        /// <summary>
        /// Sets the window title, tab captions and button captions from the translator; tabs are
        /// addressed by their keys.
        /// </summary>
        private void translateTexts()
        {
            this.Text = getText(567);//"Kategorie hospodářských zvířat";

            // 2. záložky 
            this.uGbxRegionsControls.Tabs[TAB_LIVESTOCK].Text = this.getText(820);
            // Tab captions come from texts 820, 693 and 404; the regions tab shares id 404 with
            // the region legends.
            this.uGbxRegionsControls.Tabs[TAB_MMS].Text =this.getText(693); 
            this.uGbxRegionsControls.Tabs[TAB_REGIONS].Text = this.getText(404);

            // 3.Buttons
            this.uBtnLivestockSave.Text = this.uBtnMMSSave.Text = this.uBtnRegionsSave.Text = getText(571);
            // The three Save, Undo and Close buttons each share one translated text (571, 832 and
            // 833).
            this.uBtnLivestockUndo.Text = this.uBtnMMSUndo.Text = this.uBtnRegionsUndo.Text = getText(832);
            this.uBtnClose.Text = this.uBtnMMSClose.Text = this.uBtnRegionsClose.Text = getText(833);
        }
        #endregion
    }
}
