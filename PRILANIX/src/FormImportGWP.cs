/*
 * Lets the user pick an XML file of GWP (CO2 equivalent) data, check it, and import the chosen
 * parts into the database. Opening a file runs a fixed chain of gates: load, Program.VerifyXml,
 * schema validation against xsd\GWP.xsd, and a version match. Only after all of them pass does
 * AddTreeNodes fill the checkbox tree and Import become enabled. The tree is the state shared
 * between loading and importing: leaf nodes carry GwpValue objects in DataKey, and btnImport_Click
 * walks the checked leaves to save them under an existing or newly inserted GWP type. The form
 * hooks database and language events when it is built and unhooks them when it closes.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;

namespace PRILANIX
{
    public partial class FormImportGWP : Form, ITranslatable
    { 
        /// <summary>
        /// Document loaded by the last Open; it is replaced on each Open and read by the validation
        /// and tree-building steps.
        /// </summary>
        private XmlDocument xmlDoc;
        /// <summary>
        /// Set by ValidationEventHandler on the first schema error; btnOpen_Click clears it before
        /// each Validate call and checks it afterwards.
        /// </summary>
        private bool validationError;
        private SharedItems ShrItems;
        /// <summary>
        /// Raised only after the import loop finishes without an exception, so listeners can reload
        /// GWP data.
        /// </summary>
        public event EventHandler successfulGwpImport;
        private void raiseSuccessfulGwpImportEvent()
        {
            if (successfulGwpImport != null)
            {
                successfulGwpImport(this, new EventArgs());
            }
        }
        public FormImportGWP()
        {
            // The wait cursor set during construction is reset in FormImport_Shown once the form
            // is visible.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            // Both subscriptions are removed in FormImport_FormClosed; otherwise the long-lived
            // publishers would keep the closed form alive and keep calling into it.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }
        private void DatabaseManager_OnConnectionClosed()
        {
            // The dialog closes with the connection, so no further saves are attempted without a
            // database.
            this.Close();
        }
        #region Events
        private void FormImport_Load(object sender, EventArgs e)
        {
            
        }
        private void FormImport_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }
        private void FormImport_FormClosed(object sender, FormClosedEventArgs e)
        {
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }
        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = "xml";
            dlg.Filter = "XML files (*.xml)|*.xml";
            dlg.Title = getText(1443);
            DialogResult result = dlg.ShowDialog();
            if (result != DialogResult.OK) return;
            // Repaints the form so the area under the closed file dialog is redrawn before the
            // load starts.
            this.Refresh();
            Cursor.Current = Cursors.WaitCursor;
            // State from any previous file is reset first. Import stays disabled unless every
            // check below passes, while View is enabled as soon as a file is chosen, even if that
            // file then fails to load.
            btnImport.Enabled = false;
            txtVersion.Text = "";
            btnViewFile.Enabled = true;
            txtFileName.Text = dlg.FileName;

            xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(dlg.FileName);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1444), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            #region Check if this is PRILANIX data file
            try
            {
                // Each gate below shows its own message and returns early, leaving Import disabled
                // and the tree from any earlier file as it was.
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
            #endregion

            #region XML Validation

            //Add XML namespace
            string targetNamespace = "http://prilanix.example/PRILANIXExport";
            // The schema is added to this document's own schema set, so Validate below checks
            // against GWP.xsd in the xsd folder under the application directory.
            XmlSchemaSet schemaSet = xmlDoc.Schemas;
            schemaSet.Add(targetNamespace, Application.StartupPath + @"\xsd\GWP.xsd");

            // Validation error handler
            ValidationEventHandler validationHandler = new ValidationEventHandler(ValidationEventHandler);

            try
            {
                // Validating XML
                validationError = false;
                // Because a handler is passed, schema errors arrive through ValidationEventHandler
                // instead of being thrown.
                xmlDoc.Validate(validationHandler);
                // The handler has already shown the message, so only the cursor is restored here.
                if (validationError)
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1447), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            #endregion Validation

            #region Check version
            // The first Version element anywhere under the root is taken as the file's format
            // version, and it must equal Program.exportVersion exactly as a string.
            txtVersion.Text = xmlDoc.DocumentElement.GetElementsByTagName("Version")[0].InnerText;
            if (txtVersion.Text != Program.exportVersion)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1449), Program.exportVersion), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            #endregion

            AddTreeNodes(xmlDoc);

            btnImport.Enabled = true;
            Cursor.Current = Cursors.Default;
        }
        private void ValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            // Only the first error of a Validate call is reported, so the user sees a single
            // message box; warnings never set the flag.
            if (validationError) return;

            if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
            {
                validationError = true;
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1450), e.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The wait cursor is restored because validation continues after the message box
                // closes.
                Cursor.Current = Cursors.WaitCursor;
            }
        }
        private void btnViewFile_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process oProcess = new System.Diagnostics.Process();
            // With UseShellExecute, the file opens in whatever program the system associates with
            // .xml files.
            oProcess.StartInfo.FileName = txtFileName.Text;
            oProcess.StartInfo.UseShellExecute = true;
            oProcess.Start();
        }
        private void AddTreeNodes(XmlDocument xmlDoc)
        {
            UltraTreeNode treeNodeRoot = null;
            UltraTreeNode treeNodeGwpType = null;
            UltraTreeNode treeNodeGases = null;
            UltraTreeNode treeNodeGasGroup = null;
            UltraTreeNode treeNodeGwpValue = null;
            try
            {
                ICodeListManager<Gas, Int16> mngGas = Managers.MngGas;
                // Tree built below: root, then one node per gwpType, then "Gases", then one node
                // per gas group, then one leaf per gwpValue holding a GwpValue in DataKey. Every
                // node starts checked.
                tree.Nodes.Clear();
                treeNodeRoot = tree.Nodes.Add("root", getText(1428));
                treeNodeRoot.Expanded = true;
                treeNodeRoot.CheckedState = CheckState.Checked;

                foreach (XmlElement xeGwpType in xmlDoc.GetElementsByTagName("gwpType"))
                {
                    // The first child element's text is the GWP type name; it becomes the node
                    // key, which btnImport_Click later uses to find or insert the type.
                    string nodeKey = xeGwpType.FirstChild.InnerText;
                    treeNodeGwpType = treeNodeRoot.Nodes.Add(nodeKey, nodeKey);
                    treeNodeGwpType.CheckedState = CheckState.Checked;

                    // A type without values keeps only its own node, so no values are saved for
                    // it, but btnImport_Click still finds or inserts the type when it is checked.
                    if (xeGwpType.GetElementsByTagName("gwpValue").Count == 0) continue;

                    nodeKey += "_gases";
                    treeNodeGases = treeNodeGwpType.Nodes.Add(nodeKey, "Gases");
                    treeNodeGases.CheckedState = CheckState.Checked;
                    foreach (XmlElement xeGwpValue in xeGwpType.GetElementsByTagName("gwpValue"))
                    {
                        // The first child of gwpValue is a gas id, looked up in the gas code list
                        // to get the gas's group and names.
                        Int16 id = Convert.ToInt16(xeGwpValue.FirstChild.InnerText);
                        Gas gas = mngGas.GetItem(id);

                        // Group keys include the type name. For example, type "AR5" with group 3
                        // gives "AR5_gas_group_3", so GetNodeByKey, which searches the whole tree,
                        // finds a group only within the current type and creates each group once.
                        nodeKey = xeGwpType.FirstChild.InnerText + "_gas_group_" + gas.GroupId;
                        treeNodeGasGroup = tree.GetNodeByKey(nodeKey);
                        if (treeNodeGasGroup == null)
                        {
                            treeNodeGasGroup = treeNodeGases.Nodes.Add(nodeKey, gas.GroupName);
                            treeNodeGasGroup.CheckedState = CheckState.Checked;
                        }

                        // Leaf key continues the group key, e.g. "AR5_gas_group_3_gwp_value_7".
                        nodeKey += "_gwp_value_" + gas.Id;
                        treeNodeGwpValue = treeNodeGasGroup.Nodes.Add(nodeKey, gas.FullName);
                        GwpValue gv = new GwpValue();
                        gv.GasId = gas.Id;
                        // The second child holds the value; when it carries xsi:nil, Value is not
                        // set. Otherwise XmlConvert parses it with the invariant culture, whatever
                        // the user's locale.
                        if (xeGwpValue.FirstChild.NextSibling.Attributes["xsi:nil"] == null)
                        {
                            gv.Value = XmlConvert.ToDouble(xeGwpValue.FirstChild.NextSibling.InnerText);
                        }
                        treeNodeGwpValue.DataKey = gv;
                        treeNodeGwpValue.CheckedState = CheckState.Checked;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, any nodes already added stay in the tree.
                MessageBox.Show(string.Format("{0} {1}", getText(1427), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void treeCategories_AfterCheck(object sender, NodeEventArgs e)
        {
            // A change on any node is pushed to all of its descendants, so unchecking a type or
            // group excludes every value under it.
            CheckNode(e.TreeNode, e.TreeNode.CheckedState);
        }
        private void CheckNode(UltraTreeNode node, CheckState checkState)
        {
            node.CheckedState = checkState;
            foreach (UltraTreeNode ultraTreeNode in node.Nodes)
            {
                CheckNode(ultraTreeNode, checkState);
            }
        }
        private void btnImport_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            FormProgress fProgress = new FormProgress();
            // The bar's maximum is the number of checked value leaves under root, which matches
            // the single increments in the save loop plus the bulk increments for skipped types.
            fProgress.ProgressBar.Maximum = GetSelectedGwpValuesCount(tree.GetNodeByKey("root"));
            fProgress.Show(this);
            fProgress.Refresh();
            try
            {
                CodeListInitializer ci = new CodeListInitializer();
                CodeListManager<GwpType, Int32> mngGwpType = new CodeListManager<GwpType, Int32>(ci.GwpTypeInitializer);
                // Indexes the GWP types by name so a tree node key can be matched to an existing
                // database type.
                mngGwpType.CreateSecondaryIndex("GwpTypeName", true, "GwpTypeName");
                GwpType gwpType = null;
                DialogResult dialogResult;
                foreach(UltraTreeNode gwpTypeNode in tree.GetNodeByKey("root").Nodes)
                {
                    // Only the type node's own check state decides whether the type is processed;
                    // the values under it are then filtered by their own check states.
                    if (gwpTypeNode.CheckedState == CheckState.Checked)
                    {
                        gwpType = mngGwpType.GetItem("GwpTypeName", gwpTypeNode.Key);
                        if (gwpType != null)
                        {
                            // GWP type already exists in database.
                            dialogResult = MessageBox.Show(string.Format("{0} {1}", gwpTypeNode.Key, getText(1457)),
                                getText(122),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);
                            // Declining skips the whole type but still advances the bar by that
                            // type's selected values, so the bar can still reach its maximum.
                            if (dialogResult != DialogResult.Yes)
                            {
                                // User don't want to over-write
                                // existing GWP type in database.
                                fProgress.ProgressBar.IncrementValue(GetSelectedGwpValuesCount(gwpTypeNode));
                                continue;
                            }
                        }
                        else
                        {
                            // GWP type don't exists in database.
                            // It means we need to insert new one.
                            gwpType = GwpType.Insert(gwpTypeNode.Key);
                            // Registers the newly inserted type with the manager so that it holds
                            // the same types as the database.
                            mngGwpType.AddCodeListItem(gwpType.GwpTypeId, gwpType);
                        }

                        foreach (GwpValue gwpValue in GetSelectedGwpValues(gwpTypeNode))
                        {
                            // Each selected value is tied to the found or new type before Save.
                            // Values are saved one at a time, so an exception partway through
                            // leaves the earlier values saved.
                            gwpValue.GwpType = gwpType;
                            gwpValue.Save();
                            fProgress.ProgressBar.IncrementValue(1);
                        }
                    }
                }
                fProgress.Close();
                Cursor.Current = Cursors.Default;
                MessageBox.Show(getText(1453), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Reached only when the loop completes; the catch path does not raise the event.
                raiseSuccessfulGwpImportEvent();
            }
            catch (Exception ex)
            {
                fProgress.Close();
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1454), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Collects checked leaves that carry a GwpValue, recursing into any node that has children
        /// regardless of that node's own check state.
        /// </summary>
        private List<GwpValue> GetSelectedGwpValues(UltraTreeNode node)
        {
            List<GwpValue> lst = new List<GwpValue>();
            foreach (UltraTreeNode treeNode in node.Nodes)
            {
                if (treeNode.HasNodes)
                {
                    lst.AddRange(GetSelectedGwpValues(treeNode));
                }
                else
                    if (treeNode.DataKey is GwpValue && treeNode.CheckedState == CheckState.Checked)
                    {
                        lst.Add((GwpValue)treeNode.DataKey);
                    }
            }
            return lst;
        }
        /// <summary>
        /// Uses the same rules as GetSelectedGwpValues, so the count for a node equals the number
        /// of values that would be saved for it.
        /// </summary>
        private Int32 GetSelectedGwpValuesCount(UltraTreeNode node)
        {
            Int32 count = 0;
            foreach (UltraTreeNode treeNode in node.Nodes)
            {
                if (treeNode.HasNodes)
                {
                    count += GetSelectedGwpValuesCount(treeNode);
                }
                else
                    if (treeNode.DataKey is GwpValue && treeNode.CheckedState == CheckState.Checked)
                    {
                        count++;
                    }
            }
            return count;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Looks up translated text by numeric id; all captions and messages in this form go
        /// through it.
        /// </summary>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        /// <summary>
        /// Overload that looks up text by the control's full path instead of an id.
        /// </summary>
        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }
        #endregion
        #region Translations
        private void translateTexts()
        {
            // The chained assignment gives the window title and the banner the same text.
            this.Text                =                           // Import CO2 Equivalents
            lblWelcome.Text          = getText(1455);           // Import CO2 Equivalents
            lblImportFile.Text       = getText(1436);          // XML import file:

            btnOpen.Text             = getText(24);         // Open...
            lblImportVersion.Text    = getText(1437);           // XML import version:

            gbxMain.Text             = getText(1456);           // GWP types to import

            btnViewFile.Text         = getText(1441);            // View XML file
            btnImport.Text           = getText(1442);             // Import
            btnClose.Text            = getText(398);              // Close
        }
        #endregion Translations
        #region Event handler for language change
        /// <summary>
        /// Hooked to AfterLanguageChange in the constructor; it reapplies every caption when the
        /// language changes.
        /// </summary>
        public void OnChangeLanguage(Spirit.TranslationManager.Language toLng)
        {
            translateTexts();
        }
        #endregion Event handler for language change
    }
}
