using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Spirit.TranslationManager;
using System.Collections.Generic;
using System.Xml;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using System.Xml.Schema;

namespace PRILANIX
{
    /// <summary>
    /// The form for import of the F-Gases data.
    /// </summary>
    public class FormImportFGases : Form, ITranslatable
    {
        #region Private Fields

        XmlDocument xmlDoc;
        bool validationError;

        /// <summary>
        /// The shared items object.
        /// </summary>
        SharedItems ShrItems;

        #endregion Private Fields

        #region Public Members -> Events

        /// <summary>
        /// The event is raised if F-Gases data have been successfully imported.
        /// </summary>
        public event EventHandler successfulFGasesDataImport;

        /// <summary>
        /// Raises successfulFGasesDataImport event.
        /// </summary>
        private void raiseSuccessfulFGasesDataImportEvent()
        {
            // The event is null when no one has subscribed.
            if (successfulFGasesDataImport != null)
                successfulFGasesDataImport(this, new EventArgs());
        }

        #endregion Public Members -> Events

        #region Form Constructor

        /// <summary>
        /// The default form constructor.
        /// </summary>
        public FormImportFGases()
        {
            // The wait cursor is set.
            Cursor.Current = Cursors.WaitCursor;

            // The standard initialization of the form.
            InitializeComponent();

            // The shared items object is set.
            ShrItems = SharedItems.Instance;

            // Events of the database manager are subscribed.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            // The handler function for after language change is registered.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;

            // The translation function is called.
            translateTexts();
        }

        /// <summary>
        /// The form relies on the database managers, so it closes when the connection closes.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            Close();
        }

        #endregion Form Constructor

        #region Form Event Handling

        private void FormImport_Load(object sender, EventArgs e)
        {
        }

        private void FormImport_Shown(object sender, EventArgs e)
        {
            // The default cursor is set.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Both sources are long-lived instances. Unsubscribing stops them from holding and calling
        /// a closed form.
        /// </summary>
        private void FormImport_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Event of the database manager is unsubscribed.
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;

            // The handler function for after language change is unregistered.
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        #endregion Form Event Handling

        #region Button Event Handling

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog opf = new OpenFileDialog();
            opf.DefaultExt = "xml";
            opf.Filter = "XML files (*.xml)|*.xml";
            opf.Title = getText(1443);

            DialogResult result = opf.ShowDialog();
            if (result != DialogResult.OK) return;

            // Repaints the form after the file dialog closes, before the blocking load and
            // validation.
            this.Refresh(); // Needed for correct visibility of dialog window.

            Cursor.Current = Cursors.WaitCursor;
            // Import is disabled and the version cleared first, so any early return leaves nothing
            // importable from a previously opened file.
            btnImport.Enabled = false;
            txtVersion.Text = "";
            // View is enabled as soon as a file is chosen, even if it is later rejected, so the
            // user can inspect the rejected file.
            btnViewFile.Enabled = true;
            txtFileName.Text = opf.FileName;

            // Loading and validation of the file with the data for the fluorinated gases.
            xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external resources, such as a DTD or external
            // entities, that the file refers to.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.Load(opf.FileName);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1444), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // Verification runs on the document exactly as loaded, before any schema is
                // attached. A false result and an exception are reported with different messages,
                // 1445 and 1446.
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

            string namespaceUri = "http://prilanix.example/PRILANIXExport";
            xmlDoc.Schemas.Add(namespaceUri, Application.StartupPath + "\\xsd\\FGases.xsd");
            ValidationEventHandler eventHandler = new ValidationEventHandler(ValidationEventHandler);

            try
            {
                // The flag is a field and outlives the previous file, so it must be reset before
                // each Validate. Otherwise a past failure would reject a valid file.
                validationError = false;
                xmlDoc.Validate(eventHandler);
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

            // Only the first Version element is read. Schema validation has already passed at this
            // point.
            txtVersion.Text = xmlDoc.DocumentElement.GetElementsByTagName("Version")[0].InnerText;

            // The versions must match exactly as strings. On a mismatch the version stays shown
            // but the tree is not rebuilt and Import stays disabled.
            if (txtVersion.Text != Program.exportVersion)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1449), Program.exportVersion), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            AddTreeNodes(xmlDoc);
            btnImport.Enabled = true;

            // The default cursor is set.
			Cursor.Current = Cursors.Default;
		}

        private void ValidationEventHandler(Object sender, ValidationEventArgs e)
        {
            // Only the first error is reported, so an invalid file raises one message box instead
            // of one per error. Warnings never set the flag.
            if (validationError) return; // If an error found before, the event handling will not proceed.

            if (e.Severity == XmlSeverityType.Error)
            {
                validationError = true;
                // The cursor is reset only for the message box and then set back to wait, because
                // validation goes on after the handler returns.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(string.Format("{0} {1}", getText(1450), e.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        private void btnViewFile_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process prc = new System.Diagnostics.Process();
            // The shell opens the file with whatever program is associated with .xml.
            prc.StartInfo.FileName = txtFileName.Text;
            prc.StartInfo.UseShellExecute = true;
            prc.Start();
        }

        #endregion Button Event Handling

        #region Tree Event Handling

        /// <summary>
        /// Builds root, then region_{regionId}, then the country code, then
        /// {countryKey}_gas_group_{groupId}, then {groupKey}_gas_{gasId}. For example, country "AB"
        /// in region 3 with gas 15 of group 2 gives keys "region_3", "AB", "AB_gas_group_2" and
        /// "AB_gas_group_2_gas_15". Only gas leaves carry a List&lt;IGas2FData&gt; in DataKey.
        /// </summary>
        private void AddTreeNodes(XmlDocument xmlDoc)
        {
            UltraTreeNode rootNode = null;
            UltraTreeNode regionNode = null;
            UltraTreeNode countryNode = null;
            UltraTreeNode rootGasGroupNode = null;
            UltraTreeNode gasNode = null;

            try
            {
                // This is done to make sure the items are initialized.
                var mngGas = Managers.MngGas;
                
                // The tree fills with the data.
                tree.Nodes.Clear();
                // The "root" key is what the import code looks up to collect the ticked data.
                rootNode = tree.Nodes.Add("root", getText(391));
                rootNode.Expanded = true;

                // The cycle through the countries.
                foreach (XmlElement country in xmlDoc.GetElementsByTagName("country"))
                {
                    // The country record is obtained.
                    Country ctry = Managers.MngCountry.GetItem(country.FirstChild.InnerText);

                    // If the country was found in the current database, it is added into the tree.
                    if (ctry != null)
                    {
                        // The region node of the country is searched in the tree.
                        regionNode = tree.GetNodeByKey("region_" + ctry.Region.Id.ToString());

                        // If the region is not found, it is created.
                        if (regionNode == null)
                        {
                            regionNode = rootNode.Nodes.Add("region_" + ctry.Region.Id.ToString(), ctry.Region.Name);
                            regionNode.Expanded = true;
                        }

                        // The country node is then added into the selected region in the tree.
                        countryNode = tree.GetNodeByKey(ctry.Code);
                        // Node keys are searched across the whole tree, so a country that appears
                        // twice in the file reuses its node and its gases are added under it.
                        if (countryNode == null)
                        {
                            countryNode = regionNode.Nodes.Add(ctry.Code, ctry.Name);
                            countryNode.DataKey = ctry;
                        }

                        // The cycle through the F-Gases data for the current country.
                        foreach (XmlElement fGasDataElm in country.GetElementsByTagName("fGasData"))
                        {
                            // The gas record is obtained.
                            Gas gas = Managers.MngGas.GetItem(Convert.ToInt16(fGasDataElm.FirstChild.InnerText));

                            // If the gas was found in the current database, it is added into the tree.
                            if (gas != null)
                            {
                                // Countries and gases unknown to the current database are silently
                                // skipped. A gas id that Convert.ToInt16 cannot parse throws into
                                // the catch below, leaving the tree partly filled.
                                rootGasGroupNode = tree.GetNodeByKey(countryNode.Key + "_gas_group_" + gas.GroupId.ToString());

                                // If the gas group is not found, it is created.
                                if (rootGasGroupNode == null)
                                {
                                    rootGasGroupNode = countryNode.Nodes.Add(countryNode.Key + "_gas_group_" + gas.GroupId.ToString(), gas.GroupName);
                                }

                                gasNode = rootGasGroupNode.Nodes.Add(rootGasGroupNode.Key + "_gas_" + gas.Id.ToString(), gas.FullName);
                                gasNode.DataKey = new List<IGas2FData>();

                                // The cycle through the F-Gases data elements for the single gas and country pair.
                                foreach (XmlElement fGas2FDataElm in fGasDataElm.ChildNodes)
                                {
                                    // Child elements with any other name are ignored.
                                    switch (fGas2FDataElm.LocalName)
                                    {
                                        case "fGas2F1Data":
                                            ((List<IGas2FData>)gasNode.DataKey).Add(new Gas2F1Data(fGas2FDataElm.ChildNodes));
                                            break;

                                        case "fGas2F2Data":
                                            ((List<IGas2FData>)gasNode.DataKey).Add(new Gas2F2Data(fGas2FDataElm.ChildNodes));
                                            break;

                                        case "fGas2F3Data":
                                            ((List<IGas2FData>)gasNode.DataKey).Add(new Gas2F3Data(fGas2FDataElm.ChildNodes));
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }


                // The selected country is initially set to be selected in the tree.
                countryNode = tree.GetNodeByKey(ShrItems.Country.Code);

                // Null when the current country is not in the file or not in the database; then
                // nothing starts ticked.
                if (countryNode != null)
                {
                    countryNode.CheckedState = CheckState.Checked;
                    countryNode.BringIntoView();
                    countryNode.ExpandAll();
                    tree.TopNode = countryNode;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0} {1}", getText(1430), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Ticks travel only downward. Changing a leaf leaves the state of its ancestors as it is.
        /// </summary>
        private void treeCategories_AfterCheck(object sender, NodeEventArgs e)
        {
            CheckNode(e.TreeNode, e.TreeNode.CheckedState);
        }

        /// <summary>
        /// Checks all descendant nodes with defined check state.
        /// </summary>
        private void CheckNode(UltraTreeNode node, CheckState checkState)
        {
            // The current node gets new check state.
            node.CheckedState = checkState;

            // New check state is propagated to all descendant nodes.
            foreach (UltraTreeNode nd in node.Nodes)
                CheckNode(nd, checkState);
        }

        #endregion Tree Event Handling

        #region Import Data

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The wait cursor is set.
			Cursor.Current = Cursors.WaitCursor;

			// The progress bar form is created.
			FormProgress frmProgress = new FormProgress();

            // The maximum for the progress bar is set.
            frmProgress.ProgressBar.Maximum = GetSelectedGas2FDataCount(tree.GetNodeByKey("root"));

            // The progress bar form is shown.
            frmProgress.Show(this);
            // Paints the progress form before the save loop blocks the UI thread.
            frmProgress.Refresh();

            // With nothing ticked, the maximum is 0, the loop does nothing, and the success
            // message and event still follow.
            try
            {
                foreach (IGas2FData gas2FDataItem in GetSelectedGas2FDataList(tree.GetNodeByKey("root")))
                {
                    // The first failing Save ends the loop. Items saved before it stay saved, and
                    // the success event is not raised.
                    gas2FDataItem.Save();
                    
                    // Update of the progress bar.
                    frmProgress.ProgressBar.IncrementValue(1);
                }

                // The progress bar form is closed.
                frmProgress.Close();

                // The default cursor is set.
                Cursor.Current = Cursors.Default;

                // The information message is displayed.
                MessageBox.Show(getText(1453), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Event for successful data import is raised.
                raiseSuccessfulFGasesDataImportEvent();
            }
            catch (Exception ex)
            {
                // The progress bar form is closed.
                frmProgress.Close();

                // The default cursor is set.
                Cursor.Current = Cursors.Default;

                // The error message is displayed.
                MessageBox.Show(string.Format("{0} {1}", getText(1454), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Nodes with children are always walked, whatever their own check state. Only childless
        /// nodes holding a list and fully Checked contribute, so Indeterminate leaves are left out.
        /// </summary>
        private List<IGas2FData> GetSelectedGas2FDataList(UltraTreeNode node)
        {
            List<IGas2FData> gas2FList = new List<IGas2FData>();

            foreach (UltraTreeNode nd in node.Nodes)
            {
                if (nd.HasNodes)
                {
                    gas2FList.AddRange(GetSelectedGas2FDataList(nd));
                }
                else if (nd.DataKey is List<IGas2FData> && nd.CheckedState == CheckState.Checked)
                {
                    gas2FList.AddRange((List<IGas2FData>)nd.DataKey);
                }
            }

            return gas2FList;
        }

        /// <summary>
        /// Must select exactly what GetSelectedGas2FDataList selects, since its result becomes the
        /// progress bar maximum.
        /// </summary>
        private int GetSelectedGas2FDataCount(UltraTreeNode node)
        {
            int gas2FDataCount = 0;

            foreach (UltraTreeNode nd in node.Nodes)
            {
                if (nd.HasNodes)
                {
                    gas2FDataCount += GetSelectedGas2FDataCount(nd);
                }
                else if (nd.DataKey is List<IGas2FData> && nd.CheckedState == CheckState.Checked)
                {
                    gas2FDataCount += ((List<IGas2FData>)nd.DataKey).Count;
                }
            }

            return gas2FDataCount;
        }

        #endregion Import Data

        #region Translate Form

        /// <summary>
        /// Gets the translation of the text item.
        /// </summary>
        /// <param name="id">ID of the text item.</param>
        /// <returns>The translation of the text item.</returns>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        /// <summary>
        /// Gets the translation according to the control name.
        /// </summary>
        /// <param name="ctrl">The control for which the text will be translated.</param>
        /// <returns>The translation of the text.</returns>
        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }

        /// <summary>
        /// Translates the texts of the form.
        /// </summary>
        private void translateTexts()
        {
            this.Text = getText(1458);
            lblWelcome.Text = getText(1458);

            lblImportFile.Text = getText(1436);
            btnOpen.Text = getText(24);

            lblImportVersion.Text = getText(1437);

            gbxMain.Text = getText(1459);

            btnViewFile.Text = getText(1441);
            btnImport.Text = getText(1442);
            btnClose.Text = getText(398);
        }

        /// <summary>
        /// This function is called after the language has been changed.
        /// </summary>
        /// <param name="toLng">Language to be changed to.</param>
        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
        }

        #endregion Translate Form

		#region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)components.Dispose();
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.lblImportFile = new System.Windows.Forms.Label();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btnOpen = new System.Windows.Forms.Button();
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.tree = new Infragistics.Win.UltraWinTree.UltraTree();
			this.lblImportVersion = new System.Windows.Forms.Label();
			this.txtVersion = new System.Windows.Forms.TextBox();
			this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
			this.btnViewFile = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.gbxMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			this.SuspendLayout();
			// 
			// lblImportFile
			// 
			this.lblImportFile.AutoSize = true;
			this.lblImportFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblImportFile.Location = new System.Drawing.Point(16, 49);
			this.lblImportFile.Name = "lblImportFile";
			this.lblImportFile.Size = new System.Drawing.Size(95, 13);
			this.lblImportFile.TabIndex = 0;
			this.lblImportFile.Text = "XML import file:";
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(157, 46);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.ReadOnly = true;
			this.txtFileName.Size = new System.Drawing.Size(321, 20);
			this.txtFileName.TabIndex = 1;
			// 
			// btnOpen
			// 
			this.btnOpen.Location = new System.Drawing.Point(482, 41);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(80, 28);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.Text = "Open...";
			this.btnOpen.UseVisualStyleBackColor = true;
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.tree);
			this.gbxMain.Location = new System.Drawing.Point(16, 98);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(546, 422);
			this.gbxMain.TabIndex = 3;
			this.gbxMain.TabStop = false;
			this.gbxMain.Text = "F-Gases Data to import";
			// 
			// tree
			// 
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.tree.Location = new System.Drawing.Point(3, 16);
			this.tree.Name = "tree";
			this.tree.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
			override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
			this.tree.Override = override1;
			this.tree.Size = new System.Drawing.Size(540, 403);
			this.tree.TabIndex = 1;
			this.tree.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.tree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeCategories_AfterCheck);
			// 
			// lblImportVersion
			// 
			this.lblImportVersion.AutoSize = true;
			this.lblImportVersion.Location = new System.Drawing.Point(16, 75);
			this.lblImportVersion.Name = "lblImportVersion";
			this.lblImportVersion.Size = new System.Drawing.Size(100, 13);
			this.lblImportVersion.TabIndex = 0;
			this.lblImportVersion.Text = "XML import version:";
			// 
			// txtVersion
			// 
			this.txtVersion.Location = new System.Drawing.Point(157, 72);
			this.txtVersion.Name = "txtVersion";
			this.txtVersion.ReadOnly = true;
			this.txtVersion.Size = new System.Drawing.Size(65, 20);
			this.txtVersion.TabIndex = 2;
			// 
			// lblWelcome
			// 
			appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance2.TextHAlignAsString = "Center";
			appearance2.TextVAlignAsString = "Middle";
			this.lblWelcome.Appearance = appearance2;
			this.lblWelcome.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblWelcome.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblWelcome.Location = new System.Drawing.Point(0, 0);
			this.lblWelcome.Name = "lblWelcome";
			this.lblWelcome.Size = new System.Drawing.Size(578, 33);
			this.lblWelcome.TabIndex = 15;
			this.lblWelcome.Text = "Import - F-Gases Data";
			this.lblWelcome.WrapText = false;
			// 
			// btnViewFile
			// 
			this.btnViewFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnViewFile.Enabled = false;
			this.btnViewFile.Location = new System.Drawing.Point(245, 527);
			this.btnViewFile.Name = "btnViewFile";
			this.btnViewFile.Size = new System.Drawing.Size(132, 34);
			this.btnViewFile.TabIndex = 16;
			this.btnViewFile.Text = "View XML file";
			this.btnViewFile.UseVisualStyleBackColor = true;
			this.btnViewFile.Click += new System.EventHandler(this.btnViewFile_Click);
			// 
			// btnImport
			// 
			this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImport.Enabled = false;
			this.btnImport.Location = new System.Drawing.Point(383, 527);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(95, 34);
			this.btnImport.TabIndex = 17;
			this.btnImport.Text = "Import";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(482, 527);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 34);
			this.btnClose.TabIndex = 18;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// FormImportFGases
			// 
			this.AcceptButton = this.btnImport;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(578, 570);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnViewFile);
			this.Controls.Add(this.lblWelcome);
			this.Controls.Add(this.gbxMain);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.txtFileName);
			this.Controls.Add(this.lblImportFile);
			this.Controls.Add(this.txtVersion);
			this.Controls.Add(this.lblImportVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormImportFGases";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Import - F-Gases Data";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormImport_FormClosed);
			this.Load += new System.EventHandler(this.FormImport_Load);
			this.Shown += new System.EventHandler(this.FormImport_Shown);
			this.gbxMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Private Objects

        /// <summary>
        /// The label of the import file.
        /// </summary>
        private System.Windows.Forms.Label lblImportFile;

        /// <summary>
        /// The text box with the import file name.
        /// </summary>
        private System.Windows.Forms.TextBox txtFileName;

        /// <summary>
        /// The button for opening the file dialog to select the import file.
        /// </summary>
        private System.Windows.Forms.Button btnOpen;

        /// <summary>
        /// The group box with the tree of the data to import.
        /// </summary>
        private System.Windows.Forms.GroupBox gbxMain;

        private System.Windows.Forms.TextBox txtVersion;
        private System.Windows.Forms.Label lblImportVersion;
        private UltraLabel lblWelcome;
        private System.Windows.Forms.Button btnViewFile;
        private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnClose;
        private UltraTree tree;

    #endregion Private Objects
  }
}
