/*
 * Lets the user pick an exported XML file, check it and choose which categories from it to load
 * into the current inventory. btnOpen_Click loads the file and runs four checks in turn: loading,
 * Program.VerifyXml, schema validation and an export version match. It then shows the file's
 * header values and fills the checkbox tree. ipccList is the state the methods share:
 * btnOpen_Click fills it, treeCategories_AfterCheck keeps it in step with the boxes, and
 * btnImport_Click and ClearDatabaseTables use it as the filter. The import reads tiers, then every
 * record, then the first table14b element, all inside one database transaction, and reports the
 * codes it wrote to successfulImport listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Diagnostics;
using Infragistics.Win.UltraWinTree;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class FormImportWorksheetData : Form, ITranslatable
    {
        /// <summary>
        /// Replaced on every Open as soon as a file is chosen, even when a later check rejects it;
        /// btnImport_Click reads whatever the last Open left here.
        /// </summary>
        private XmlDocument xmlDoc;
        /// <summary>
        /// Cleared just before each Validate call and set by ValidationEventHandler on the first
        /// schema error. It is a field because the handler runs as a callback and has no other way
        /// to tell btnOpen_Click that validation failed.
        /// </summary>
        private bool validationError;
        /// <summary>
        /// Holds the category codes as strings, with no duplicates and no empty codes. Every lookup
        /// is a linear Contains, so each check costs time in proportion to the number of codes.
        /// </summary>
        private ArrayList ipccList;
        /// <summary>
        /// Taken from the singleton in the constructor. Its CurrentInventory and Country supply the
        /// keys written with every imported row.
        /// </summary>
        private SharedItems ShrItems;

        /// <summary>
        /// Raised only from raiseSuccessfulImportEvent, after a committed import that recorded at
        /// least one code.
        /// </summary>
        public event dlgSuccessfulImport successfulImport;

        /// <summary>
        /// Does nothing when there are no arguments or no subscribers, so callers need no checks of
        /// their own.
        /// </summary>
        private void raiseSuccessfulImportEvent(ImportArgs e)
        {
            if ((e != null) && (successfulImport != null))
            {
                successfulImport(this, e); //call the event;
            }
        }  

        /// <summary>
        /// The wait cursor is set before the controls are built and reset in FormImport_Shown.
        /// translateTexts must run after InitializeComponent because it writes into the controls
        /// that call creates.
        /// </summary>
        public FormImportWorksheetData()
        {
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            // The form closes itself when the shared connection closes, because every later step
            // reads from or writes to that connection.
            DatabaseManager.Instance.OnConnectionClosed += new Action(this.DatabaseManager_OnConnectionClosed);
            // Both subscriptions go to long-lived singletons. FormImport_FormClosed removes them,
            // so the singletons stop calling a form that has closed.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        /// <summary>
        /// Close raises FormClosed, which removes this handler, so it can run at most once for each
        /// form.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            this.Close();
        }

        private void FormImport_Load(object sender, EventArgs e)
        {
        }

        private void FormImport_Shown(object sender, EventArgs e)
        {
            // Ends the wait cursor that the constructor set, once the form is first on screen.
            Cursor.Current = Cursors.Default;
        }

        private void FormImport_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A newly built delegate removes the earlier one because delegates are matched by
            // their target and method, not by the instance.
            DatabaseManager.Instance.OnConnectionClosed -= new Action(this.DatabaseManager_OnConnectionClosed);
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        /// <summary>
        /// Each check below that fails resets the cursor, shows its message and returns, and leaves
        /// btnImport disabled. The tree and ipccList keep whatever the previous file put there
        /// until the last step replaces them.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            string pathToOpen;

            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.DefaultExt = "xml";
            openFileDlg.Filter = "XML files (*.xml)|*.xml";
            openFileDlg.Title = getText(1443);
            DialogResult result = openFileDlg.ShowDialog();
            // Cancelling the dialog leaves the form exactly as it was, including an earlier file
            // that was already loaded.
            if (result != DialogResult.OK)
            {
                return;
            }
            
            // Repaints the form so that the area the dialog covered is redrawn before the long
            // load begins.
            this.Refresh();
            Cursor.Current = Cursors.WaitCursor;
            // Import is turned off first, so a file rejected by any check below can't be imported.
            // Only the end of this method turns it back on.
            btnImport.Enabled = false;
            txtVersion.Text = "";
            txtSourceYear.Text = "";
            txtNumRecords.Text = "";
            // View is enabled as soon as a file is chosen, even one that later fails to load, so
            // the user can open and inspect a rejected file.
            btnViewFile.Enabled = true;

            pathToOpen = openFileDlg.FileName;
            txtFileName.Text = openFileDlg.FileName;

            xmlDoc = new XmlDocument();
            // With no resolver, the document fetches no external resources, such as DTDs or
            // external entities, while it loads.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(pathToOpen);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1444), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // A false result and an exception get different messages: a warning for a file
                // that fails verification, an error for a failure inside the check.
                if (!Program.VerifyXml(xmlDoc))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(getText(1445), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1446), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ValidationEventHandler eventHandler = new ValidationEventHandler(ValidationEventHandler);
            const string schemaFileName = "http://prilanix.example/PRILANIXExport";
            try
            {
                validationError = false;
                // The schema is registered under the namespace named in the constant above, and
                // the .xsd is loaded from the xsd folder next to the application.
                xmlDoc.Schemas.Add(schemaFileName, AppDomain.CurrentDomain.BaseDirectory + @"\xsd\PRILANIXExport.xsd");
                // Validate calls the handler once for each problem it finds. Only errors set
                // validationError; warnings let the load go on.
                xmlDoc.Validate(eventHandler);
                // The handler has already shown its message, so this path only resets the cursor.
                if (validationError)
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }

                // For a missing element the indexer [0] returns null, and InnerText then throws.
                // The catch below reports it with message 1447.
                txtVersion.Text = xmlDoc.DocumentElement.GetElementsByTagName("Version")[0].InnerText;
                txtSourceYear.Text = xmlDoc.DocumentElement.GetElementsByTagName("inventoryYear")[0].InnerText;
                // Stored in a static on LandType, so it stays set after this form closes and is
                // there when landTypes elements are imported.
                LandType.LandTypeImportCountryCode = xmlDoc.DocumentElement.GetElementsByTagName("countryCode")[0].InnerText;
                // Counts record elements at any depth. btnImport_Click uses the same count as the
                // base of the progress bar maximum.
                txtNumRecords.Text = xmlDoc.DocumentElement.GetElementsByTagName("record").Count.ToString();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1447), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The two strings are compared exactly, so a version that differs by even one
            // character, such as extra whitespace, rejects the file.
            if (txtVersion.Text != Program.exportVersion)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1449), Program.exportVersion), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Collects each ipccCode found anywhere in the document once. This list seeds the tree
            // and is the filter for every later import step. The empty code of a remark kept for a
            // whole worksheet (1.C) names no category and is left out.
            ipccList = new ArrayList();
            // GetElementsByTagName finds matches at every depth, so codes from tiers, records and
            // every other section are all collected.
            foreach (XmlNode node in xmlDoc.DocumentElement.GetElementsByTagName("ipccCode"))
            {
                if (node.InnerText != "" && !ipccList.Contains(node.InnerText))
                {
                    ipccList.Add(node.InnerText);
                }
            }
            // Skip lists only take codes away. Remove deletes only the first match, and that is
            // enough because the list was built with no duplicates.
            foreach (XmlNode node in xmlDoc.DocumentElement.GetElementsByTagName("skipIpccCodeList"))
            {
                if (node.HasChildNodes)
                {
                    foreach (XmlNode list in node.ChildNodes)
                    {
                        if (ipccList.Contains(list.InnerText))
                        {
                            ipccList.Remove(list.InnerText);
                        }
                    }
                } //end if node has childs nodes
            } //next skipIpccCodeList element
            // The tree is built only after ipccList is final, so every node stands for a code that
            // will be imported.
            AddTreeNodes();
            treeCategories.ExpandAll();
            // Reached only when every check above has passed. This is the single place that
            // enables importing.
            btnImport.Enabled = true;            
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Only the first error is reported. The early return at the top keeps later errors in the
        /// same file from each opening a message box.
        /// </summary>
        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            if (validationError)
            {
                return;
            }

            if (e.Severity == XmlSeverityType.Error)
            {
                validationError = true;
                // The cursor is reset for the message box and set to wait again afterwards,
                // because validation goes on after the handler returns.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1450), e.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Cursor.Current = Cursors.WaitCursor;
            }
                                
            return;
        }

        private void btnViewFile_Click(object sender, EventArgs e)
        {
            // Opens the file in whatever program the shell has registered for its type. Any
            // exception from Start is not caught here.
            Process browse = new Process();
            browse.StartInfo.FileName = txtFileName.Text;
            browse.StartInfo.UseShellExecute = true;
            browse.Start();
        }

        /// <summary>
        /// Add nodes into TreeView control
        /// </summary>
        private void AddTreeNodes()
        {
            // Clearing the tree first drops the previous file's nodes. The Reference Approach node
            // comes first, then the matching categories in the manager's loop order. A code in
            // ipccList that matches no category gets no node, but it stays in ipccList and is
            // still part of the import.
            IpccCategory refApproach;
            UltraTreeNode newNode = null;
            treeCategories.Nodes.Clear();

            // This code is matched as a literal string and gets its node from the static category,
            // not from the manager's loop.
            if (ipccList.Contains("1.A - Reference Approach"))
            {
                refApproach = IpccCategory.ReferenceApproach;
                newNode = treeCategories.Nodes.Add(refApproach.IpccCode, refApproach.IpccName);
                newNode.DataKey = refApproach;
                // Every node starts checked, which agrees with its code already being in ipccList.
                newNode.CheckedState = CheckState.Checked;
            } //end ReferenceApproach

            try
            {
                // The delegate runs once for each known category. If it throws partway through,
                // the nodes added so far remain and the message below is shown, but btnOpen_Click
                // still enables Import.
                Managers.MngIpccCategory.LoopAndExecute(delegate(IpccCategory ipcc)
                {
                    if (ipccList.Contains(ipcc.IpccCode))
                    {
                        newNode = treeCategories.Nodes.Add(ipcc.IpccCode, ipcc.FullName);
                        newNode.DataKey = ipcc;
                        newNode.CheckedState = CheckState.Checked;
                    }
                    return;
                });                
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0} {1}", getText(141), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the list of codes the import wrote, in order of first appearance. For example,
        /// the codes "1.A.1", "1.A.1" and "" leave a single entry, "1.A.1". Null or empty codes
        /// never enter the list.
        /// </summary>
        private void checkDuplicityAndAddIpccCode(IList<string> lstIpccCode, string ipccCode)
        {
            if (lstIpccCode.Contains(ipccCode) || string.IsNullOrEmpty(ipccCode))
            {
                return;
            }
            lstIpccCode.Add(ipccCode);
        }

        /// <summary>
        /// Doubles apostrophes so a text value can be placed inside an SQL string literal
        /// </summary>
        private static string escapeSql(string value)
        {
            // Each apostrophe is doubled, so a'b becomes a''b. A null value is returned as null.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks that a text value is a finite number so it can be placed into an SQL statement
        /// </summary>
        private static string sqlNumber(string value)
        {
            // Uses the invariant culture, so "1.5" parses whatever the user's culture, while "1,5"
            // throws because Float allows no thousands separator. Null or empty text throws as
            // well.
            double number = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            // "NaN" and "Infinity" parse under the invariant culture, so they have to be rejected
            // here, after parsing.
            if (double.IsNaN(number) || double.IsInfinity(number))
            {
                throw new FormatException(value);
            }
            // The trimmed original text is returned, not a reformatted number, so "1e3" goes into
            // the SQL just as written. Trimming removes the surrounding whitespace that Parse
            // accepted.
            return value.Trim();
        }

        /// <summary>
        /// Save data from chosen IPCC Categories into DataBase
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            // Each text value is wrapped in this character around its escapeSql result to form an
            // SQL string literal. Numbers go in through sqlNumber with no quotes, and a nil value
            // becomes the bare word NULL.
            const string Apostrophe = "'";
            string precursors_insert1 = "INSERT INTO precursors (inventory_id, ipcc_code, em_nox, em_co, ";
            precursors_insert1 += "em_nmvoc, em_so2) VALUES (";
            string precursors_delete1 = "DELETE FROM precursors WHERE ";
            string wks_calc_type_delete1 = "DELETE FROM worksheet_calculation_type WHERE ";
            string wks_calc_type_insert1 = "INSERT INTO worksheet_calculation_type (inventory_id, country_code, ipcc_code, worksheet, calculation_type_id) VALUES (";
            string selected_calc_type_insert1 = "INSERT INTO selected_calculation_type (inventory_id, country_code, ipcc_code, worksheet, gas_id, calculation_type_id) VALUES (";
            string selected_calc_type_delete1 = "DELETE FROM selected_calculation_type WHERE ";
            string uncertainty_ad_insert1 = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            string uncertainty_ad_delete1 = "DELETE FROM uncertainty_ad WHERE ";
            string uncertainty_ef_insert1 = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, gas_id, worksheet, ef_u_lower, ef_u_upper) VALUES (";
            string uncertainty_ef_delete1 = "DELETE FROM uncertainty_ef WHERE ";
            string wks_remark_insert1 = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) VALUES (";
            string wks_remark_delete1 = "DELETE FROM worksheet_remark WHERE ";
            string fuel_types_adu_insert1 = "INSERT INTO fuel_type_adu (inventory_id, fuel_type_id, ipcc_code, ad_u_lower, ad_u_upper) VALUES (";
            string fuel_types_adu_delete1 = "DELETE FROM fuel_type_adu WHERE ";
            string fuel_types_efu_insert1 = "INSERT INTO fuel_type_efu (inventory_id, fuel_type_id, ipcc_code, gas_id, ef_u_lower, ef_u_upper) VALUES (";
            string fuel_types_efu_delete1 = "DELETE FROM fuel_type_efu WHERE ";

            // The user confirms against the year of the inventory that is current, because every
            // row below is keyed by its InventoryId.
            DialogResult result = MessageBox.Show(string.Format("{0} ({1}). {2}", getText(1451), ShrItems.CurrentInventory.Year.ToString(),
                getText(1452)), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                return;
            }

            XmlNodeReader nodeReader = null;
            XmlReader reader = null;
            // The command uses the shared connection. The transaction is attached after
            // BeginTransaction below, and every hand-written statement in the switch reuses this
            // one command.
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            // Filled through checkDuplicityAndAddIpccCode, both by the cases in the switch and by
            // callbacks from worksheet objects, then handed to listeners in ImportArgs.
            IList<string> lstIpccCode = new List<string>();
            // The tier each category had before the import changed it, put back on a rollback.
            IList<KeyValuePair<IpccCategory, Tier>> oldTiers = new List<KeyValuePair<IpccCategory, Tier>>();

            Cursor.Current = Cursors.WaitCursor;
            FormProgress pForm = new FormProgress();
            // The maximum counts every record element plus every table14b element. Each record
            // read adds one, and the table14b step adds one more.
            pForm.ProgressBar.Maximum = xmlDoc.GetElementsByTagName("record").Count; //list of records to import
            //add all 14b records count 
            pForm.ProgressBar.Maximum += xmlDoc.GetElementsByTagName("table14b").Count;
            pForm.Show(this); 
            pForm.Refresh();

            // ClearDatabaseTables uses ipccList, so every ticked category's worksheets are emptied
            // before anything is written. This happens even when the file holds no record data for
            // that category. The clearing and all the writes run in one transaction, so a failure
            // anywhere in the import leaves the stored data as it was.
            try
            {
                // The transaction is kept on the shared manager and set back to null after commit
                // or rollback. The catch uses that null to tell whether there is anything to roll
                // back.
                DatabaseManager.Instance.Transaction = DatabaseManager.Instance.Connection.BeginTransaction();
                // Set through DbCommand, as OleDbCommand.Transaction takes an OleDbTransaction.
                ((System.Data.Common.DbCommand)cmd).Transaction = DatabaseManager.Instance.Transaction;
                //delete current data and ipcc worksheet setting first
                ClearDatabaseTables();

                //save ipcc category setting - change tier
                nodeReader = new XmlNodeReader(xmlDoc);
                // MoveToContent skips the XML declaration and places the reader on the document
                // element, so the searches below start from the top.
                nodeReader.MoveToContent(); //set Read position of nodeReader to record element

                // Finds the first tiers element in document order. The subtree reader then keeps
                // the tier pass inside that element.
                nodeReader.ReadToFollowing("tiers");
                reader = nodeReader.ReadSubtree();
                // Each element the loop meets makes ReadToFollowing jump ahead to the next
                // ipccCode, so one code is handled per pass. When none are left the subtree is
                // used up, ReadString returns empty text, and that matches no code in ipccList.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        reader.ReadToFollowing("ipccCode");
                        // ReadString leaves the reader on the end tag of ipccCode, so the tierId
                        // search that follows starts right after it.
                        string ipccCode = reader.ReadString();
                        if (ipccList.Contains(ipccCode))
                        {
                            reader.ReadToFollowing("tierId");
                            // A tierId that is not a valid Int16 throws here and ends the import.
                            // The rollback in the catch then restores the cleared category tables.
                            short tierId = short.Parse(reader.ReadString());
                            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
                            // Only real changes are recorded and applied, so a tier that stays the
                            // same puts no entry in oldTiers.
                            if (ipcc.CurrentTier.Id != tierId)
                            {
                                // The old tier is saved before ChangeTier runs, so the catch can
                                // restore the in-memory value after a rollback.
                                oldTiers.Add(new KeyValuePair<IpccCategory, Tier>(ipcc, ipcc.CurrentTier));
                                ipcc.ChangeTier(Managers.MngTier.GetItem(tierId));
                            }
                        }
                    }
                }

                // Closing each subtree reader moves nodeReader to the end of that record, so the
                // next ReadToFollowing finds the next record and never reads a nested element
                // twice.
                while (nodeReader.ReadToFollowing("record"))  //set Read position of nodeReader to record element
                {           
                    reader = nodeReader.ReadSubtree();
                    while (reader.Read())
                    {
                        // The first element the subtree reader meets is the record element itself.
                        // Elements that neither a worksheet nor a case below recognizes fall
                        // through and are skipped.
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            //read current worksheet data
                            IWorksheet ws = WSManager.CreateWSByXmlElementName(reader.LocalName);
                            // A worksheet that recognizes the element reads its own data, checks
                            // ipccList itself and reports the codes it writes through the
                            // callback. continue then skips the switch.
                            if (ws != null)
                            {
                                ws.SaveXmlRecord(reader, ipccList, delegate (string ipccCode)
                                {
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                });
                                continue;
                            }

                            switch (reader.LocalName)
                            {
                                #region Precursors
                                // Only precursors of ticked categories are written. The delete
                                // that comes before the insert keeps a single row for each
                                // inventory and code, so the last element in the file for a code
                                // wins.
                                case ("precursor"):
                                    reader.ReadToFollowing("ipccCode");
                                    string ipccCode = reader.ReadString();
                                    if (!ipccList.Contains(ipccCode))
                                    {
                                        break;
                                    }
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                    ipccCode = Apostrophe + escapeSql(ipccCode) + Apostrophe;

                                    reader.ReadToFollowing("emissionsNOX");
                                    string em_nox;
                                    // The attribute is looked up by its qualified name, so the
                                    // file must use the xsi prefix for a nil value to be seen.
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        em_nox = "NULL";
                                    }
                                    else
                                    {
                                        em_nox = sqlNumber(reader.ReadString());
                                    }

                                    reader.ReadToFollowing("emissionsCO");
                                    string em_co;
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        em_co = "NULL";
                                    }
                                    else
                                    {
                                        em_co = sqlNumber(reader.ReadString());
                                    }

                                    reader.ReadToFollowing("emissionsNMVOC");
                                    string em_nmvoc;
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        em_nmvoc = "NULL";
                                    }
                                    else
                                    {
                                        em_nmvoc = sqlNumber(reader.ReadString());
                                    }

                                    reader.ReadToFollowing("emissionsSO2");
                                    string em_so2;
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        em_so2 = "NULL";
                                    }
                                    else
                                    {
                                        em_so2 = sqlNumber(reader.ReadString());
                                    }

                                    //delete precursors 
                                    cmd.CommandText = precursors_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                           "ipcc_code = " + ipccCode;
                                    cmd.ExecuteNonQuery();
                                    //insert precursors
                                    cmd.CommandText = precursors_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                                    cmd.CommandText = cmd.CommandText + ipccCode + ", " + em_nox + ", " + em_co + ", ";
                                    cmd.CommandText = cmd.CommandText + em_nmvoc + ", " + em_so2 + ")";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //Precursors
                                #region WksCalculationType
                                // This case does not look at ipccList, and it does not add its
                                // code to lstIpccCode. ReadToFollowing only moves forward, so the
                                // children must come in the order the schema sets.
                                case ("worksheetCalculationType"):
                                    reader.ReadToFollowing("countryCode");
                                    string countryCode = reader.ReadString();
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    reader.ReadToFollowing("worksheet");
                                    string worksheet = reader.ReadString();

                                    reader.ReadToFollowing("calcTypeID");
                                    // With a nil calcTypeID nothing is deleted or written for this
                                    // element, and the rows already stored stay as they are.
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        break;
                                    }
                                    string calcTypeId = sqlNumber(reader.ReadString());

                                    //delete current records
                                    cmd.CommandText = wks_calc_type_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                        "ipcc_code = '" + escapeSql(ipccCode) + "'";
                                    cmd.ExecuteNonQuery();
                                    //insert records
                                    cmd.CommandText = wks_calc_type_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", '";
                                    cmd.CommandText = cmd.CommandText + escapeSql(countryCode) + "', ";
                                    cmd.CommandText = cmd.CommandText + "'" + escapeSql(ipccCode) + "', '" + escapeSql(worksheet) + "', " + calcTypeId + " )";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //WksCalculationType
                                #region SelectedCalculationType
                                // Same pattern as worksheetCalculationType, except that the gas
                                // narrows the delete. Two elements with the same code and gas but
                                // different worksheets leave only the last one.
                                case ("selectedCalculationType"):
                                    reader.ReadToFollowing("countryCode");
                                    countryCode = reader.ReadString();
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    reader.ReadToFollowing("worksheet");
                                    worksheet = reader.ReadString();
                                    reader.ReadToFollowing("gasId");
                                    string gasId = sqlNumber(reader.ReadString());

                                    reader.ReadToFollowing("calcTypeID");
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        break;
                                    }
                                    calcTypeId = sqlNumber(reader.ReadString());

                                    //delete current records
                                    cmd.CommandText = selected_calc_type_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                        "ipcc_code = '" + escapeSql(ipccCode) + "' AND " +
                                        "gas_id = + " + gasId;
                                    cmd.ExecuteNonQuery();
                                    //insert records
                                    cmd.CommandText = selected_calc_type_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", '";
                                    cmd.CommandText = cmd.CommandText + escapeSql(countryCode) + "', ";
                                    cmd.CommandText = cmd.CommandText + "'" + escapeSql(ipccCode) + "', '" + escapeSql(worksheet) + "', " + gasId + ", " + calcTypeId + " )";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //SelectedCalculationType
                                #region UncertaintiesAD
                                // Writes whatever ipccList holds, but still records its code in
                                // lstIpccCode.
                                case ("uncertaintyAd"):
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                    reader.ReadToFollowing("worksheet");
                                    // A nil worksheet becomes the empty SQL literal '' in both the
                                    // delete and the insert, so stored rows with an empty
                                    // worksheet are the ones it replaces. Here worksheet holds a
                                    // quoted literal, whereas the other cases hold the raw name.
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        worksheet = "''";
                                    }
                                    else
                                    {
                                        worksheet = Apostrophe + escapeSql(reader.ReadString()) + Apostrophe;
                                    }
                                    reader.ReadToFollowing("adUncertaintyLower");
                                    string ad_u_lower = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("adUncertaintyUpper");
                                    string ad_u_upper = sqlNumber(reader.ReadString());

                                    //delete current records
                                    cmd.CommandText = uncertainty_ad_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                        "ipcc_code = '" + escapeSql(ipccCode) + "' AND " +
                                        "worksheet = " + worksheet;
                                    cmd.ExecuteNonQuery();
                                    //insert records
                                    cmd.CommandText = uncertainty_ad_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                                    cmd.CommandText = cmd.CommandText + "'" + escapeSql(ipccCode) + "', " + worksheet + ", " + ad_u_lower + ", " + ad_u_upper + ")";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //UncertaintiesAD
                                #region UncertaintiesEF
                                // Same as uncertaintyAd, except that the gas is also part of both
                                // the delete key and the inserted row.
                                case ("uncertaintyEf"):
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                    reader.ReadToFollowing("gasId");
                                    gasId = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("worksheet");
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        worksheet = "''";
                                    }
                                    else
                                    {
                                        worksheet = Apostrophe + escapeSql(reader.ReadString()) + Apostrophe;
                                    }

                                    reader.ReadToFollowing("efUncertaintyLower");
                                    string ef_u_lower = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("efUncertaintyUpper");
                                    string ef_u_upper = sqlNumber(reader.ReadString());

                                    //delete current records
                                    cmd.CommandText = uncertainty_ef_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                        "ipcc_code = '" + escapeSql(ipccCode) + "' AND " +
                                        "gas_id = " + gasId + " AND " +
                                        "worksheet = " + worksheet;
                                    cmd.ExecuteNonQuery();
                                    //insert records
                                    cmd.CommandText = uncertainty_ef_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                                    cmd.CommandText = cmd.CommandText + "'" + escapeSql(ipccCode) + "', " + gasId + ", " + worksheet + ", ";
                                    cmd.CommandText = cmd.CommandText + ef_u_lower + ", " + ef_u_upper + ")";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //UncertaintiesEF
                                #region WorksheetRemarks
                                // The remark text is kept twice: remarkText stays null for a nil
                                // remark and feeds the parameterized path, while remark is the SQL
                                // literal (or NULL) used by the plain table.
                                case ("worksheetRemark"):
                                    reader.ReadToFollowing("worksheet");
                                    worksheet = reader.ReadString();
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                    reader.ReadToFollowing("remark");
                                    string remark;
                                    string remarkText = null;
                                    if (reader.GetAttribute("xsi:nil") == "true")
                                    {
                                        remark = "NULL";
                                    }
                                    else
                                    {
                                        remarkText = reader.ReadString();
                                        remark = Apostrophe + escapeSql(remarkText) + Apostrophe;
                                    }

                                    // Worksheets built on AWorksheetExt read their remarks from
                                    // worksheet_remark_ext, which keys them by country as well.
                                    if (WSManager.CreateWSByName(worksheet) is AWorksheetExt)
                                    {
                                        // Parameter placeholders are filled in order from the
                                        // arguments that follow. The country comes from
                                        // SharedItems, not from the file.
                                        SqlParams.Execute(DatabaseManager.Instance.CommandExecutor, DatabaseManager.Instance.CommandFactory,
                                            "DELETE FROM worksheet_remark_ext WHERE inventory_id = ? AND country_code = ? AND worksheet = ? AND ipcc_code = ?",
                                            ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, worksheet, ipccCode);
                                        SqlParams.Execute(DatabaseManager.Instance.CommandExecutor, DatabaseManager.Instance.CommandFactory,
                                            "INSERT INTO worksheet_remark_ext (inventory_id, country_code, worksheet, ipcc_code, remark) VALUES (?, ?, ?, ?, ?)",
                                            ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, worksheet, ipccCode, remarkText);
                                        // break skips the plain worksheet_remark statements, so
                                        // each remark is written to exactly one of the two tables.
                                        break;
                                    }

                                    //delete current records
                                    cmd.CommandText = wks_remark_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                        "worksheet = '" + escapeSql(worksheet) + "' AND " +
                                        "ipcc_code = '" + escapeSql(ipccCode) + "'";
                                    cmd.ExecuteNonQuery();
                                    //insert records
                                    cmd.CommandText = wks_remark_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                                    cmd.CommandText = cmd.CommandText + "'" + escapeSql(worksheet) + "', '" + escapeSql(ipccCode) + "', " + remark + ")";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //WorksheetRemarks
                                #region Worksheet_1A
                                // The worksheet object reads this element itself, checks ipccList,
                                // and reports the codes it writes through the callback.
                                case ("worksheet1AConversionFactorType"):
                                    ws1A ws1AWs = WSManager.CreateWSByName("worksheet_1A") as ws1A;
                                    if (ws1AWs != null)
                                    {
                                        ws1AWs.SaveXmlConversionFactorType(reader, ipccList, delegate (string code)
                                        {
                                            checkDuplicityAndAddIpccCode(lstIpccCode, code);
                                        });
                                    }
                                    break;
                                #endregion //Worksheet_1A
                                #region FuelTypesADU
                                // Each row is keyed by inventory, fuel type and code. The delete
                                // before the insert means the last element in the file for a key
                                // wins.
                                case ("fuelTypeAdUncertainty"):
                                    reader.ReadToFollowing("fuelTypeId");
                                    string fuelTypeId = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                    reader.ReadToFollowing("uncertaintyLower");
                                    ad_u_lower = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("uncertaintyUpper");
                                    ad_u_upper = sqlNumber(reader.ReadString());

                                    //delete current records
                                    cmd.CommandText = fuel_types_adu_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                        "fuel_type_id = " + fuelTypeId + " AND " +
                                        "ipcc_code = '" + escapeSql(ipccCode) + "'";
                                    cmd.ExecuteNonQuery();
                                    //insert records
                                    cmd.CommandText = fuel_types_adu_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                                    cmd.CommandText = cmd.CommandText + fuelTypeId + ", '" + escapeSql(ipccCode) + "', ";
                                    cmd.CommandText = cmd.CommandText + ad_u_lower + ", " + ad_u_upper + ")";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //FuelTypesADU
                                #region FuelTypesEFU
                                // Same as the activity uncertainty above, with the gas added to
                                // both the delete key and the inserted row.
                                case ("fuelTypeEfUncertainty"):
                                    reader.ReadToFollowing("fuelTypeId");
                                    fuelTypeId = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                    reader.ReadToFollowing("gasId");
                                    gasId = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("uncertaintyLower");
                                    ef_u_lower = sqlNumber(reader.ReadString());
                                    reader.ReadToFollowing("uncertaintyUpper");
                                    ef_u_upper = sqlNumber(reader.ReadString());

                                    //delete current records
                                    cmd.CommandText = fuel_types_efu_delete1 + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND " +
                                        "fuel_type_id = " + fuelTypeId + " AND " +
                                        "ipcc_code = '" + escapeSql(ipccCode) + "' AND " +
                                        "gas_id = " + gasId;
                                    cmd.ExecuteNonQuery();
                                    //insert records
                                    cmd.CommandText = fuel_types_efu_insert1 + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                                    cmd.CommandText = cmd.CommandText + fuelTypeId + ", '" + escapeSql(ipccCode) + "', " + gasId + ", ";
                                    cmd.CommandText = cmd.CommandText + ef_u_lower + ", " + ef_u_upper + ")";
                                    cmd.ExecuteNonQuery();
                                    break;
                                #endregion //FuelTypesEFU
                                #region Worksheet_3A
                                #region Livestock
                                // A new manager reads the whole livestockCategories element.
                                // Neither ipccList nor lstIpccCode is involved.
                                case ("livestockCategories"):
                                    LivestockManager lManager = new LivestockManager();
                                    lManager.ImportLivestockFromXml(reader);
                                    break;
                                #endregion //Livestock
                                #region CustomRegions
                                case ("customRegions"):
                                    // Built with fixed table and element names only so that this
                                    // element's regions can be imported.
                                    ws3ACalculations calculationsWs = new ws3ACalculations("worksheet_3A_calculations", "worksheet3ACalculations");
                                    calculationsWs.ImportRegionsFromXml(reader);
                                    break;
                                #endregion //CustomRegions
                                #region ManureManagement
                                case ("customManureManagementSystems"):
                                    // A separate instance of the same worksheet class reads the
                                    // manure management systems element.
                                    ws3ACalculations calculationsWs1 = new ws3ACalculations("worksheet_3A_calculations", "worksheet3ACalculations");
                                    calculationsWs1.ImportManureManagementSystemsFromXml(reader);
                                    break;
                                #endregion //ManureManagement
                                #region CalculationParams
                                case ("worksheet3AParams"):
                                    // If the name doesn't resolve to ws3ANApplied, the cast gives
                                    // null and the element is skipped without any error.
                                    ws3ANApplied ws3ANAppliedWs = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
                                    if (ws3ANAppliedWs != null)
                                    {
                                        ws3ANAppliedWs.ImportCalculationParamsFromXml(reader);
                                    }
                                    break;
                                #endregion //CalculationParams
                                #region ReferenceApproach
                                // Like precursor, it is checked against ipccList first. The data
                                // object then reads the rest of the element and replaces what is
                                // stored for the current inventory and country.
                                case ("referenceApproach"):
                                    reader.ReadToFollowing("ipccCode");
                                    ipccCode = reader.ReadString();
                                    if (!ipccList.Contains(ipccCode))
                                    {
                                        break;
                                    }
                                    checkDuplicityAndAddIpccCode(lstIpccCode, ipccCode);
                                    IXmlExportImport ra1 = new ReferenceApproachData();
                                    if (ra1 == null)
                                    {
                                        break;
                                    }
                                    ra1.SaveXmlDataReader(reader, ShrItems.CurrentInventory, ShrItems.Country, XmlImportMode.ReplaceData);
                                    break;
                                #endregion //ReferenceApproach
                                #endregion //Worksheet_3A
                                #region LandTypesSet
                                // The static LandType importer reads this element. No ipccList
                                // check is made here.
                                case ("landTypes"):
                                    LandType.XmlImport(reader);
                                    break;
                                #endregion //LandTypesSet
                                default:
                                    break;
                            }
                        } //end if - element
                    } //end loop - reader
                    // Closing the subtree reader moves nodeReader past the record, which the while
                    // condition depends on. Only after that is one record's progress counted.
                    reader.Close();
                    pForm.ProgressBar.IncrementValue(1); //increment progress bar value
                }
                nodeReader.Close();
                
                // import 1C reporting tables
                nodeReader = new XmlNodeReader(xmlDoc);
                // Only the first table14b element is imported, and it counts as a single step on
                // the progress bar.
                if (nodeReader.ReadToFollowing("table14b"))
                {
                    reader = nodeReader.ReadSubtree();
                    ws1C ws1CWs = WSManager.CreateWSByName("worksheet_1C") as ws1C;
                    if (ws1CWs != null)
                    {
                        ws1CWs.SaveXmlReportingTableData(reader);
                    }
                    reader.Close();
                    pForm.ProgressBar.IncrementValue(1); //increment progress bar value
                }
                nodeReader.Close();
                // Commit makes the clearing, the tier changes and every write permanent together.
                DatabaseManager.Instance.Transaction.Commit();
                DatabaseManager.Instance.Transaction = null;
                
                //Saving data is done here
                pForm.Close();
                Cursor.Current = Cursors.Default;
                // The success message is shown before listeners are told, and listeners are told
                // only when some code was recorded.
                MessageBox.Show(getText(1453), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                //if any ipccCode changed value (any duplicity)
                if (lstIpccCode.Count > 0)
                {
                    raiseSuccessfulImportEvent(new ImportArgs(lstIpccCode)); //-> event
                }
            }
            catch (Exception ex)
            {
                // Undoes the clearing and every write of the import; the tiers the rollback puts
                // back in the database are put back in memory too, the latest change undone first.
                // There is no transaction left once it has been committed.
                if (DatabaseManager.Instance.Transaction != null)
                {
                    // An exception thrown after the commit, such as one from a successfulImport
                    // listener, also lands in this catch. With the transaction already null,
                    // nothing is rolled back, and only the error message appears.
                    DatabaseManager.Instance.Transaction.Rollback();
                    DatabaseManager.Instance.Transaction = null;
                    // Walking backwards lets the earliest saved tier win when a category changed
                    // more than once. For example, entries (c, 1) and then (c, 2) set c to 2 and
                    // then to 1, which was its tier before the import.
                    for (int i = oldTiers.Count - 1; i >= 0; i--)
                    {
                        oldTiers[i].Key.CurrentTier = oldTiers[i].Value;
                    }
                }
                pForm.Close();
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1454), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void treeCategories_AfterCheck(object sender, NodeEventArgs e)
        {
            // Every node, including the Reference Approach one, carries an IpccCategory as its
            // DataKey, so this cast holds for every node AddTreeNodes creates.
            IpccCategory ipcc = (IpccCategory) e.TreeNode.DataKey;
            
            // Ticking adds the code back and unticking removes it. So ClearDatabaseTables and
            // every filtered case follow the boxes as they stand when Import is pressed.
            if ((e.TreeNode.CheckedState == CheckState.Checked) && (!ipccList.Contains(ipcc.IpccCode)))
            {
                ipccList.Add(ipcc.IpccCode);
            }
            if ((e.TreeNode.CheckedState == CheckState.Unchecked) && (ipccList.Contains(ipcc.IpccCode)))
            {
                ipccList.Remove(ipcc.IpccCode);
            }
        }

        /// <summary>
        /// clear Database tables
        /// </summary>
        private void ClearDatabaseTables()
        {
            IpccCategory currentIpcc;
            // For each code the user left ticked, every worksheet of its category is cleared for
            // the current inventory. This runs inside the import transaction, so a rollback brings
            // the cleared rows back.
            foreach (string ipccCode in ipccList)
            {
                currentIpcc = Managers.MngIpccCategory.GetItem(ipccCode);
                // A code the category manager doesn't know, and a worksheet name WSManager can't
                // resolve, are skipped and nothing is cleared for them.
                if (currentIpcc != null)
                {
                    foreach (string worksheet in currentIpcc.AllWorksheets)
                    {
                        IWorksheet ws = WSManager.CreateWSByName(worksheet);
                        if (ws == null)
                        {
                            continue;
                        }
                        ws.ClearDatabaseTables(ShrItems.CurrentInventory.InventoryId, currentIpcc.IpccCode);
                    }
                }
            } //next ipcc code
        }

        private string getText(int id)
        {
            // Looks up the text by numeric id in the current language of the shared translator.
            return Program.Translator.getTextByID(id);
        }
        private string getText(Control ctrl)
        {
            // Looks up a control's text by the full control path that UltraUtilities.getFullPath
            // builds.
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        private void translateTexts()
        {
            // Replaces the designer's fixed texts. The constructor runs it once, and each language
            // change runs it again.
            this.Text = getText(1435); //Import - Worksheet Data
            lblWelcome.Text = getText(1435);
            lblImportFile.Text = getText(1436);
            btnOpen.Text = getText(24); //Browse
            lblImportVersion.Text = getText(1437);
            lblSourceYear.Text = getText(1438);
            lblNumRecords.Text = getText(1439);
            gbxMain.Text = getText(1440);
            btnViewFile.Text = getText(1441);
            btnImport.Text = getText(1442);
            btnClose.Text = getText(398); //Close

        }
        public void OnChangeLanguage(Language toLng)
        {
            // Attached to AfterLanguageChange in the constructor. It rewrites every caption from
            // the translator's current language.
            this.translateTexts();
        }
    }
}
