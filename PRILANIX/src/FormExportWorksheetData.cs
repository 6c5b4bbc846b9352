/*
 * Lets the user tick IPCC categories in a checkbox tree and writes their worksheet data for the
 * current inventory into one XML file, which is checked against a schema and then signed and
 * saved. On load, AddTreeNodes walks the category hierarchy recursively. Categories the user
 * cannot edit get no node, but their children are still added. Each AfterCheck event goes to
 * CheckNode, which pushes the new state down to the subtree and keeps ipccList, the checked
 * categories that have worksheets; that list also turns the Export button on or off. Export reads
 * ipccList and builds the document from header data, shared blocks, worksheet output and
 * per-category database queries. ValidationEventHandler sets validationError, and the file is
 * saved only while that flag stays false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Spirit.TranslationManager;
using System.Xml;

namespace PRILANIX
{
    public partial class FormExportWorksheetData : Form, ITranslatable
    {
        /// <summary>
        /// Holds each checked category that has at least one worksheet, with no duplicates.
        /// CheckNode adds and removes entries; Export walks the list in insertion order, so the
        /// order in which boxes were ticked sets the order of the records in the output.
        /// </summary>
        private ArrayList ipccList;
        /// <summary>
        /// Progress window of the running export. It is created in Export and written to by
        /// ValidationEventHandler, so validation must happen while this window exists.
        /// </summary>
        FormExportProgress frmExpProgress;
        /// <summary>
        /// Export clears this flag at the start of each run. ValidationEventHandler sets it on any
        /// schema error, and a true value after validation keeps the file from being saved.
        /// </summary>
        bool validationError;
        /// <summary>
        /// Supplies the current inventory and country, used in the export header and as query
        /// parameters.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// The wait cursor set here is put back in the Shown handler, after Load has filled the
        /// tree. The two event subscriptions made here are removed again in FormExport_FormClosed.
        /// </summary>
        public FormExportWorksheetData()
        {
            this.ipccList = new ArrayList();
            // Place the OS in wait state while the form is being created
            Cursor.Current = Cursors.WaitCursor;

            this.InitializeComponent();
            this.ShrItems = SharedItems.Instance;

            // Closing the form when the connection goes away means Export never builds queries on
            // the shared connection after it has closed.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            Program.LanguageManager.AfterLanguageChange += new Action<Language>(OnChangeLanguage);
            // Replaces the designer's fixed texts with the translator's texts for the current
            // language.
            translateTexts();
        }

        void DatabaseManager_OnConnectionClosed()
        {
            Close();
        }

        // Events
        private void FormExport_Load(object sender, EventArgs e)
        {
            // A null parent and an empty code start the recursive walk, so the first categories
            // found are added directly to the tree rather than under a node.
            this.AddTreeNodes(null, "");
            // Runs only after the whole hierarchy has been added, so every level starts out
            // expanded.
            this.treeCategories.ExpandAll();
        }

        private void FormExport_Shown(object sender, EventArgs e)
        {
            //Place the OS in non-wait state before showing the form
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Removes both handlers so the shared database and language managers no longer call this
        /// closed form. A new delegate can be used for removal because delegates with the same
        /// target and method compare equal.
        /// </summary>
        private void FormExport_FormClosed(object sender, FormClosedEventArgs e)
        {
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange -= new Action<Language>(OnChangeLanguage);
        }

        /// <summary>
        /// Adds every category returned for ipcc_code under parentNode, or at the top of the tree
        /// when parentNode is null, and then recurses into each new node with that category's code.
        /// A category the user cannot edit gets no node: its children are looked up with the same
        /// parentNode, so they attach to the nearest editable ancestor. An exception shows a
        /// message box and ends only the call where it was thrown; calls higher up go on with their
        /// remaining categories.
        /// </summary>
        private void AddTreeNodes(Infragistics.Win.UltraWinTree.UltraTreeNode parentNode, string ipcc_code)
        {
            Infragistics.Win.UltraWinTree.UltraTreeNode newNode = null;
            try
            {
                foreach (IpccCategory ipccCategory in Managers.MngIpccCategory.GetItems("TreeIndex", ipcc_code))
                {
                    // Test if the current user can create this ipcc category, if not, then it does not exist in this tree anyway, so fill the tree with its children
                    // The tree should be filled only with object that the user can open
                    // Example: there is 3.A.1.b, user has permisson and 3.A.1 not. It will not show 3.A.1 category, but show 3.A.1.b 
                    if (!Program.currentUser.CanEdit(ipccCategory))
                    {
                        // Reusing parentNode is what lifts the children of a skipped category one
                        // level up.
                        this.AddTreeNodes(parentNode, ipccCategory.IpccCode);
                        continue;
                    }
                    if (parentNode == null)
                    {
                        // The node key is the category's IPCC code, and the node text is its full
                        // name.
                        newNode = this.treeCategories.Nodes.Add(ipccCategory.IpccCode, ipccCategory.FullName);
                    }
                    else
                    {
                        newNode = parentNode.Nodes.Add(ipccCategory.IpccCode, ipccCategory.FullName);
                    }

                    // CheckNode casts DataKey back to IpccCategory, so every node added here must
                    // carry its category.
                    newNode.DataKey = ipccCategory;

                    // Blue text marks the categories that have worksheets; only these can ever
                    // enter ipccList.
                    if (ipccCategory.AllWorksheets.Count > 0)
                        newNode.Override.NodeAppearance.ForeColor = Color.Blue;

                    // Recursion goes as deep as the category hierarchy.
                    this.AddTreeNodes(newNode, ipccCategory.IpccCode);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("{0} {1}", this.getText(141), exc.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gives node the checkState, updates ipccList for it, and then repeats the same for each
        /// child, so a whole subtree follows the clicked node. A checked category is added once,
        /// and only if it has worksheets; an unchecked one is removed if present. For example,
        /// checking a parent with worksheets whose children are A, with two worksheets, and B, with
        /// none, adds the parent and A but not B, and enables Export.
        /// </summary>
        private void CheckNode(Infragistics.Win.UltraWinTree.UltraTreeNode node, CheckState checkState)
        {
            // The state is set first and then read back below, so the list update matches what the
            // node now shows.
            node.CheckedState = checkState;

            IpccCategory category = (IpccCategory)node.DataKey;
            if (node.CheckedState == CheckState.Checked)
            {
                // The Contains test keeps ipccList free of duplicates when a node is checked again
                // through its parent.
                if ((category.AllWorksheets.Count > 0) && !ipccList.Contains(category))
                    ipccList.Add(category);
            }
            else
            {
                // Unchecking removes the category whether or not it was added through this node.
                if (ipccList.Contains(category))
                    ipccList.Remove(category);
            }

            // If at least one category is checked, we enable the Export button
            if (ipccList.Count > 0)
                btnExport.Enabled = true;
            else
                btnExport.Enabled = false;

            // Recursively call this method for any sub-child on every parent-node
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode crtChildNode in node.Nodes)
                this.CheckNode(crtChildNode, checkState);
        }

        /// <summary>
        /// Passes the clicked node's new state down to its whole subtree.
        /// </summary>
        private void treeCategories_AfterCheck(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            CheckNode(e.TreeNode, e.TreeNode.CheckedState);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Export does all the work on the UI thread; the form is not usable until it returns.
            this.Export();
        }
        #region Methods
        /// <summary>
        /// Asks for a target file, then builds the XML document in a fixed order. The header comes
        /// first: version, inventory year, country code and tiers. Then, for each listed category,
        /// it writes the optional shared blocks (each at most once per export), the category's
        /// worksheets and the rows of six tables filtered by inventory and code. The 1.C reporting
        /// data and skipIpccCodeList follow. The document is validated against the loaded schema;
        /// only if no error was reported is it signed and saved. Any exception closes an open
        /// reader and the progress window and shows the message.
        /// </summary>
        private void Export()
        {
            // Display a save file dialog
            DialogResult exportQueryResult;
            SaveFileDialog exportFileDialog = new SaveFileDialog();
            exportFileDialog.AddExtension = true;
            exportFileDialog.DefaultExt = "xml";
            exportFileDialog.Filter = "XML document (*.xml)|*.xml";
            exportFileDialog.OverwritePrompt = true;
            exportFileDialog.Title = this.getText(1415);
            // An empty stored directory falls back to the user's personal documents folder.
            if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "")
            {
                exportFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                exportFileDialog.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
            }
            exportQueryResult = exportFileDialog.ShowDialog(this);

            // No query result, we treat this as a user cancel
            if (exportQueryResult != DialogResult.OK)
            {
                // Cancelling ends the export before the progress window is created or any query
                // runs.
                MessageBox.Show(this.getText(1331), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // Storing the chosen folder makes the next export dialog open there.
                Properties.Settings.Default.InitialSaveFileDialogDirectory = System.IO.Path.GetDirectoryName(exportFileDialog.FileName);
                Properties.Settings.Default.Save();
            }
            // The progress window is opened without blocking and stays open after the export, so
            // the user can read its log; it is closed only when an exception occurs.
            frmExpProgress = new FormExportProgress();
            frmExpProgress.Show(this);
            frmExpProgress.Refresh();

            frmExpProgress.ExportEvents.Text += "- " + this.getText(1416) + "\r\n";

            // One command on the shared connection is reused for every query; its parameters are
            // replaced for each category.
            System.Data.OleDb.OleDbCommand oleCmd = new System.Data.OleDb.OleDbCommand("", DatabaseManager.Instance.Connection);
            System.Data.OleDb.OleDbDataReader oleData = null;
            String myQuery;

            XmlElement myRoot = null;
            XmlElement myChild = null;
            XmlElement myParentChild = null;
            // Collects the distinct worksheet names of all exported categories; after the loop it
            // decides whether the 1.C reporting data is written.
            ArrayList worksheetList = new ArrayList();
            String myNameSpace = "http://prilanix.example/PRILANIXExport";

            // declare the namespace for XML Schema instance
            string ns_xsi = "http://www.w3.org/2001/XMLSchema-instance";

            // Cleared so that an error from an earlier export cannot block this one.
            this.validationError = false;

            // These flags, together with hasExportedRA, make each shared block (livestock, waste
            // settings, land types, reference approach) go out at most once per export. The first
            // category that qualifies triggers the block.
            bool hasExportedLivestock = false;
            bool hasExportedWtSettings = false;
            bool hasExportedLt = false;
            // Codes already written through the 3A calculations worksheet, so the data for each
            // code appears only once in the file.
            IList<string> ipccCodeList = new List<string>();
            // 3.A.2 subcategory codes written on behalf of the 3C6_1 and 3C6_2 worksheets; after
            // the loop they go into skipIpccCodeList.
            IList<string> skipIpccCodeList = new List<string>();
            // Every exported category code, used at the end to drop from the skip list any code
            // the user exported in its own right.
            IList<string> ipccCodeLast = new List<string>();
            bool hasExportedRA = false;

            //export into XML doc
            try
            {
                XmlDocument doc = new XmlDocument();

                #region Create header of XML document
                // The declaration is added first, and the root is added only at the end, which
                // keeps the declaration ahead of the root element.
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));

                // Loading schema
                doc.Schemas.Add(myNameSpace, AppDomain.CurrentDomain.BaseDirectory + "\\xsd\\IPCC2006Export.xsd");
                // Passed to Validate at the end, so warnings and errors are written to the
                // progress log instead of being thrown.
                System.Xml.Schema.ValidationEventHandler eventHandler = new System.Xml.Schema.ValidationEventHandler(this.ValidationEventHandler);

                // Create root element
                XmlElement root = doc.CreateElement("PRILANIXExport", myNameSpace);
                // Declares the xsi prefix on the root so that the nil attributes set further down
                // use it.
                root.SetAttribute("xmlns:xsi", ns_xsi);

                // Version
                myRoot = doc.CreateElement("Version");
                myRoot.InnerText = Program.exportVersion;
                root.AppendChild(myRoot);

                // Inventory year
                myRoot = doc.CreateElement("inventoryYear");
                myRoot.InnerText = this.ShrItems.CurrentInventory.Year.ToString();
                root.AppendChild(myRoot);

                // Country code
                myRoot = doc.CreateElement("countryCode");
                myRoot.InnerText = this.ShrItems.Country.Code;
                root.AppendChild(myRoot);

                // Tiers
                myRoot = doc.CreateElement("tiers");

                // Only categories whose current tier id is not 0 get a tier entry, which holds the
                // code and the tier id. An empty tiers element is still added when no category has
                // a tier.
                foreach (IpccCategory ipccCategory in this.ipccList)
                {
                    if (ipccCategory.CurrentTier.Id != 0)
                    {
                        myParentChild = doc.CreateElement("tier");
                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myParentChild.AppendChild(myChild);
                        myChild = doc.CreateElement("tierId");
                        myChild.InnerText = ipccCategory.CurrentTier.Id.ToString();
                        myParentChild.AppendChild(myChild);
                        myRoot.AppendChild(myParentChild);
                    }
                }
                root.AppendChild(myRoot);
                #endregion

                frmExpProgress.ExportEvents.Text += "- " + this.getText(1417) + "\r\n";

                // Fill the ProgressBar (Maximum)
                frmExpProgress.ProgressBar.Maximum = this.ipccList.Count;

                foreach (IpccCategory ipccCategory in this.ipccList)
                {
                    // Recorded before anything else so that the final skip list can leave out this
                    // code.
                    ipccCodeLast.Add(ipccCategory.IpccCode);

                    // Increase the ProgressBar
                    frmExpProgress.ProgressBar.IncrementValue(1);

                    #region (optional) Fill Livestock
                    // The length check protects the Substring(0, 5) calls below. The first
                    // category whose code starts with 3.A.1, 3.A.2 or 3.C.6 writes the livestock
                    // data; later ones do not.
                    if (!hasExportedLivestock && ipccCategory.IpccCode.Length >= 5)
                    {
                        // if we have a live stock worksheet (3A1.* or 3A2.* or 3C6.*)
                        if (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.A.1") ||
                            ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.A.2") ||
                            ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.6"))
                        {
                            hasExportedLivestock = true;
                            LivestockManager lm = new LivestockManager();
                            lm.ExportLivestock2Xml(root);
                        }
                    }
                    #endregion

                    #region (optional) Fill Waste Disposal Sites settings
                    // The first 3.A.2 or 3.C.6 category writes the regions, the manure management
                    // systems and the N applied calculation parameters. Each null check skips its
                    // part when the worksheet manager returns no object of the expected type.
                    if (!hasExportedWtSettings && ipccCategory.IpccCode.Length >= 5)
                    {
                        // if we have a worksheet (3A2.* or 3C6_1.* or 3C6_2.*)
                        if (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.A.2") ||
                            ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.6"))
                        {
                            hasExportedWtSettings = true;
                            // Export ws3ACalculations - Regions
                            ws3ACalculations ws3A_C_ = WSManager.CreateWSByName("worksheet_3A_calculations") as ws3ACalculations;
                            if (ws3A_C_ != null)
                            {
                                ws3A_C_.ExportRegions2Xml(root);
                                // Export ws3ACalculations - MMSs
                                ws3A_C_.ExportManureManagementSystems2Xml(root);
                            }

                            // Export calculation parameters
                            ws3ANApplied wsAppliedN = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
                            if (wsAppliedN != null)
                            {
                                wsAppliedN.ExportCalculationParams2Xml(root);
                            }
                        }
                    }
                    #endregion

                    #region (optional) Fill Types of land
                    // The first category whose code matches one of the prefixes below writes the
                    // land types. The 3.B test compares three characters and the others compare
                    // five.
                    if (!hasExportedLt && ipccCategory.IpccCode.Length >= 5)
                    {
                        // if we have a Land Use category 3.B.*, 3.C.1.*, 3.C.2.*, 3.C.3, 3.C.4, 3.C.5,
                        // or 3.C.7.* worksheets
                        if ((ipccCategory.IpccCode.Substring(0, 3) ==
                                ("3.B")) ||
                            (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.1")) ||
                            (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.2")) ||
                            (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.3")) ||
                            (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.4")) ||
                            (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.5")) ||
                            (ipccCategory.IpccCode.Substring(0, 5) ==
                                ("3.C.7")))

                        {
                            hasExportedLt = true;
                            LandType.XmlExport(root);
                        }
                    }
                    #endregion

                    #region (for 1 only) Reference Approach Data
                    // Needs only three characters, because the prefix tested here is 1.A.
                    if (!hasExportedRA && ipccCategory.IpccCode.Length >= 3)
                    {
                        // if we have at least one reference approach IPPC code (1.A)
                        if (ipccCategory.IpccCode.Substring(0, 3) == ("1.A"))
                        {
                            hasExportedRA = true;
                            // The reference approach data is written against the current inventory
                            // and country, not against this category's code.
                            IXmlExportImport ra = new ReferenceApproachData();

                            if (ra != null)
                            {
                                ra.FillXmlDataElement(root, this.ShrItems.CurrentInventory, this.ShrItems.Country);
                            }
                        }
                    }
                    #endregion

                    #region Export all worksheets
                    // Each worksheet of the category is written against that category's IPCC code.
                    foreach (String mySheet in ipccCategory.AllWorksheets)
                    {
                        // Records the name for the 1.C test after the loop.
                        if (!worksheetList.Contains(mySheet))
                            worksheetList.Add(mySheet);

                        // Don't export 3.A.1 twice, it's already done previously
                        if ((mySheet == ("worksheet_3A_calculations")) && (ipccCategory.IpccCode.Substring(0, 5) == "3.A.1"))
                            continue;

                        // Create a worksheet object
                        IWorksheet currentWs = WSManager.CreateWSByName(mySheet);

                        // A null result means no worksheet object exists for this name, and
                        // nothing is written for it.
                        if (currentWs != null)
                        {
                            // Either 3C6 worksheet also writes the 3A calculations data for the
                            // 3.A.2 subcategories. The letters 'a' through 'j' give eleven codes:
                            // 3.A.2.a.i and 3.A.2.a.ii, then 3.A.2.b to 3.A.2.j. ipccCodeList
                            // makes sure each code is written once even when both 3C6 worksheets
                            // are exported, and every code is recorded in the skip list.
                            if (mySheet == "worksheet_3C6_1" || mySheet == "worksheet_3C6_2")
                            {
                                ws3ACalculations ws3A_Calculations_object = new ws3ACalculations(
                                    "worksheet_3A_calculations", "worksheet3ACalculations");
                                string wsCode = string.Empty;
                                for (char letter = 'a'; letter < 'k'; letter++)
                                {
                                    if (letter == 'a')
                                    {
                                        wsCode = "3.A.2." + letter + ".i";
                                        if (!ipccCodeList.Contains(wsCode))
                                        {
                                            ws3A_Calculations_object.FillXmlRootElement(root, wsCode);
                                            ipccCodeList.Add(wsCode);
                                        }
                                        if (!skipIpccCodeList.Contains(wsCode))
                                            skipIpccCodeList.Add(wsCode);
                                        wsCode = "3.A.2." + letter + ".ii";
                                        if (!ipccCodeList.Contains(wsCode))
                                        {
                                            ws3A_Calculations_object.FillXmlRootElement(root, wsCode);
                                            ipccCodeList.Add(wsCode);
                                        }
                                        if (!skipIpccCodeList.Contains(wsCode))
                                            skipIpccCodeList.Add(wsCode);
                                    }
                                    else
                                    {
                                        wsCode = "3.A.2." + letter;
                                        if (!ipccCodeList.Contains(wsCode))
                                        {
                                            ws3A_Calculations_object.FillXmlRootElement(root, wsCode);
                                            ipccCodeList.Add(wsCode);
                                        }
                                        if (!skipIpccCodeList.Contains(wsCode))
                                            skipIpccCodeList.Add(wsCode);
                                    }
                                }
                            }
                            // The 3A calculations worksheet is written at most once per code. If
                            // the 3C6 step above already wrote a 3.A.2 code, a ticked category
                            // with that same code is not written again. Any other worksheet is
                            // written on every pass.
                            if (mySheet == "worksheet_3A_calculations")
                            {
                                if (!ipccCodeList.Contains(ipccCategory.IpccCode))
                                {
                                    currentWs.FillXmlRootElement(root, ipccCategory.IpccCode);
                                    ipccCodeList.Add(ipccCategory.IpccCode);
                                }
                            }
                            else
                            {
                                currentWs.FillXmlRootElement(root, ipccCategory.IpccCode);
                            }
                        }
                    }
                    #endregion

                    #region Export related tables: general querying method
                    // Query parameters shared by all the following queries
                    oleCmd.Parameters.Clear();
                    // OleDb binds parameters by position to the ? placeholders and ignores their
                    // names. So inventory_id must be added before ipcc_code, matching the order of
                    // the conditions in each query below.
                    oleCmd.Parameters.AddWithValue("@inventory_id", this.ShrItems.CurrentInventory.InventoryId);
                    oleCmd.Parameters.AddWithValue("@ipcc_code", ipccCategory.IpccCode);

                    // Export worksheet calculation types
                    myQuery = "SELECT country_code, worksheet, calculation_type_id ";
                    myQuery += "FROM worksheet_calculation_type WHERE ";
                    myQuery += "inventory_id = ? AND ";
                    myQuery += "ipcc_code = ?";
                    oleCmd.CommandText = myQuery;
                    // Each reader is closed before the command runs its next query.
                    oleData = oleCmd.ExecuteReader();

                    while (oleData.Read())
                    {
                        // Each row becomes a record element wrapping a worksheetCalculationType
                        // element. Its ipccCode comes from the category, not from the row.
                        myParentChild = doc.CreateElement("record");
                        myRoot = doc.CreateElement("worksheetCalculationType");

                        myChild = doc.CreateElement("countryCode");
                        myChild.InnerText = (String)oleData["country_code"];
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("worksheet");
                        myChild.InnerText = (String)oleData["worksheet"];
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("calcTypeID");
                        // A database NULL gives an empty element marked xsi:nil="true" instead of
                        // a missing element.
                        if (oleData["calculation_type_id"] != DBNull.Value)
                        {
                            myChild.InnerText = oleData["calculation_type_id"].ToString();
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myParentChild.AppendChild(myRoot);
                        //add to root
                        root.AppendChild(myParentChild);
                    }
                    // The catch block closes a reader left open if a query or row fails before
                    // this point.
                    oleData.Close();

                    // Export selected calculation types
                    myQuery = "SELECT country_code, worksheet, gas_id, calculation_type_id ";
                    myQuery += "FROM selected_calculation_type WHERE ";
                    myQuery += "inventory_id = ? AND ";
                    myQuery += "ipcc_code = ?";
                    oleCmd.CommandText = myQuery;
                    oleData = oleCmd.ExecuteReader();

                    while (oleData.Read())
                    {
                        myParentChild = doc.CreateElement("record");
                        myRoot = doc.CreateElement("selectedCalculationType");

                        myChild = doc.CreateElement("countryCode");
                        myChild.InnerText = (String)oleData["country_code"];
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("worksheet");
                        myChild.InnerText = (String)oleData["worksheet"];
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("gasId");
                        // gas_id has no null check; a NULL value gives empty text.
                        myChild.InnerText = oleData["gas_id"].ToString();
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("calcTypeID");
                        if (oleData["calculation_type_id"] != DBNull.Value)
                        {
                            myChild.InnerText = oleData["calculation_type_id"].ToString();
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myParentChild.AppendChild(myRoot);
                        //add to root
                        root.AppendChild(myParentChild);
                    }
                    oleData.Close();
                    #endregion

                    #region Precursors data, from any worksheet, export every time
                    // Export precursors

                    myQuery = "SELECT em_nox, em_co, em_nmvoc, em_so2 FROM precursors WHERE ";
                    // Precursor rows are exported for every category, whatever worksheets it has.
                    myQuery += "inventory_id = ? AND ";
                    myQuery += "ipcc_code = ?";
                    oleCmd.CommandText = myQuery;
                    oleData = oleCmd.ExecuteReader();

                    while (oleData.Read())
                    {
                        myParentChild = doc.CreateElement("record");
                        myRoot = doc.CreateElement("precursor");

                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("emissionsNOX");
                        if (oleData["em_nox"] != DBNull.Value)
                        {
                            // Numeric emissions pass through Utilities.ToCultureInvariantString
                            // before being written; missing values become nil elements.
                            myChild.InnerText = Utilities.ToCultureInvariantString(oleData["em_nox"]);
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("emissionsCO");
                        if (oleData["em_co"] != DBNull.Value)
                        {
                            myChild.InnerText = Utilities.ToCultureInvariantString(oleData["em_co"]);
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("emissionsNMVOC");
                        if (oleData["em_nmvoc"] != DBNull.Value)
                        {
                            myChild.InnerText = Utilities.ToCultureInvariantString(oleData["em_nmvoc"]);
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("emissionsSO2");
                        if (oleData["em_so2"] != DBNull.Value)
                        {
                            myChild.InnerText = Utilities.ToCultureInvariantString(oleData["em_so2"]);
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myParentChild.AppendChild(myRoot);
                        //add to root
                        root.AppendChild(myParentChild);
                    }
                    oleData.Close();
                    #endregion

                    #region Uncertainty AD
                    // uncertainty_ad
                    myQuery = "SELECT worksheet, ad_u_lower, ad_u_upper ";
                    myQuery += "FROM uncertainty_ad WHERE ";
                    myQuery += "inventory_id = ? AND ";
                    myQuery += "ipcc_code = ?";
                    oleCmd.CommandText = myQuery;
                    oleData = oleCmd.ExecuteReader();

                    while (oleData.Read())
                    {
                        myParentChild = doc.CreateElement("record");

                        myRoot = doc.CreateElement("uncertaintyAd");

                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("worksheet");
                        if (oleData["worksheet"] != DBNull.Value)
                        {
                            // Only the worksheet column of this table is tested for NULL; the two
                            // bounds are written directly.
                            myChild.InnerText = oleData["worksheet"].ToString();
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("adUncertaintyLower");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ad_u_lower"]);
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("adUncertaintyUpper");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ad_u_upper"]);
                        myRoot.AppendChild(myChild);

                        myParentChild.AppendChild(myRoot);
                        //add to root
                        root.AppendChild(myParentChild);
                    }
                    oleData.Close();
                    #endregion

                    #region Uncertainties EF
                    // Export uncertainty_ef
                    myQuery = "SELECT worksheet, gas_id, ef_u_lower, ef_u_upper ";
                    myQuery += "FROM uncertainty_ef WHERE ";
                    myQuery += "inventory_id = ? AND ";
                    myQuery += "ipcc_code = ?";
                    oleCmd.CommandText = myQuery;
                    oleData = oleCmd.ExecuteReader();

                    while (oleData.Read())
                    {
                        myParentChild = doc.CreateElement("record");

                        myRoot = doc.CreateElement("uncertaintyEf");

                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("gasId");
                        // Here gasId comes before worksheet, in the order these elements are
                        // appended.
                        myChild.InnerText = oleData["gas_id"].ToString();
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("worksheet");
                        if (oleData["worksheet"] != DBNull.Value)
                        {
                            myChild.InnerText = oleData["worksheet"].ToString();
                        }
                        else
                        {
                            myChild.SetAttribute("nil", ns_xsi, "true"); //need only to specify existence
                        }
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("efUncertaintyLower");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ef_u_lower"]);
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("efUncertaintyUpper");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ef_u_upper"]);
                        myRoot.AppendChild(myChild);

                        myParentChild.AppendChild(myRoot);
                        //add to root
                        root.AppendChild(myParentChild);
                    }
                    oleData.Close();
                    #endregion

                    #region Fuel type AD uncertainties
                    // Export fuel_type_adu
                    myQuery = "SELECT fuel_type_id, ad_u_lower, ad_u_upper ";
                    myQuery += "FROM fuel_type_adu WHERE ";
                    myQuery += "inventory_id = ? AND ";
                    myQuery += "ipcc_code = ?";
                    oleCmd.CommandText = myQuery;
                    oleData = oleCmd.ExecuteReader();

                    while (oleData.Read())
                    {
                        myParentChild = doc.CreateElement("record");

                        myRoot = doc.CreateElement("fuelTypeAdUncertainty");

                        myChild = doc.CreateElement("fuelTypeId");
                        // Fuel type rows carry no worksheet; each is identified by fuel type and
                        // category code.
                        myChild.InnerText = oleData["fuel_type_id"].ToString();
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("uncertaintyLower");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ad_u_lower"]);
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("uncertaintyUpper");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ad_u_upper"]);
                        myRoot.AppendChild(myChild);

                        myParentChild.AppendChild(myRoot);
                        //add to root
                        root.AppendChild(myParentChild);
                    }
                    oleData.Close();
                    #endregion

                    #region Fuel type AD uncertainties (EF)
                    // Export fuel_type_efu
                    myQuery = "SELECT fuel_type_id, gas_id, ef_u_lower, ef_u_upper ";
                    myQuery += "FROM fuel_type_efu WHERE ";
                    myQuery += "inventory_id = ? AND ";
                    myQuery += "ipcc_code = ?";
                    oleCmd.CommandText = myQuery;
                    oleData = oleCmd.ExecuteReader();

                    while (oleData.Read())
                    {
                        myParentChild = doc.CreateElement("record");

                        myRoot = doc.CreateElement("fuelTypeEfUncertainty");

                        myChild = doc.CreateElement("fuelTypeId");
                        // Same as the table above, plus a gas id for each emission factor
                        // uncertainty.
                        myChild.InnerText = oleData["fuel_type_id"].ToString();
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCategory.IpccCode;
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("gasId");
                        myChild.InnerText = oleData["gas_id"].ToString();
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("uncertaintyLower");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ef_u_lower"]);
                        myRoot.AppendChild(myChild);

                        myChild = doc.CreateElement("uncertaintyUpper");
                        myChild.InnerText = Utilities.ToCultureInvariantString(oleData["ef_u_upper"]);
                        myRoot.AppendChild(myChild);

                        myParentChild.AppendChild(myRoot);
                        //add to root
                        root.AppendChild(myParentChild);
                    }
                    oleData.Close();
                    #endregion
                }

                #region Special IPCC 1.C
                // Written once after the loop, if any exported category listed the 1.C worksheet.
                if (worksheetList.Contains("worksheet_1C"))
                {
                    ws1C ws1C_ = WSManager.CreateWSByName("worksheet_1C") as ws1C;

                    if (ws1C_ != null)
                    {
                        ws1C_.FillXmlReportingTableData(root);
                    }
                }
                #endregion

                // Lists the 3.A.2 codes written only because of the 3C6 worksheets. For example,
                // if 3.A.2.b was also ticked itself, it is left out and the other ten codes are
                // listed.
                myRoot = doc.CreateElement("skipIpccCodeList");

                foreach (String ipccCode in skipIpccCodeList)
                {
                    if (!ipccCodeLast.Contains(Convert.ToString(ipccCode)))
                    {
                        myChild = doc.CreateElement("ipccCode");
                        myChild.InnerText = ipccCode;
                        myRoot.AppendChild(myChild);
                    }
                }

                root.AppendChild(myRoot);

                // The root is added only after all content is built, so it follows the XML
                // declaration.
                doc.AppendChild(root);

                frmExpProgress.ExportEvents.Text += "- " + this.getText(1418) + "\r\n";

                // validate the XML to see that it's valid if it fails don't export 
                doc.Validate(eventHandler);

                // With a handler passed in, Validate reports problems through
                // ValidationEventHandler and does not throw, so this flag alone decides whether
                // the file is written.
                if (this.validationError)
                {
                    MessageBox.Show(this.getText(1419), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    frmExpProgress.ExportEvents.Text += "- " + this.getText(1420) + "\r\n";
                    // Signing runs only when validation found no error, right before the save.
                    Program.SignXml(doc);
                    doc.Save(exportFileDialog.FileName);
                    frmExpProgress.ExportEvents.Text += "- " + this.getText(1421) + " '" + exportFileDialog.FileName + "'";
                }
                // Enabled on both outcomes, so the user can close the log after reading it.
                frmExpProgress.ButtonClose.Enabled = true;
            }
            catch (Exception exc)
            {
                // A reader left open by a failing query is closed before the progress window goes
                // away.
                if (oleData != null)
                    if (!oleData.IsClosed)
                        oleData.Close();
                frmExpProgress.Close();
                MessageBox.Show(String.Format("{0} {1}", this.getText(1422), exc.Message), this.getText(122),
            MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Warnings are only written to the log. Errors are logged and set validationError, which
        /// stops the save. It writes to frmExpProgress, so it must only run during Export.
        /// </summary>
        private void ValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
            {
                frmExpProgress.ExportEvents.Text += "- WARN: " + e.Message + "\r\n";
            }

            if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
            {
                frmExpProgress.ExportEvents.Text += "- ERROR: " + e.Message + "\r\n";
                this.validationError = true;
            }
        }
        #endregion

        #region Translation methods
        private string getText(int id)
        {
            // Returns the translator's text for a numeric text id in the current language.
            return Program.Translator.getTextByID(id);
        }

        private string getText(Control ctrl)
        {
            // Looks up a text by the full path that getFullPath gives for the control.
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }

        /// <summary>
        /// Shared by the constructor and OnChangeLanguage; the window title and the banner label
        /// use the same text.
        /// </summary>
        private void translateTexts()
        {
            Text = getText(1413);
            lblWelcome.Text = getText(1413);
            gbxMain.Text = getText(1414);
            btnExport.Text = getText(45);
            btnCancel.Text = getText(398);
        }

        /// <summary>
        /// Runs through AfterLanguageChange and rereads all texts from the translator.
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
        }
        #endregion
    }
}
