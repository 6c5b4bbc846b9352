/*
 * Shows a checkbox tree of regions, countries, their HFC and PFC gas groups and the gases in each
 * group, and writes the checked gases as XML. Export asks for a target file, builds one country
 * element per country that has checked gases, and adds that country's data for categories 2.F.1.a,
 * 2.F.1.b, 2.F.2 and 2.F.3 under each checked gas. It then validates the document against
 * FGases.xsd, signs it and saves it. A progress form logs each step, and ValidationEventHandler
 * writes schema messages to that form and sets a flag that Export reads after validation. The
 * constructor subscribes to connection-close and language-change events, and FormClosed removes
 * both subscriptions.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Spirit.TranslationManager;

#endregion // Using Directives

namespace PRILANIX
{
    /// <summary>
    /// Form for exporting Greenhouse Gas inventory data.
    /// </summary>
    public class FormExportFGases : Form, ITranslatable
    {
        #region Fields

        /// <summary>
        /// Created anew on each export; ValidationEventHandler writes to it, so it must exist
        /// before the document is validated.
        /// </summary>
        private FormExportProgress frmExpProgress;
        /// <summary>
        /// Reset to false at the start of each export, set by ValidationEventHandler on an error,
        /// and read once validation finishes.
        /// </summary>
        private bool validationError;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExport;
        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private Infragistics.Win.UltraWinTree.UltraTree tree;

        #endregion // Fields


        #region Properties

        /// <summary>
        /// Holds the shared singleton; its Country decides which country node is checked and
        /// scrolled to after the tree is built.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        #endregion // Properties


        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public FormExportFGases()
        {
            // The wait cursor stays through InitializeComponent, translation and the tree building
            // in Load, and FormExport_Shown restores it.
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            this.ShrItems = SharedItems.Instance;

            // Both subscriptions are removed in FormExport_FormClosed so the singletons keep no
            // reference to a closed form.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            Program.LanguageManager.AfterLanguageChange += new Action<Language>(OnChangeLanguage);
            this.translateTexts();
        }

        #endregion // Constructors


        #region OnConnectionClosed

        /// <summary>
        /// Closes the form when the database connection closes; the FormClosed handler then
        /// detaches both events.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            this.Close();
        }

        #endregion OnConnectionClosed


        #region FormExport_Load

        private void FormExport_Load(object sender, System.EventArgs e)
        {
            this.AddTreeNodes();
        }

        #endregion FormExport_Load

        private void FormExport_Shown(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        #region FormExport_FormClosed

        private void FormExport_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Remove events
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            // Removing a newly created delegate works because delegate equality compares the
            // target and the method, not the instance.
            Program.LanguageManager.AfterLanguageChange -= new Action<Language>(OnChangeLanguage);
        }

        #endregion FormExport_FormClosed


        #region AddTreeNodes

        private void AddTreeNodes()
        {
            // These variables are reassigned by each outer callback and read by the nested
            // callbacks to find the parent node for new children.
            UltraTreeNode rootNode = null;
            UltraTreeNode regionNode = null;
            UltraTreeNode countryNode = null;
            UltraTreeNode gasNode = null;
            UltraTreeNode gasGroupNode = null;

            try
            {
                CodeListInitializer initializeCodeListManager = new CodeListInitializer();
                // Gas groups come from a manager built here, while gases, countries and IPCC
                // categories come from the shared Managers.
                ICodeListManager<GasGroup, short> mngGasGroup = new CodeListManager<GasGroup, short>(initializeCodeListManager.GasGroupInitializer);
                ICodeListManager<Gas, short> mngGas = Managers.MngGas;

                // root
                rootNode = this.tree.Nodes.Add("root", this.getText(391));
                // Only the root is expanded; region, country and group nodes start collapsed
                // except for the preselected country.
                rootNode.Expanded = true;

                // regions
                Managers.MngCountry.LoopSecondaryIndexKeys("Region", delegate (object[] obj)
                {
                    Region region = (Region)obj[0];
                    // A region with Id 0 gets no node, so neither do its countries.
                    if (region.Id == 0)
                    {
                        return;
                    }
                    regionNode = rootNode.Nodes.Add("region_" + region.Id.ToString(), region.Name);
                    regionNode.DataKey = region;

                    //countries
                    Managers.MngCountry.LoopAndExecute("Region", delegate (Country country)
                    {
                        // Country nodes are keyed by the bare country code, which GetNodeByKey
                        // uses below to find the current country.
                        countryNode = regionNode.Nodes.Add(country.Code, country.Name);
                        countryNode.DataKey = country;

                        //gas groups
                        mngGasGroup.LoopAndExecute(delegate (GasGroup gasGroup)
                        {
                            // Every gas group other than HFC and PFC is skipped, so each country
                            // gets at most these two group nodes.
                            if (gasGroup.Id != GasGroupId.HFC && gasGroup.Id != GasGroupId.PFC)
                            {
                                return;
                            }

                            // The key is prefixed with the country key, and gas keys below with
                            // the group key, so the same group or gas under two countries gets
                            // distinct keys, e.g. a country key "XX" gives a group key starting
                            // "XX_gas_group_".
                            gasGroupNode = countryNode.Nodes.Add(countryNode.Key + "_gas_group_" + gasGroup.Id.ToString(), gasGroup.Name);
                            gasGroupNode.DataKey = gasGroup;

                            //gases
                            mngGas.LoopAndExecute("GroupId", gas =>
                            {
                                gasNode = gasGroupNode.Nodes.Add(gasGroupNode.Key + "_gas_" + gas.Id.ToString(), gas.FullName);
                                gasNode.DataKey = gas;
                            }, gasGroup.Id);

                        });

                    }, obj[0]);

                });

                // open country tree node
                countryNode = this.tree.GetNodeByKey(this.ShrItems.Country.Code);
                // When the shared country has no node, nothing is preselected and the tree stays
                // collapsed below the root.
                if (countryNode != null)
                {
                    countryNode.CheckedState = CheckState.Checked;
                    countryNode.BringIntoView();
                    countryNode.ExpandAll();
                    this.tree.TopNode = countryNode;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building shows an error box; nodes added before the failure
                // stay in the tree.
                MessageBox.Show(string.Format("{0} {1}", this.getText(1430), ex.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion AddTreeNodes


        #region CheckNode

        /// <summary>
        /// recursively check or uncheck node and all child nodes
        /// </summary>
        private void CheckNode(UltraTreeNode node, CheckState checkState)
        {
            // Sets the node first and then recurses depth-first, so a whole subtree ends up in the
            // same state as its top node.
            node.CheckedState = checkState;
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                this.CheckNode(childNode, checkState);
            }
        }

        #endregion CheckNode


        #region treeCategories_AfterCheck

        /// <summary>
        /// Gives the tree cascading checks: checking or unchecking a region or country applies the
        /// same state to every node below it.
        /// </summary>
        private void treeCategories_AfterCheck(object sender, NodeEventArgs e)
        {
            this.CheckNode(e.TreeNode, e.TreeNode.CheckedState);
        }

        #endregion treeCategories_AfterCheck


        #region btnExport_Click

        private void btnExport_Click(object sender, System.EventArgs e)
        {
            // export countries
            this.Export();
        }

        #endregion btnExport_Click


        /// <summary>
        /// Export data for FGases
        /// </summary>
        private void Export()
        {
            // Get file for saving of exported data.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.AddExtension = true;
            sfd.DefaultExt = "xml";
            sfd.Filter = "XML document (*.xml)|*.xml";
            sfd.OverwritePrompt = true;
            sfd.Title = this.getText(1415);

            // Set the file save dialog directory to the one stored in config file.
            // Stored only when file has been specified for saving.
            if (PRILANIX.Properties.Settings.Default.InitialSaveFileDialogDirectory == "")
            {
                // An empty setting means no export has been saved yet, so the dialog starts in the
                // user's documents folder.
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                sfd.InitialDirectory = PRILANIX.Properties.Settings.Default.InitialSaveFileDialogDirectory;
            }

            DialogResult dr = sfd.ShowDialog(this);
            // Do not export if data file chooser wasn't closed with OK button.
            if (dr != DialogResult.OK)
            {
                // Cancelling shows an information message and returns before the stored directory
                // or any file is touched.
                MessageBox.Show(this.getText(1331), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Store file save dialog directory in config file.
            PRILANIX.Properties.Settings.Default.InitialSaveFileDialogDirectory = Path.GetDirectoryName(sfd.FileName);
            // Saves the directory of the chosen file so the next export dialog opens there.
            PRILANIX.Properties.Settings.Default.Save();

            //export
            this.frmExpProgress = new FormExportProgress();
            // The progress form is shown as owned by this form and refreshed so it paints before
            // the long work that follows.
            this.frmExpProgress.Show(this);
            this.frmExpProgress.Refresh();
            this.frmExpProgress.ExportEvents.Text += "- " + this.getText(1416) + "\r\n";

            // xml elements
            XmlElement elGlobal = null;
            XmlElement elCountry = null;
            XmlElement elRoot = null;

            string XSD_NS = "http://prilanix.example/PRILANIXExport";
            string XSIT_NS = "http://www.w3.org/2001/XMLSchema-instance";

            //setting validation flag
            this.validationError = false;

            // Every failure inside this block closes the progress form and shows one error box
            // with the exception message.
            try
            {
                // new XML document for export
                XmlDocument xmlDoc = new XmlDocument();

                // create and add declaration
                XmlDeclaration dc = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(dc);

                // add xsd
                xmlDoc.Schemas.Add(XSD_NS, Application.StartupPath + "\\xsd\\FGases.xsd");

                // add handler
                ValidationEventHandler eventHandler = new ValidationEventHandler(this.ValidationEventHandler);

                // global element - ROOT
                // create <PRILANIXExportFGasesData>GlobalElement</PRILANIXExportFGasesData>
                elRoot = xmlDoc.CreateElement("PRILANIXExportFGasesData", XSD_NS);
                // Declares the xsi prefix on the root element.
                elRoot.SetAttribute("xmlns:xsi", XSIT_NS);

                // version for export
                elGlobal = xmlDoc.CreateElement("Version");
                elGlobal.InnerText = Program.exportVersion;
                elRoot.AppendChild(elGlobal);

                this.frmExpProgress.ExportEvents.Text += "- " + this.getText(1417) + "\r\n";

                UltraTreeNode rootNode = tree.GetNodeByKey("root");
                // The bar maximum is the number of checked gas leaves, and the loop below
                // increments once per exported gas, so a full export ends at the maximum.
                this.frmExpProgress.ProgressBar.Maximum = this.GetSelectedGasesCount(rootNode);

                // for each region
                foreach (UltraTreeNode gasGroupNode in rootNode.Nodes)
                {
                    // A region or country with no checked gas below it is skipped, so no empty
                    // country element is written.
                    if (GetSelectedGasesCount(gasGroupNode) != 0)
                    {
                        foreach (UltraTreeNode countryNode in gasGroupNode.Nodes)
                        {
                            if (GetSelectedGasesCount(countryNode) != 0)
                            {
                                // get country
                                Country country = (Country)countryNode.DataKey;

                                // country element
                                // create <country>CountryElement</country>
                                elCountry = xmlDoc.CreateElement("country");

                                // country code
                                elGlobal = xmlDoc.CreateElement("countryCode");
                                elGlobal.InnerText = country.Code;
                                elCountry.AppendChild(elGlobal);

                                // country name
                                elGlobal = xmlDoc.CreateElement("countryName");
                                elGlobal.InnerText = country.Name;
                                elCountry.AppendChild(elGlobal);

                                //gases
                                foreach (Gas gas in GetSelectedGases(countryNode))
                                {
                                    // One fGasData element per checked gas, holding its id and
                                    // four category blocks in a fixed order.
                                    XmlElement elGas = xmlDoc.CreateElement("fGasData");

                                    //gas id
                                    XmlElement elGasId = xmlDoc.CreateElement("gasId");
                                    elGasId.InnerText = gas.Id.ToString();
                                    elGas.AppendChild(elGasId);

                                    //gas data 2F1    
                                    Gas2F1Data Gas2F1DataXml = new Gas2F1Data(country, Managers.MngIpccCategory.GetItem("2.F.1.a"), gas);
                                    // The same Gas2F1Data type serves both 2.F.1.a and 2.F.1.b,
                                    // built from the country, the category looked up by code and
                                    // the gas.
                                    elGas.AppendChild(Gas2F1DataXml.ToXmlElement(xmlDoc));

                                    Gas2F1DataXml = new Gas2F1Data(country, Managers.MngIpccCategory.GetItem("2.F.1.b"), gas);
                                    elGas.AppendChild(Gas2F1DataXml.ToXmlElement(xmlDoc));

                                    //gas data 2F2
                                    Gas2F2Data Gas2F2DataXml = new Gas2F2Data(country, Managers.MngIpccCategory.GetItem("2.F.2"), gas);
                                    elGas.AppendChild(Gas2F2DataXml.ToXmlElement(xmlDoc));

                                    //gas data 2F3
                                    Gas2F3Data Gas2F3DataXml = new Gas2F3Data(country, Managers.MngIpccCategory.GetItem("2.F.3"), gas);
                                    elGas.AppendChild(Gas2F3DataXml.ToXmlElement(xmlDoc));

                                    //add gas
                                    elCountry.AppendChild(elGas);
                                    // Counted per gas, not per country, to match the maximum
                                    // computed from the checked gas leaves.
                                    this.frmExpProgress.ProgressBar.IncrementValue(1);
                                }

                                // add country to global element
                                elRoot.AppendChild(elCountry);
                            }
                        }
                    }
                }

                //add element to xml doc
                xmlDoc.AppendChild(elRoot);

                this.frmExpProgress.ExportEvents.Text += "- " + this.getText(1418) + "\r\n";

                // validate
                xmlDoc.Validate(eventHandler);

                // if validation error, inform user
                if (this.validationError)
                {
                    // On a validation error nothing is signed or saved; the progress form keeps
                    // the logged errors for the user.
                    MessageBox.Show(this.getText(1419), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    this.frmExpProgress.ExportEvents.Text += "- " + this.getText(1420) + "\r\n";

                    //signing
                    Program.SignXml(xmlDoc);

                    // save to file
                    xmlDoc.Save(sfd.FileName);
                    this.frmExpProgress.ExportEvents.Text += "- " + this.getText(1421) + " '" + sfd.FileName + "'";
                }

                //enable close button
                this.frmExpProgress.ButtonClose.Enabled = true;
            }
            catch (Exception ex)
            {
                this.frmExpProgress.Close();
                MessageBox.Show(string.Format("{0} {1}", this.getText(1422), ex.Message), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #region ValidationEventHandler

        /// <summary>
        /// Validation handler.
        /// </summary>
        private void ValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            // Warnings are only logged and do not stop the save.
            if (e.Severity == XmlSeverityType.Warning)
            {
                this.frmExpProgress.ExportEvents.Text += "- WARN: " + e.Message + "\r\n";
            }

            // Only errors set validationError, which blocks signing and saving in Export.
            if (e.Severity == XmlSeverityType.Error)
            {
                this.frmExpProgress.ExportEvents.Text += "- ERROR: " + e.Message + "\r\n";
                this.validationError = true;
            }
        }

        #endregion ValidationEventHandler


        #region GetSelectedGases

        /// <summary>
        /// Walks the subtree depth-first and returns checked gas leaves in tree order; nodes with
        /// children are descended whatever their own check state.
        /// </summary>
        private List<Gas> GetSelectedGases(UltraTreeNode node)
        {
            List<Gas> Gases = new List<Gas>();

            foreach (UltraTreeNode subNode in node.Nodes)
            {
                if (subNode.HasNodes)
                {
                    Gases.AddRange(GetSelectedGases(subNode));
                }
                else
                {
                    // A leaf counts only if its DataKey is a Gas and it is fully checked; a gas
                    // group node with no gases is a leaf without a Gas and is ignored.
                    if (subNode.DataKey is Gas && subNode.CheckedState == System.Windows.Forms.CheckState.Checked)
                    {
                        Gases.Add((Gas)subNode.DataKey);
                    }
                }
            }

            return Gases;
        }
        #endregion GetSelectedGases


        #region GetSelectedGasesCount

        /// <summary>
        /// Counts the same leaves that GetSelectedGases returns; e.g. a country with two of three
        /// HFC gases and one PFC gas checked gives 3.
        /// </summary>
        private int GetSelectedGasesCount(UltraTreeNode node)
        {
            int count = 0;

            foreach (UltraTreeNode subNode in node.Nodes)
            {
                if (subNode.HasNodes)
                {
                    count += GetSelectedGasesCount(subNode);
                }
                else
                {
                    if (subNode.DataKey is Gas && subNode.CheckedState == CheckState.Checked)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        #endregion GetSelectedGasesCount


        #region Translations

        /// <summary>
        /// Get translation for current language.
        /// </summary>
        private string getText(int id)
        {
            // Looks up the text by numeric id for the current language of Program.Translator.
            return Program.Translator.getTextByID(id);
        }


        /// <summary>
        /// Get translation for current language.
        /// </summary>
        private string getText(Control ctrl)
        {
            // Looks up the text by the control's full path instead of by a numeric id.
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }


        /// <summary>
        /// Translate form texts.
        /// </summary>
        private void translateTexts()
        {
            // The window title and the header label use the same text.
            this.Text = this.getText(1429); 
            this.lblWelcome.Text = this.getText(1429); // export 
            this.btnExport.Text = this.getText(45);
            this.btnCancel.Text = this.getText(398);
        }

        /// <summary>
        /// Language for GUI changed.
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            // Called on each language change while the form is open, so captions update without
            // reopening it.
            this.translateTexts();
        }

        #endregion Translations


        #region Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup: owned components are disposed only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The CheckBox node style gives every tree node a check box, and AfterCheck is wired to
        /// cascade checks; Enter triggers Export and Escape triggers Close.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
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
            this.lblWelcome.Text = "Export - F-Gases Data";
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
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.tree.Override = _override1;
            this.tree.Size = new System.Drawing.Size(604, 535);
            this.tree.TabIndex = 0;
            this.tree.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.tree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeCategories_AfterCheck);
            // 
            // FormExportFGases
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
            this.Name = "FormExportFGases";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export - F-Gases Data";
            this.Load += new System.EventHandler(this.FormExport_Load);
            this.Shown += new System.EventHandler(this.FormExport_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormExport_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
