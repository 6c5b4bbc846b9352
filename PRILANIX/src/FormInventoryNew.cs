/*
 * Creates a new inventory year. On load, the form reads the existing years from the inventory
 * table. It offers each existing year as a copy source, and each year in the
 * ShrItems.YearStart–YearEnd range not yet used as a new target. On Create it inserts the
 * Inventory. It then either copies every worksheet, documentation and reference-approach dataset
 * from the chosen source year, or fills defaults. Finally it points ShrItems.CurrentInventory at
 * the new year. The language-change subscription is added in the constructor and removed in
 * FormClosed, so texts follow the active language only while the form is open.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using System.Data.OleDb;


using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Form to add a new Inventory Year to the database
    /// </summary>
    public partial class FormInventoryNew : Form, ITranslatable 
    {
        /// <summary>
        /// Shared singleton that supplies the allowed year range, the country passed to the data
        /// managers and the CurrentInventory that Create overwrites.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Holds the boxed short Year of every existing inventory; Contains compares with Equals,
        /// so the free-year loop must probe with short values, not int, or nothing would ever
        /// match.
        /// </summary>
        private ArrayList arrYears;
        /// <summary>
        /// Only decides whether Create shows the extra advice message; it defaults to true until a
        /// caller sets FromMenu.
        /// </summary>
        private bool fromMenu;

        /// <summary>
        ///  Create a new instance of the form.
        /// </summary>
        public FormInventoryNew()
        {
            InitializeComponent();

            ShrItems = SharedItems.Instance;

            // Must be balanced by the removal in FormInventoryNew_FormClosed; otherwise the
            // language manager keeps a reference to this form after it closes.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;

            arrYears = new ArrayList();

            // Set default values
            fromMenu = true;

            // Runs after InitializeComponent because it overwrites the designer's fixed English
            // texts.
            translateTexts();
        }

        /// <summary>
        /// Event routine for form closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormInventoryNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        /// <summary>
        /// Getter / setter for variable "fromMenu"
        /// </summary>
        public bool FromMenu
        {
            get
            {
                return this.fromMenu;
            }
            set
            {
                this.fromMenu = value;
            }
        }

        /// <summary>
        /// Event routine for form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormInventoryNew_Load(object sender, EventArgs e)
        {
            // Hiding the title-bar buttons leaves Create, Cancel or the Escape key (mapped to
            // btnCancel) as the ways out.
            this.ControlBox = false;
            this.FillAvailableYears();
        }

        /// <summary>
        /// Subroutine to initialize combo box comInventoryYear
        /// </summary>
        private void FillAvailableYears()
        {
            // Uses the shared connection as it is; nothing here opens or closes it.
            OleDbCommand comDb = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader resDb = null;

            try
            {
                // Query database for list of all inventory years
                string strSQL;
                strSQL = "SELECT inventory_id, year, closed ";
                strSQL += "FROM inventory ";
                strSQL += "ORDER BY year";

                comDb.CommandText = strSQL;
                resDb = comDb.ExecuteReader();

                // Both lists are cleared first so that a repeated call does not duplicate years.
                this.arrYears.Clear();
                this.comSrcInventoryYear.Items.Clear();
                while (resDb.Read())
                {
                    Inventory inv = new Inventory();

                    // Direct unboxing casts: a NULL column or a column of another type throws,
                    // which ends in the catch below with both combos left partly or wholly
                    // unfilled.
                    inv.InventoryId = (int)resDb["inventory_id"];
                    inv.Year = (short)resDb["year"];
                    inv.Closed = (String)resDb["closed"];
                    
                    // Recorded so the loop below can skip years that already exist.
                    this.arrYears.Add(inv.Year);
                    // The Inventory object itself is the item, so btnCreate_Click can cast
                    // SelectedItem back to Inventory and read its InventoryId.
                    this.comSrcInventoryYear.Items.Add(inv);
                }
                resDb.Close();

                // Copying is offered only when at least one year exists; because the query orders
                // by year, the last item is the most recent one.
                if (this.comSrcInventoryYear.Items.Count > 0)
                {
                    this.optCreateCopy.Enabled = true;
                    this.comSrcInventoryYear.SelectedIndex = this.comSrcInventoryYear.Items.Count - 1;
                }
            }
            catch (System.Exception ex)
            {
                if (resDb != null && !resDb.IsClosed)
                {
                    resDb.Close();  // Close reader
                }

                // Returning here skips filling comInventoryYear, so it stays empty and
                // btnCreate_Click exits at its null check.
                MessageBox.Show(String.Format("{0} {1}", getText(1309), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            this.comInventoryYear.Items.Clear();
            // Inclusive range minus existing years: with YearStart 1990, YearEnd 1992 and an
            // existing 1991, the list holds 1990 and 1992.
            for (short year = this.ShrItems.YearStart; year <= this.ShrItems.YearEnd; year++)
            {
                if (!this.arrYears.Contains(year))
                {
                    this.comInventoryYear.Items.Add(year);
                }
            }

            // With no free year, both options and Create are disabled so no insert can be
            // attempted.
            if (this.comInventoryYear.Items.Count > 0)
            {
                this.comInventoryYear.SelectedIndex = 0;
            }
            else
            {
                this.optCreateCopy.Enabled = false;
                this.optCreateEmpty.Enabled = false;
                this.btnCreate.Enabled = false;
            }
        }

        /// <summary>
        /// Event routine for button "btnCreate" -> Create new inventory year
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Nothing happens when no target year is available or selected.
            if (this.comInventoryYear.SelectedItem == null)
            {
                return;
            }

            // The wait cursor is reset on both the error path and the normal end.
            Cursor.Current = Cursors.WaitCursor;

            // Insert new Inventory year
            Inventory newInventory = new Inventory();
            try
            {
                // The items are boxed shorts added by FillAvailableYears, so this unboxing cast
                // matches.
                newInventory.Year = (short)comInventoryYear.SelectedItem;
                // If the insert fails, the dialog stays open and no data is copied or initialized.
                newInventory.Insert();
            }
            catch (System.Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(String.Format("{0} {1}", getText(1316), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            // Fill inventory data
            if (this.optCreateCopy.Checked && this.comSrcInventoryYear.SelectedItem != null)
            {
                Inventory sourceInventory = (Inventory)this.comSrcInventoryYear.SelectedItem;

                this.CopyDataFromPreviousInventory(sourceInventory, newInventory);
            }
            else
            {
                // Initialize inventory data with default values
                this.InitializeInventoryData(newInventory);
            }

            // Store Inventory Year
            ShrItems.CurrentInventory.InventoryId = newInventory.InventoryId;
            // The fields are copied into the existing shared CurrentInventory object rather than
            // replacing it.
            ShrItems.CurrentInventory.Closed = newInventory.Closed;
            ShrItems.CurrentInventory.Year = newInventory.Year;

            // Notification message to user
            MessageBox.Show(String.Format("{0} {1}", getText(1317), ShrItems.CurrentInventory.Year.ToString()), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Give advice to change to newly created year
            if (this.fromMenu)
            {
                // The second message appears only when FromMenu is still true.
                MessageBox.Show(String.Format("{0} {1}.", getText(1308), ShrItems.CurrentInventory.Year.ToString()), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            Cursor.Current = Cursors.Default;
            // Closing raises FormClosed, which drops the language-change subscription.
            Close();
        }

        /// <summary>
        /// Fill the Base info with the info of another existing inventory year
        /// </summary>
        /// <param name="sourceInventory"></param>
        /// <param name="targetInventory"></param>
        private void CopyDataFromPreviousInventory(Inventory sourceInventory, Inventory targetInventory)
        {
            // One command object is reused for every statement below, with its parameters cleared
            // before each use.
            OleDbCommand comDb = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbCommand comDb2 = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader resDb = null;

            IWorksheet iWS = null;

            try
            {
                String strSQL;

                // Livestock is copied first, before any worksheet data.
                LivestockManager.CopyLivestock(sourceInventory.InventoryId, targetInventory.InventoryId);

                // Both static flags on LandType are set to false before the worksheet loop, so
                // each copy run starts with them cleared.
                LandType.CopyAETProcessed = LandType.CopyAATProcessed = false;

                ICodeListManager<WSCode, String> wsCodeListMng =  WSManager.MngWSNeutralName;
                // Visits each key of the "WSName" secondary index. Keys whose first part is
                // missing or not a string are skipped. Each named worksheet that WSManager can
                // create copies its own rows from the source to the target inventory.
                wsCodeListMng.LoopSecondaryIndexKeys("WSName", delegate(Object[] wsObject)
                {
                    if (wsObject.Length == 0 || !(wsObject[0] is string))
                    {
                        return;
                    }

                    String wsName = (String)wsObject[0];
                    iWS = WSManager.CreateWSByName(wsName);

                    if (iWS != null)
                    {
                        iWS.CopyInventoryData(sourceInventory, targetInventory);
                    }
                });
                                
                // Precursors
                strSQL = "INSERT INTO precursors (ipcc_code, inventory_id, em_nox, ";
                // Each statement copies the source rows with the inventory_id replaced by the
                // target id, keeping every other listed column.
                strSQL += "em_co, em_nmvoc, em_so2) ";
                strSQL += "SELECT ipcc_code, ?, ";
                strSQL += "em_nox, em_co, em_nmvoc, em_so2 ";
                strSQL += "FROM precursors WHERE ";
                strSQL += "inventory_id = ?";

                // OleDb binds ? placeholders by position, not by name: the target id must be added
                // first for the SELECT list and the source id second for the WHERE clause. Every
                // statement below keeps this order.
                comDb.CommandText = strSQL;
                comDb.Parameters.Clear();
                comDb.Parameters.Add("@target_id", OleDbType.Integer).Value = targetInventory.InventoryId;
                comDb.Parameters.Add("@source_id", OleDbType.Integer).Value = sourceInventory.InventoryId;
                comDb.ExecuteNonQuery();

                // Est documentation
                strSQL = "INSERT INTO est_documentation (inventory_id, documentation) ";
                strSQL += "SELECT ?, ";
                strSQL += "documentation ";
                strSQL += "FROM est_documentation WHERE ";
                strSQL += "inventory_id = ?";

                comDb.CommandText = strSQL;
                comDb.Parameters.Clear();
                comDb.Parameters.Add("@target_id", OleDbType.Integer).Value = targetInventory.InventoryId;
                comDb.Parameters.Add("@source_id", OleDbType.Integer).Value = sourceInventory.InventoryId;
                comDb.ExecuteNonQuery();

                // EBT documentation
                strSQL = "INSERT INTO ebt_documentation (report_id, inventory_id, documentation) ";
                // report_id is carried over so each copied documentation row stays tied to the
                // same report.
                strSQL += "SELECT report_id, ?, ";
                strSQL += "documentation ";
                strSQL += "FROM ebt_documentation WHERE ";
                strSQL += "inventory_id = ?";

                comDb.CommandText = strSQL;
                comDb.Parameters.Clear();
                comDb.Parameters.Add("@target_id", OleDbType.Integer).Value = targetInventory.InventoryId;
                comDb.Parameters.Add("@source_id", OleDbType.Integer).Value = sourceInventory.InventoryId;
                comDb.ExecuteNonQuery();

                // Short S documentation
                strSQL = "INSERT INTO short_sum_documentation (inventory_id, documentation) ";
                strSQL += "SELECT ?, ";
                strSQL += "documentation ";
                strSQL += "FROM short_sum_documentation WHERE ";
                strSQL += "inventory_id = ?";

                comDb.CommandText = strSQL;
                comDb.Parameters.Clear();
                comDb.Parameters.Add("@target_id", OleDbType.Integer).Value = targetInventory.InventoryId;
                comDb.Parameters.Add("@source_id", OleDbType.Integer).Value = sourceInventory.InventoryId;
                comDb.ExecuteNonQuery();

                // Sum documentation
                strSQL = "INSERT INTO sum_documentation (inventory_id, documentation) ";
                strSQL += "SELECT ?, ";
                strSQL += "documentation ";
                strSQL += "FROM sum_documentation WHERE ";
                strSQL += "inventory_id = ?";

                comDb.CommandText = strSQL;
                comDb.Parameters.Clear();
                comDb.Parameters.Add("@target_id", OleDbType.Integer).Value = targetInventory.InventoryId;
                comDb.Parameters.Add("@source_id", OleDbType.Integer).Value = sourceInventory.InventoryId;
                comDb.ExecuteNonQuery();

                // NAI documentation
                strSQL = "INSERT INTO nai_documentation (report_id, inventory_id, documentation) ";
                strSQL += "SELECT report_id, ?, ";
                strSQL += "documentation ";
                strSQL += "FROM nai_documentation WHERE ";
                strSQL += "inventory_id = ?";

                comDb.CommandText = strSQL;
                comDb.Parameters.Clear();
                comDb.Parameters.Add("@target_id", OleDbType.Integer).Value = targetInventory.InventoryId;
                comDb.Parameters.Add("@source_id", OleDbType.Integer).Value = sourceInventory.InventoryId;
                comDb.ExecuteNonQuery();
                
                // Worksheet.RA

                IInventoryDataManager comInv;
                                
                comInv = null;
                comInv = new ReferenceApproachData();
                if (comInv != null)
                {
                    // Reference approach data and its auxiliary data are copied last, using the
                    // country from ShrItems.
                    comInv.CopyInventoryData(sourceInventory, targetInventory, ShrItems.Country); 
                }

                comInv = new ReferenceApproachAuxiliaryData();
                if (comInv != null)
                {
                    comInv.CopyInventoryData(sourceInventory, targetInventory, ShrItems.Country);
                }
            }
            catch (System.Exception ex)
            {
                // An exception stops the remaining copy steps; rows already inserted by earlier
                // statements are not rolled back here.
                MessageBox.Show(String.Format("{0} {1}", getText(1318), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (resDb != null && !resDb.IsClosed)
                {
                    resDb.Close();  // Close reader
                }                
            }
        }

        /// <summary>
        /// Initialize Inventory data with default values
        /// </summary>
        /// <param name="inv">New inventory object</param>
        private void InitializeInventoryData(Inventory inv)
        {
            OleDbCommand comDb = new OleDbCommand("", DatabaseManager.Instance.Connection);

            new EfLimits();

            IWorksheet iWS = null;
            IInventoryDataManager iDM = null;

            try
            {
                String strSQL;

                // Creates one livestock row per livestock_type row for the new inventory, with
                // amount, mass, excretion rate and remark left NULL.
                strSQL = "INSERT INTO livestock (inventory_id, country_code, livestock_category_id, livestock_type_id, amount, mass, excretion_rate, remark) ";
                strSQL += "SELECT ?, lt.country_code, lt.livestock_category_id, lt.id, NULL, NULL, NULL, NULL ";
                strSQL += "FROM livestock_type lt";

                comDb.CommandText = strSQL;
                comDb.Parameters.Clear();
                comDb.Parameters.Add("@inventory_id", OleDbType.Integer).Value = inv.InventoryId;
                comDb.ExecuteNonQuery();

                ICodeListManager<WSCode, String> wsCodeListMng = WSManager.MngWSNeutralName;
                wsCodeListMng.LoopSecondaryIndexKeys("WSName", delegate(Object[] wsObject)
                {
                    if (wsObject.Length == 0 || !(wsObject[0] is string))
                    {
                        return;
                    }

                    String wsName = (String)wsObject[0];

                    // Worksheets that implement IInventoryDataManager are initialized with the
                    // country. The others are created again as plain IWorksheet and initialized
                    // without it.
                    iDM = WSManager.CreateWSByName(wsName) as IInventoryDataManager;
                    if (iDM != null)
                    {
                        iDM.InitializeInventoryData(inv, ShrItems.Country);
                    }
                    else
                    {
                        iWS = WSManager.CreateWSByName(wsName);
                        if (iWS != null)
                        {
                            iWS.InitializeInventoryData(inv);
                        }
                    }
                });
                                                
                // Reference approach data and its auxiliary data are initialized after all
                // worksheets.
                iDM = new ReferenceApproachData();
                if (iDM != null)
                {
                    iDM.InitializeInventoryData(inv, ShrItems.Country);
                }

                iDM = new ReferenceApproachAuxiliaryData();
                if (iDM != null)
                {
                    iDM.InitializeInventoryData(inv, ShrItems.Country);
                }
            }
            catch (System.Exception ex)
            {
                // The error is only shown; btnCreate_Click still records the new year as current.
                MessageBox.Show(String.Format("{0} {1}", getText(1319), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event routine for radio button "optCreateCopy"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void optCreateCopy_CheckedChanged(object sender, EventArgs e)
        {
            // The source combo is usable only while copying is selected; the designer starts it
            // disabled.
            this.comSrcInventoryYear.Enabled = this.optCreateCopy.Checked;
        }

        /// <summary>
        /// Get text from string table by id
        /// </summary>
        /// <param name="id">id in string table</param>
        /// <returns>text</returns>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        /// <summary>
        /// Get text from string table by control name 
        /// </summary>
        /// <param name="ctrl">control with full name designation</param>
        /// <returns>text</returns>
        private string getText(Control ctrl)
        {
            // Looks the text up by the control's full path rather than by a numeric id.
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        /// <summary>
        /// Translate texts
        /// </summary>
        private void translateTexts()
        {
            // Fixed string-table ids; called from the constructor and again on every language
            // change.
            this.Text = getText(1310);

            this.lblWelcome.Text = getText(1311);
            this.lblNewInventoryYear.Text = getText(1312);
            this.optCreateEmpty.Text = getText(1313);
            this.optCreateCopy.Text = getText(1314);
            this.btnCreate.Text = getText(1315);

            this.btnCancel.Text = getText(113);
        }

        /// <summary>
        /// Event when Language is changed
        /// </summary>
        /// <param name="toLng">Language object</param>
        public void OnChangeLanguage(Language toLng)
        {
            this.translateTexts();
        }
    }
}
