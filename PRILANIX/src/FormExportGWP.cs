using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Form for export of GWP
    /// </summary>
    public class FormExportGWP : Form, ITranslatable
    {
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Used to display error messages checking after exporting process
        /// </summary>
        private FormExportProgress frmExpProgress;
        /// <summary>
        /// Flag of error
        /// </summary>
        private bool validationError;

        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnExport;
        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private UltraTree tree;

        /// <summary>
        /// Creates a new instance of FormExportGWP
        /// </summary>
        public FormExportGWP()
        {
            // The wait cursor covers building the tree in Load and is reset in Shown.
            Cursor.Current = Cursors.WaitCursor;

            

            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.InitializeComponent();

            ShrItems = SharedItems.Instance;

            // register event
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            //event that is raised after language changed
            Program.LanguageManager.AfterLanguageChange +=
                new System.Action<Language>(OnChangeLanguage);

            this.translateTexts();
        }
        /// <summary>
        /// Close the form when connection was closed
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            // The form closes when the database connection closes. Both singleton events are
            // unregistered in FormClosed so they stop calling into this form.
            this.Close();
        }

        /// <summary>
        /// Called when the form is being loaded
        /// </summary>
        private void FormExport_Load(object sender, EventArgs e)
        {            
            this.AddTreeNodes();
        }

        /// <summary>
        /// Called the first time the form is displayed
        /// </summary>
        private void FormExport_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Called after form window is closed
        /// </summary>
        private void FormExport_FormClosed(object sender, FormClosedEventArgs e)
        {
            // unregister event
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            // unregister event
            Program.LanguageManager.AfterLanguageChange -= this.OnChangeLanguage;
        }

        /// <summary>
        /// Adds nodes to treeview
        /// </summary>
        private void AddTreeNodes()
        {
            UltraTreeNode rootNode = null; // the root node
            UltraTreeNode node1 = null; // the node that is to be inserted, GWP types
            UltraTreeNode node1_0 = null; // the node that represents Gases
            UltraTreeNode node1_1 = null; // the node that represents GWP values

            UltraTreeNode node2 = null; // the node that represents Gas group

            try
            {                
                CodeListInitializer o = new CodeListInitializer();
                ICodeListManager<Gas, short> mngGas = Managers.MngGas;               

                // Code list managers for data source
                CodeListManager<GasGroup, short> mngGasGroup = new CodeListManager<GasGroup, short>(o.GasGroupInitializer);
                CodeListManager<GwpType, int> mngGwpType = new CodeListManager<GwpType, int>(o.GwpTypeInitializer);

                // create index (group) by AllowEdit property
                mngGwpType.CreateSecondaryIndex("AllowEdit", true, "AllowEdit");       

                // root node
                rootNode = tree.Nodes.Add("root", getText(1428));
                rootNode.Expanded = true;

                // Foreach GWP type
                mngGwpType.LoopAndExecute("AllowEdit", new Action<GwpType>(delegate(GwpType t)
                {
                    node1 = rootNode.Nodes.Add(t.GwpTypeId.ToString(), t.GwpTypeName);
                    node1.DataKey = t;

                    // create node that represents Gases
                    node1_0 = node1.Nodes.Add(node1.Key + "_gases", "Gases");

                    // Foreach gas group
                    mngGasGroup.LoopAndExecute(new Action<GasGroup>(delegate(GasGroup gg)
                    {
                        // Keys are built from the parent key, so the same group or gas under
                        // different GWP types gets distinct keys. The root key "root" is looked up
                        // again at 244.
                        node2 = node1_0.Nodes.Add(node1_0.Key + "_" + gg.Id, gg.Name);
                        node2.DataKey = gg;

                        // Foreach group member
                        foreach (GwpValue gwpValue in t.GwpValues)
                        {
                            // Each value goes under the group of its gas. A value whose gas
                            // belongs to none of the listed groups gets no node and can never be
                            // exported.
                            if (mngGas.GetItem(gwpValue.GasId).GroupId == gg.Id)
                            {
                                node1_1 = node2.Nodes.Add(node2.Key + "_" + gwpValue.GasId, mngGas.GetItem(gwpValue.GasId).FullName);
                                node1_1.DataKey = gwpValue;
                            }
                        }
                    }));
                }), true);


            }
            catch (Exception ex)
            {
                // The tree may be left partly filled when loading fails.
                MessageBox.Show(string.Format("{0} {1}",getText(1427), ex.Message), 
                    getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }            
        }


        /// <summary>
        /// Recursively apply check state to nodes
        /// </summary>
        /// <param name="node">UltraTreeNode whose CheckedState is to be changed</param>
        /// <param name="checkState">new CheckedState of UltraTreeNode *node</param>
        private void CheckNode(UltraTreeNode node, CheckState checkState)
        {
            node.CheckedState = checkState;

            foreach (UltraTreeNode n in node.Nodes)
                this.CheckNode(n, checkState);
        }        
        /// <summary>
        /// Called after a node check state is changed
        /// </summary>
        private void treeCategories_AfterCheck(object sender, NodeEventArgs e)
        {
            // The node is set to the state it already has, and every descendant gets the same
            // state, so ticking a GWP type or gas group ticks all values beneath it. A parent's
            // state is never derived back from its children.
            this.CheckNode(e.TreeNode, e.TreeNode.CheckedState);
        }

        /// <summary>
        /// Called if export button is clicked
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            this.Export();
        }

        private void Export()
        {            
            // Settings for save file dialog
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.AddExtension = true;
            sfd.DefaultExt = "xml";
            sfd.Filter = "XML document (*.xml)|*.xml";
            sfd.OverwritePrompt = true;
            sfd.Title = getText(1415); // "Persistence/Export/Save exported file";
            // Directory                
            if (Properties.Settings.Default.InitialSaveFileDialogDirectory == "")
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            else
                sfd.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;

            DialogResult dr = sfd.ShowDialog(this);
            // Cancelling shows a message and writes nothing; the remembered directory is left as
            // it was.
            if (dr != DialogResult.OK)
            {
                MessageBox.Show(getText(1331), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Remembered only after a file was chosen, so the next export opens in the same
            // folder.
            Properties.Settings.Default.InitialSaveFileDialogDirectory = Path.GetDirectoryName(sfd.FileName);
            Properties.Settings.Default.Save();

            this.frmExpProgress = new FormExportProgress();
            this.frmExpProgress.Show(this);
            // The export runs on the UI thread, so the progress form is painted now, before the
            // synchronous work starts.
            this.frmExpProgress.Refresh();
            this.frmExpProgress.ExportEvents.Text += "- " + getText(1416) + "\r\n"; // Preparing exported file...

            XmlElement xmlEl = null;
            XmlElement xmlSubEl1 = null;
            XmlElement xmlSubEl2 = null;
            string xmlNsURN = "http://prilanix.example/PRILANIXExport"; // XmlNamespace of exported file
            string xmlInstanceURN = "http://www.w3.org/2001/XMLSchema-instance";
            // Reset on every export so errors from an earlier run do not block this one.
            this.validationError = false;

            try
            {
                XmlDocument expDoc = new XmlDocument();
                expDoc.AppendChild(expDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                expDoc.Schemas.Add(xmlNsURN, Application.StartupPath + "\\xsd\\GWP.xsd");
                ValidationEventHandler  xmValidEvntHndl = new ValidationEventHandler(this.ValidationEventHandler);

                XmlElement rootEl = expDoc.CreateElement("PRILANIXExportGwp", xmlNsURN);
                rootEl.SetAttribute("xmlns:xsi", xmlInstanceURN);

                // Version of export
                xmlEl = expDoc.CreateElement("Version");
                xmlEl.InnerText = Program.exportVersion;
                rootEl.AppendChild(xmlEl);

                this.frmExpProgress.ExportEvents.Text += "- " + getText(1417) + "\r\n"; // Preparing the data...

                UltraTreeNode rootNode = this.tree.GetNodeByKey("root");
                // Counted by the same rule GetSelectedGwpValues uses, so the one increment per
                // exported value brings the bar exactly to its maximum.
                this.frmExpProgress.ProgressBar.Maximum = this.GetSelectedGwpValuesCount(rootNode);

                // Foreach node in tree (GWP type - node1)
                foreach (UltraTreeNode node1 in rootNode.Nodes)
                {
                    // Every direct child of the root was added with a GwpType as DataKey. A
                    // gwpType element is written for each type, even when none of its values are
                    // ticked.
                    GwpType gwpType = (GwpType)node1.DataKey;

                    // Only the root is created in xmlNsURN; child elements get no namespace, so
                    // validation at 285 passes only if the schema expects unqualified children.
                    xmlEl = expDoc.CreateElement("gwpType"); // gwpType node

                    xmlSubEl1 = expDoc.CreateElement("gwpTypeName"); // GWP type name
                    xmlSubEl1.InnerText = gwpType.GwpTypeName;
                    xmlEl.AppendChild(xmlSubEl1);

                    // Foreach checked GWP value of the GWP type
                    foreach (GwpValue gwpValue in this.GetSelectedGwpValues(node1))
                    {
                        xmlSubEl2 = expDoc.CreateElement("gwpValue");

                        xmlSubEl1 = expDoc.CreateElement("gasId"); // Gas id
                        xmlSubEl1.InnerText = gwpValue.GasId.ToString();                        
                        xmlSubEl2.AppendChild(xmlSubEl1);

                        xmlSubEl1 = expDoc.CreateElement("value"); // Gas value 
                        // A missing value is written as nil in the XML Schema instance namespace
                        // rather than as empty text; the xsi prefix is declared on the root at
                        // 235.
                        if (gwpValue.Value != null)
                            xmlSubEl1.InnerText = Utilities.ToCultureInvariantString(gwpValue.Value);
                        else
                            xmlSubEl1.SetAttribute("nil", xmlInstanceURN, "true");
                        xmlSubEl2.AppendChild(xmlSubEl1);

                        xmlEl.AppendChild(xmlSubEl2);

                        this.frmExpProgress.ProgressBar.IncrementValue(1);
                    }

                    rootEl.AppendChild(xmlEl);
                }                

                expDoc.AppendChild(rootEl);

                this.frmExpProgress.ExportEvents.Text += "- " + getText(1418) + "\r\n"; // Checking the data against xml schema ...
                // Errors arrive through the handler and set validationError instead of throwing.
                // Warnings are only logged and do not stop saving.
                expDoc.Validate(xmValidEvntHndl);

                if (this.validationError)
                    MessageBox.Show(getText(1419), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {
                    this.frmExpProgress.ExportEvents.Text += "- " + getText(1420) + "\r\n"; // Signing file...

                    // Signing follows validation and precedes saving; any change to expDoc after
                    // this point would not be covered by the signature.
                    Program.SignXml(expDoc);

                    expDoc.Save(sfd.FileName);
                    // The last progress line has no line break because nothing follows it.
                    this.frmExpProgress.ExportEvents.Text += "- " + getText(1421) + " '" + sfd.FileName + "'"; // Saving to file:
                }
                // Reached only without an exception; on failure the progress form is closed
                // instead.
                this.frmExpProgress.ButtonClose.Enabled = true;
            }
            catch (Exception ex)
            {
                // The progress form is closed here because its Close button stays disabled after a
                // failure.
                this.frmExpProgress.Close();
                MessageBox.Show(string.Format("{0} {1}", getText(1422), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles XML validation errors and warnings
        /// </summary>
        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Warnings and errors are appended to the progress log so the user sees every schema
            // message, not just the final result.
            if (e.Severity == XmlSeverityType.Warning)
                this.frmExpProgress.ExportEvents.Text += "- WARN: " + e.Message + "\r\n";

            if (e.Severity == XmlSeverityType.Error)
            {
                this.frmExpProgress.ExportEvents.Text += "- ERROR: " + e.Message + "\r\n";
                this.validationError = true;
            }
        }

        /// <summary>
        /// Gets a list checked of GWP values for given node (gas)
        /// </summary>
        /// <param name="node">node which has GWP values as children</param>
        private List<GwpValue> GetSelectedGwpValues(UltraTreeNode node)
        {
            List<GwpValue> gwpValues = new List<GwpValue>();
            foreach (UltraTreeNode child in node.Nodes)
            {
                // Nodes with children are descended regardless of their own check state; only
                // leaves holding a GwpValue count. A gas group with no values is a leaf with a
                // GasGroup key and is skipped.
                if (child.HasNodes)
                    gwpValues.AddRange(GetSelectedGwpValues(child));
                else if(child.DataKey is GwpValue && child.CheckedState == CheckState.Checked)
                    gwpValues.Add((GwpValue)child.DataKey);
            }
            return gwpValues;
        }

        /// <summary>
        /// Gets count of GWP values for given node (gas)
        /// </summary>
        /// <param name="node">node which has subnodes as children</param>
        private int GetSelectedGwpValuesCount(UltraTreeNode node)
        {
            int i = 0;
            foreach (UltraTreeNode child in node.Nodes)
            {
                if (child.HasNodes)
                {
                    i += this.GetSelectedGwpValuesCount(child);
                }
                else if (child.DataKey is GwpValue && child.CheckedState == CheckState.Checked)
                {
                    i++;
                }
            }
            return i;
        }

        /// <summary>
        /// Retrieves the text for a specific TextId from the Language dictionary
        /// </summary>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        /// <summary>
        /// Retrieves the text for a specific control id from the Language dictionary
        /// </summary>
        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }
        /// <summary>
        /// Translates all texts in the form to the active language
        /// </summary>
        private void translateTexts()
        {
            this.Text = getText(1426);// Export CO2 Equivalent:
            lblWelcome.Text = getText(1426);// Export CO2 Equivalent:            
            btnExport.Text = getText(45);// Export
            btnCancel.Text = getText(398);// Close
        }

        /// <summary>
        /// React to the switching of the language 
        /// </summary>
        /// <param name="toLng">The language to which we change</param>
        public void OnChangeLanguage(Language toLng)
        {
            this.translateTexts();
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
            this.tree = new Infragistics.Win.UltraWinTree.UltraTree();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(538, 587);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(457, 587);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 28);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lblWelcome
            // 
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.lblWelcome.Appearance = appearance1;
            this.lblWelcome.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWelcome.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblWelcome.Location = new System.Drawing.Point(0, 0);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(628, 33);
            this.lblWelcome.TabIndex = 16;
            this.lblWelcome.Text = "Export - CO2 Equivalents";
            this.lblWelcome.WrapText = false;
            // 
            // tree
            // 
            this.tree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tree.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tree.Location = new System.Drawing.Point(12, 46);
            this.tree.Name = "tree";
            this.tree.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.tree.Override = override1;
            this.tree.Size = new System.Drawing.Size(604, 535);
            this.tree.TabIndex = 0;
            this.tree.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.tree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeCategories_AfterCheck);
            // 
            // FormExportGWP
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(628, 622);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExportGWP";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export - CO2 Equivalents";
            this.Load += new System.EventHandler(this.FormExport_Load);
            this.Shown += new System.EventHandler(this.FormExport_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormExport_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
