/*
 * Lists the users from the database in treeUsers, grouped under the "superusers" and "users" root
 * nodes, and edits the active user's login, superuser flag, password-at-logon flag and allowed
 * IPCC categories in the checkbox tree treeIpcc. The constructor builds the category tree and
 * hooks the connection and language events. Load then fills the user list. Activating a user node
 * loads a fresh User into selectedUser and copies it into the controls; edits set dataChanged, and
 * SaveChanges writes the values back with Save or Insert and moves tree nodes to match.
 * BeforeActivate and FormClosing use dataChanged to ask before edits are lost, and blockCheckEvent
 * keeps the category check cascade from re-entering itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using System.Data.OleDb;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class FormUsers : Form, ITranslatable
    {
        // Is data changed
        private bool dataChanged;

        // Object of currently selected user
        private User selectedUser;

        // Helper for treeviews No-Check Event
        private bool blockCheckEvent;


        /// <summary>
        /// InitializeComponent must run first because every later step touches nodes and controls
        /// created there; the two subscriptions made here are removed again in
        /// FormUsers_FormClosed.
        /// </summary>
        public FormUsers()
        {
            InitializeComponent();

            // Reset these status variables
            dataChanged = false;
            selectedUser = null;
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            // Load Languages
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();

            // The category tree is built before Load runs, so treeIpcc already holds its nodes
            // when Load calls EnableControls(false), which unchecks them, and then expands them.
            CreateCategoryTree();
        }

        /// <summary>
        /// Close raises FormClosing, so unsaved edits still trigger the confirmation there even
        /// when the connection goes away, and answering No keeps the form open.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            // Closes the form when connection has been closed
            Close();
        }

        /// <summary>
        /// Adds one node per user row, ordered by login, keyed by the user id as a string;
        /// treeUsers_AfterActivate parses that key back with int.Parse and SaveChanges finds nodes
        /// by it. Any failure closes the reader, shows the error and closes the form.
        /// </summary>
        private void frmUsers_Load(object sender, EventArgs e)
        {
            // Fills the complete users treeview
            string sql;
            OleDbDataReader reader = null;

            try
            {
                // Select all users
                sql = "SELECT user_id, [login], [password], [superuser] ";
                sql += "FROM [user] ";
                sql += "ORDER BY login";

                OleDbCommand cmd = new OleDbCommand(sql, DatabaseManager.Instance.Connection);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    User u = new User();
                    // These direct casts throw if a column is DBNull or of another type; the catch
                    // below then reports it and closes the form.
                    u.UserId = (int)reader["user_id"];
                    u.Login = (string)reader["login"];
                    u.Password = (string)reader["password"];
                    // Only the exact string "Y" sets Superuser here; any other value leaves it as
                    // the User constructor set it.
                    if ((string)reader["superuser"] == "Y")
                    {
                        u.Superuser = true;
                    }

                    // Add to tree
                    if (u.Superuser)
                    {
                        // Superuser
                        treeUsers.Nodes["superusers"].Nodes.Add(u.UserId.ToString(), u.Login);

                    }
                    else
                    {
                        // Normal user
                        treeUsers.Nodes["users"].Nodes.Add(u.UserId.ToString(), u.Login);

                    }

                    // Is this the currently logged in user?
                    if (u.UserId == Program.currentUser.UserId)
                    {
                        // If so, mark item blue & bold
                        treeUsers.GetNodeByKey(u.UserId.ToString()).Override.NodeAppearance.ForeColor = Color.Blue;
                        // The logged-in user's node gets blue bold text and a suffix of translated
                        // text 1470 in parentheses; SaveChanges appends the same suffix again
                        // after it overwrites the node text.
                        treeUsers.GetNodeByKey(u.UserId.ToString()).Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

                        // Add word currently logged in
                        treeUsers.GetNodeByKey(u.UserId.ToString()).Text = treeUsers.GetNodeByKey(u.UserId.ToString()).Text + " (" + getText(1470) + ")";
                    }

                }

                // close reader
                reader.Close();


                // Usermanagement Section
                this.EnableControls(false);

                // Expand all nodes
                this.treeIpcc.ExpandAll();
                // Both trees are expanded so every user and category is visible; the detail
                // buttons were just disabled and stay so until a user node is activated.
                this.treeUsers.ExpandAll();

            }
            catch (Exception ex)
            {
                // Close reader if necessary b4 messagebox
                if (reader != null && !reader.IsClosed) reader.Close();

                // The form closes after the message, so a failed load never stays open for
                // editing.
                MessageBox.Show(
                    string.Format("{0} {1}", getText(1471), ex.Message),
                    getText(122),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                
                this.Close();
            }
        }

        /// <summary>
        /// Removing both handlers ends the subscriptions made in the constructor, so the closed
        /// form no longer reacts to connection closing or language changes.
        /// </summary>
        private void FormUsers_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unregister this class as handler for database closing
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Programmatic text changes from EnableControls and treeUsers_AfterActivate also land
        /// here; both methods clear dataChanged again afterwards.
        /// </summary>
        private void txtLogin_TextChanged(object sender, EventArgs e)
        {
            this.dataChanged = true;
        }

        /// <summary>
        /// Enables or disables the save, delete and password buttons. Disabling also clears the
        /// login, header, category checks and both check boxes, and clears dataChanged last because
        /// clearing those controls fires handlers that set it.
        /// </summary>
        private void EnableControls(bool status)
        {
            this.btnSave.Enabled = status;
            this.btnDelete.Enabled = status;
            this.btnPassword.Enabled = status;

            if (status == false)
            {
                this.txtLogin.Text = "";
                this.lblTop.Text = "";
                this.CheckNode(this.treeIpcc.Nodes[0], CheckState.Unchecked);
                this.chkPassword.Checked = false;
                // If it was checked, this fires chkSuperuser_CheckedChanged, which unchecks all
                // categories once more and re-enables treeIpcc.
                this.chkSuperuser.Checked = false;
                this.dataChanged = false;
            }
        }

        /// <summary>
        /// Cascades the new check state from the clicked node to all its descendants. If setting
        /// CheckedState on the children raises AfterCheck again, blockCheckEvent makes those nested
        /// calls return at once, so the cascade runs only from the node the user clicked.
        /// </summary>
        private void tree_AfterCheck(object sender, NodeEventArgs e)
        {
            if (blockCheckEvent) return;
            blockCheckEvent = true;
            this.CheckNode(e.TreeNode, e.TreeNode.CheckedState);
            blockCheckEvent = false;
            // Parents are never updated from children: checking a sector checks every category
            // below it, but unchecking one leaf leaves its sector checked.
            this.dataChanged = true;
        }

        /// <summary>
        /// Superuser means all categories: checking it checks the whole tree and locks it, and
        /// unchecking clears every category and unlocks it, so a demoted user starts with no
        /// categories.
        /// </summary>
        private void chkSuperuser_CheckedChanged(object sender, EventArgs e)
        {
            this.dataChanged = true;

            if (this.chkSuperuser.Checked)
            {
                // check all
                this.CheckNode(this.treeIpcc.Nodes[0], CheckState.Checked);
            }
            else
            {
                // check none
                this.CheckNode(this.treeIpcc.Nodes[0], CheckState.Unchecked);
            }
            this.treeIpcc.Enabled = !this.chkSuperuser.Checked;
        }

        private void chkPassword_CheckedChanged(object sender, EventArgs e)
        {
            this.dataChanged = true;
        }

        /// <summary>
        /// Returns true on success. It rejects an empty login, replaces selectedUser with a new
        /// User when adding, copies the control values in, checks the login for clashes, then calls
        /// Save or Insert and updates treeUsers. On failure it returns false, and when adding it
        /// restores previousUser so selectedUser still matches the active node.
        /// </summary>
        private bool SaveChanges(bool newUser)
        {
            // Function returns true if successfull
            // Checks for valid input and saves changes

            // Kept so a failed add leaves the selected user in place
            User previousUser = this.selectedUser;

            // Check if login is empty
            if (this.txtLogin.Text.Trim() == "")
            {
                // A whitespace-only login counts as empty; this check runs before selectedUser is
                // touched, so nothing needs restoring on this path.
                MessageBox.Show(getText(1472),
                                getText(122),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return false;
            }
            else if (newUser)
            {
                // New User, reset object
                this.selectedUser = new User();
            }

            // Copy values to selected user
            this.selectedUser.Login = this.txtLogin.Text;
            // Every checked node below the root is collected, sectors as well as level-2 leaves;
            // the login is stored as typed, because only the emptiness check trims it.
            this.selectedUser.AllowedIpccCategories = this.getAllowedIpccCategoriesFromTree(this.treeIpcc.Nodes[0]);
            this.selectedUser.Superuser = this.chkSuperuser.Checked;
            this.selectedUser.SetPasswordAtLogon = this.chkPassword.Checked;

            try
            {
                // When updating, LoginExists gets the user's own id along with the login; when
                // adding, it gets only the login.
                if (!newUser)
                {
                    // Save settings

                    // Login exists already ?
                    if (User.LoginExists(this.selectedUser.Login, this.selectedUser.UserId))
                    {
                        MessageBox.Show(
                            string.Format("{0}: {1}", this.selectedUser.Login, getText(1473)),
                            getText(122),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        // The copied values stay in selectedUser although nothing was saved, and
                        // dataChanged stays set, so leaving the node asks again.
                        return false;
                    }

                    // Save changes to database
                    this.selectedUser.Save();

                    // Reset datachanged flag
                    this.dataChanged = false;

                    // Update Treeview
                    this.treeUsers.ActiveNode.Text = this.selectedUser.Login;

                    // Setting the node text to the login dropped any suffix, so the logged-in
                    // user's suffix is appended again.
                    if (this.selectedUser.UserId == Program.currentUser.UserId)
                    {
                        // Add word currently logged in
                        this.treeUsers.ActiveNode.Text = this.treeUsers.ActiveNode.Text + " (" + getText(1470) + ")";
                    }

                    // User nodes sit directly under one of the two roots, so Parent.Key tells the
                    // current group. Example: a normal user saved with Superuser checked moves
                    // from "users" to "superusers".
                    if (this.selectedUser.Superuser && (this.treeUsers.ActiveNode.Parent.Key == "users"))
                    {
                        // As Superuser, Node must be moved to different parent
                        this.treeUsers.ActiveNode.Reposition(this.treeUsers.Nodes["superusers"].Nodes);
                    }

                    if (!this.selectedUser.Superuser && (this.treeUsers.ActiveNode.Parent.Key == "superusers"))
                    {
                        // As normal user, Node must be moved to different parent
                        this.treeUsers.ActiveNode.Reposition(this.treeUsers.Nodes["users"].Nodes);
                    }

                    // Select Correct node to show user details, otherwise savebtn gets disabled
                    this.treeUsers.ActiveNode.Selected = true;

                    // Only updating an existing user reports success; the add path below ends
                    // without a message.
                    MessageBox.Show(getText(407),
                                    getText(122),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
                else
                {
                    // Add as new user
                    if (User.LoginExists(this.selectedUser.Login))
                    {
                        MessageBox.Show(string.Format("{0}: {1}", this.selectedUser.Login, getText(1473)),
                                        getText(122),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                        // Undoes the new User() assignment so selectedUser again refers to the
                        // active node's user.
                        this.selectedUser = previousUser;
                        return false;
                    }

                    // Add to database
                    this.selectedUser.Insert();

                    // Reset datachanged flag
                    this.dataChanged = false;

                    // Add to treeview
                    if (this.selectedUser.Superuser)
                    {
                        // Superuser
                        this.treeUsers.Nodes["superusers"].Nodes.Add(this.selectedUser.UserId.ToString(), this.selectedUser.Login);
                    }
                    else
                    {
                        // Normal user
                        this.treeUsers.Nodes["users"].Nodes.Add(this.selectedUser.UserId.ToString(), this.selectedUser.Login);

                    }

                    // The new node is selected and made active so treeUsers_AfterActivate can load
                    // the inserted user; dataChanged was cleared first, so checkIfSaveChanges
                    // returns false if BeforeActivate runs.
                    this.treeUsers.GetNodeByKey(this.selectedUser.UserId.ToString()).Selected = true;
                    this.treeUsers.ActiveNode = this.treeUsers.GetNodeByKey(this.selectedUser.UserId.ToString());
                    this.treeUsers.GetNodeByKey(this.selectedUser.UserId.ToString());

                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format("{0} {1}", getText(1474), ex.Message),
                    getText(122),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Only the add path restores previousUser; after a failed update selectedUser
                // keeps the copied values.
                if (newUser) this.selectedUser = previousUser;
                return false;
            }

        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            this.SaveChanges(false);
        }

        /// <summary>
        /// Returns true only when there are unsaved edits, a user node (level above 0) is active
        /// and the user answers Yes. A No answer returns false, and the edits are then overwritten
        /// when treeUsers_AfterActivate loads the next user.
        /// </summary>
        private bool checkIfSaveChanges()
        {
            if (this.dataChanged == true && this.treeUsers.ActiveNode != null && this.treeUsers.ActiveNode.Level > 0)
            {
                DialogResult msgResult;
                msgResult = MessageBox.Show(getText(1475),
                                            getText(122),
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question);
                return (msgResult == DialogResult.Yes);
            }
            else
                return false;
        }

        /// <summary>
        /// SaveChanges(false) works on treeUsers.ActiveNode, which here is still the node being
        /// left. If saving fails, cancelling keeps that node active so the unsaved edits stay on
        /// screen.
        /// </summary>
        private void treeUsers_BeforeActivate(object sender, CancelableNodeEventArgs e)
        {
            // Confirm changes if node changed

            if (this.checkIfSaveChanges())
            {
                if (this.SaveChanges(false) == false)
                {
                    // Cancel node selection
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Level 0 is one of the two group roots, which clears and disables the details. For a user
        /// node the record is re-read by the id parsed from the node key and copied into the
        /// controls.
        /// </summary>
        private void treeUsers_AfterActivate(object sender, NodeEventArgs e)
        {
            if (this.treeUsers.ActiveNode.Level == 0)
            {
                // Category selected...
                EnableControls(false);
                return;
            }
            else
            {
                // Actual User selected...
                EnableControls(true);
            }

            // Load selection from database
            this.selectedUser = new User();

            // On failure the method returns after the message with the buttons already enabled and
            // selectedUser already replaced by the new object.
            try
            {
                this.selectedUser.Fill(int.Parse(this.treeUsers.ActiveNode.Key));
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format("{0} {1}", getText(1476), ex.Message),
                    getText(122),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // Show values
            this.lblTop.Text = this.selectedUser.Login;
            this.txtLogin.Text = this.selectedUser.Login;
            // Setting Checked fires chkSuperuser_CheckedChanged only if the value changes. For
            // superusers that handler shows every category checked and the stored list isn't
            // applied; for others setAllowedIpccCategoriesToTree unchecks everything first, so the
            // result doesn't depend on the previous selection.
            this.chkSuperuser.Checked = this.selectedUser.Superuser;
            this.chkPassword.Checked = this.selectedUser.SetPasswordAtLogon;
            if (!this.selectedUser.Superuser)
                setAllowedIpccCategoriesToTree(this.selectedUser.AllowedIpccCategories);

            // No save required for current data
            this.dataChanged = false;

            // The logged-in user can neither delete their own account nor change their own
            // superuser flag; EnableControls(true) had just enabled btnDelete.
            if (this.selectedUser.UserId == Program.currentUser.UserId)
            {
                // Currently logged in user
                this.btnDelete.Enabled = false;
                this.chkSuperuser.Enabled = false;              
            }
            else
            {
                this.chkSuperuser.Enabled = true;
            }
        }

        /// <summary>
        /// Deletes only when a user node is active, a user is loaded and the answer is Yes;
        /// afterwards the details are cleared and disabled.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.treeUsers.ActiveNode.Level == 0)
            {
                // No category selected, no deletion
                return;
            }
            else if (this.selectedUser == null)
            {
                // No user selected, no deletion
                return;
            }
            else
            {
                DialogResult msgResult;
                msgResult = MessageBox.Show(
                    getText(1477),
                    getText(122),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (msgResult != DialogResult.Yes)
                {
                    return;
                }
                else
                {
                    try
                    {
                        this.selectedUser.Delete();
                        // The node is removed only after Delete returned, so a failed delete
                        // leaves the tree unchanged.
                        this.treeUsers.ActiveNode.Remove();
                        this.EnableControls(false);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(
                            string.Format("{0} {1}", getText(1478), ex.Message),
                            getText(122),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the current detail values as a new user; the previously selected user's record
        /// is not changed.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.SaveChanges(true);
        }

        /// <summary>
        /// Only a Cancel result from FormSetPassword aborts. The password and hint are written
        /// through selectedUser right away, independent of Save and dataChanged.
        /// </summary>
        private void btnPassword_Click(object sender, EventArgs e)
        {
            if (this.selectedUser == null) return;

            FormSetPassword pwForm = new FormSetPassword();
            pwForm.ShowDialog(this);

            if (pwForm.DialogResult == DialogResult.Cancel) return;

            try
            {
                this.selectedUser.SetPassword(pwForm.Password, pwForm.PasswordHint);
                MessageBox.Show(
                    getText(64),
                    getText(122),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format("{0} {1}", getText(65), ex.Message),
                    getText(122),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Runs on every close, including the one from DatabaseManager_OnConnectionClosed; No
        /// cancels the close, Yes lets the form close without saving.
        /// </summary>
        private void FormUsers_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dataChanged)
            {
                if (MessageBox.Show(
                    getText(1479),
                    getText(122),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Rebuilds the categories under the single root node. The "Parent" secondary index is
        /// created only for the recursive walk, which looks up children by parent code through it,
        /// and is removed afterwards.
        /// </summary>
        private void CreateCategoryTree()
        {
            treeIpcc.Nodes[0].Nodes.Clear();

            Managers.MngIpccCategory.CreateSecondaryIndex("Parent", true, "Parent");
            UltraTreeNode ultraNode = this.treeIpcc.Nodes[0];
            addNodeRecursive(ultraNode, string.Empty);
            Managers.MngIpccCategory.RemoveSecondaryIndex("Parent");

        }
        /// <summary>
        /// Returns true when at least one level-2 category lies somewhere below parentNode. Level-2
        /// categories (the codes User.CanEdit checks) are always added as leaves. A sector is attached
        /// only after its own children are built, and only if its branch holds a level-2 category, so
        /// empty branches never appear. The root call passes an empty code.
        /// </summary>
        private bool addNodeRecursive(UltraTreeNode parentNode, string parentIpccCode)
        {
            UltraTreeNode childNode = null;
            bool hasChild = false;
            bool hasAnyChild = false;

            // Regist). der Childs diese Ipcc Code liefern
            Managers.MngIpccCategory.LoopAndExecute("Parent", childCategory => {
                // fuege Node hinzu entweder als Child fuer Parent oder am Root
                childNode = new UltraTreeNode(childCategory.IpccCode, childCategory.FullName);
                // Sectors get checkboxes too, so a whole branch can be checked at once through
                // tree_AfterCheck.
                childNode.Override.NodeStyle = NodeStyle.CheckBox;

                // Level-2 categories are added without recursing, so nothing below them is shown.
                // Example: for the root code with children S1 (not level 2, holding level-2 C1)
                // and S2 (not level 2, empty), S1 is added with C1 below it, S2 is not added, and
                // the call returns true.
                if (childCategory.IpccLevel == 2)
                {
                    parentNode.Nodes.Add(childNode);
                    hasAnyChild = true;
                }
                else
                {
                    // Each recursive call has its own childNode and flags, so a nested walk
                    // doesn't disturb the node this iteration is building.
                    hasChild = this.addNodeRecursive(childNode, childCategory.IpccCode);
                    hasAnyChild = hasAnyChild || hasChild;

                    // child hat childs, also nimm es auf
                    if (hasChild)
                        parentNode.Nodes.Add(childNode);
                }
            }, parentIpccCode);

            return hasAnyChild;
        }

        /// <summary>
        /// Sets the state on node and then on every descendant, depth-first; it has no guard of its
        /// own, so callers that react to AfterCheck rely on blockCheckEvent.
        /// </summary>
        private void CheckNode(UltraTreeNode node, CheckState checkState)
        {
            node.CheckedState = checkState;
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                this.CheckNode(childNode, checkState);
            }
        }

        /// <summary>
        /// Collects the keys of every checked node below node, but not node itself, depth-first in
        /// tree order. Example: S1 checked with children C1 and C2 checked gives ["S1", "C1",
        /// "C2"].
        /// </summary>
        private IList<string> getAllowedIpccCategoriesFromTree(UltraTreeNode node)
        {
            List<string> ipccList = new List<string>();
            foreach (UltraTreeNode n in node.Nodes)
            {
                if (n.CheckedState == CheckState.Checked)
                    ipccList.Add(n.Key);

                if (n.HasNodes)
                    ipccList.AddRange(getAllowedIpccCategoriesFromTree(n));
            }
            return ipccList;
        }

        /// <summary>
        /// Codes with no matching node, such as those in branches dropped by addNodeRecursive, are
        /// skipped. blockCheckEvent is set around each assignment, so a listed sector doesn't
        /// cascade to its children and dataChanged isn't set.
        /// </summary>
        private void setAllowedIpccCategoriesToTree(IList<string> ipccList)
        {
            // Uncheck all elements
            this.CheckNode(this.treeIpcc.Nodes[0], CheckState.Unchecked);

            // Check all elements in list
            UltraTreeNode tmpNode;
            foreach (string ipcc in ipccList)
            {
                tmpNode = treeIpcc.GetNodeByKey(ipcc);
                if (tmpNode != null)
                {
                    blockCheckEvent = true;
                    tmpNode.CheckedState = CheckState.Checked;
                    blockCheckEvent = false;
                }
            }
        }

        #region TranslationRegion

        /// <summary>
        /// Every caption and message in this form is looked up from the translator by a numeric
        /// text id.
        /// </summary>
        string getText(int id) => Program.Translator.getTextByID(id);

        string getText(Control ctrl) => Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));

        private void translateTexts()
        {


            this.Text = this.getText(1460);
            this.grpBoxUsers.Text = this.getText(1462);
            this.treeUsers.Nodes["superusers"].Text = this.getText(1461);
            this.treeUsers.Nodes["users"].Text = this.getText(1292);
            this.grpBoxUserdetails.Text = this.getText(1463);
            this.lblLogin.Text = this.getText(109);
            this.chkSuperuser.Text = this.getText(1464);
            this.chkPassword.Text = this.getText(1465);
            this.treeIpcc.Nodes[0].Text = this.getText(1466);
            this.btnSave.Text = this.getText(397);
            this.btnAdd.Text = this.getText(1467);
            this.btnDelete.Text = this.getText(1468);
            this.btnPassword.Text = this.getText(117);
            this.btnClose.Text = this.getText(398);
        }

        /// <summary>
        /// Called by the language manager after each language change while the form is open.
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            this.translateTexts();
        }
        #endregion
    }
}
