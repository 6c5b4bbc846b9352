using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PRILANIX
{
    partial class FormUsers
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUsers));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override treeUsers_Override = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override treeUsers_Override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode4 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override treeIpcc_Override = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.lblTop = new Infragistics.Win.Misc.UltraLabel();
            this.grpBoxUsers = new System.Windows.Forms.GroupBox();
            this.treeUsers = new Infragistics.Win.UltraWinTree.UltraTree();
            this.grpBoxUserdetails = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnPassword = new System.Windows.Forms.Button();
            this.chkPassword = new System.Windows.Forms.CheckBox();
            this.chkSuperuser = new System.Windows.Forms.CheckBox();
            this.treeIpcc = new Infragistics.Win.UltraWinTree.UltraTree();
            this.txtLogin = new System.Windows.Forms.TextBox();
            this.lblLogin = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpBoxUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeUsers)).BeginInit();
            this.grpBoxUserdetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeIpcc)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTop
            // 
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.lblTop.Appearance = appearance1;
            this.lblTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTop.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTop.Location = new System.Drawing.Point(0, 0);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(668, 33);
            this.lblTop.TabIndex = 3;
            this.lblTop.WrapText = false;
            // 
            // grpBoxUsers
            // 
            this.grpBoxUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grpBoxUsers.Controls.Add(this.treeUsers);
            this.grpBoxUsers.Location = new System.Drawing.Point(13, 38);
            this.grpBoxUsers.Name = "grpBoxUsers";
            this.grpBoxUsers.Size = new System.Drawing.Size(183, 514);
            this.grpBoxUsers.TabIndex = 5;
            this.grpBoxUsers.TabStop = false;
            this.grpBoxUsers.Text = "List of Users";
            // 
            // treeUsers
            // 
            this.treeUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeUsers.HideSelection = false;
            this.treeUsers.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.treeUsers.Location = new System.Drawing.Point(6, 18);
            this.treeUsers.Name = "treeUsers";
            this.treeUsers.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            ultraTreeNode1.Key = "superusers";
            appearance2.FontData.BoldAsString = "True";
            treeUsers_Override.NodeAppearance = appearance2;
            ultraTreeNode1.Override = treeUsers_Override;
            ultraTreeNode1.Text = "Superusers";
            ultraTreeNode2.Key = "users";
            appearance4.FontData.BoldAsString = "True";
            treeUsers_Override1.NodeAppearance = appearance4;
            ultraTreeNode2.Override = treeUsers_Override1;
            ultraTreeNode2.Text = "Users";
            this.treeUsers.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode1,
            ultraTreeNode2});
            this.treeUsers.Size = new System.Drawing.Size(170, 490);
            this.treeUsers.TabIndex = 0;
            this.treeUsers.BeforeActivate += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.treeUsers_BeforeActivate);
            this.treeUsers.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeUsers_AfterActivate);
            // 
            // grpBoxUserdetails
            // 
            this.grpBoxUserdetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBoxUserdetails.Controls.Add(this.btnSave);
            this.grpBoxUserdetails.Controls.Add(this.btnAdd);
            this.grpBoxUserdetails.Controls.Add(this.btnDelete);
            this.grpBoxUserdetails.Controls.Add(this.btnPassword);
            this.grpBoxUserdetails.Controls.Add(this.chkSuperuser);
            this.grpBoxUserdetails.Controls.Add(this.treeIpcc);
            this.grpBoxUserdetails.Controls.Add(this.txtLogin);
            this.grpBoxUserdetails.Controls.Add(this.lblLogin);
            this.grpBoxUserdetails.Location = new System.Drawing.Point(202, 38);
            this.grpBoxUserdetails.Name = "grpBoxUserdetails";
            this.grpBoxUserdetails.Size = new System.Drawing.Size(453, 514);
            this.grpBoxUserdetails.TabIndex = 6;
            this.grpBoxUserdetails.TabStop = false;
            this.grpBoxUserdetails.Text = "Selected User Details";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(330, 384);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(106, 28);
            this.btnSave.TabIndex = 13;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(330, 416);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(106, 28);
            this.btnAdd.TabIndex = 12;
            this.btnAdd.Text = "Add new";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(330, 448);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(106, 28);
            this.btnDelete.TabIndex = 11;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnPassword
            // 
            this.btnPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPassword.Location = new System.Drawing.Point(330, 480);
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.Size = new System.Drawing.Size(106, 28);
            this.btnPassword.TabIndex = 10;
            this.btnPassword.Text = "Set password";
            this.btnPassword.UseVisualStyleBackColor = true;
            this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // chkPassword
            // 
            this.chkPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkPassword.Location = new System.Drawing.Point(12, 558);
            this.chkPassword.Name = "chkPassword";
            this.chkPassword.Size = new System.Drawing.Size(220, 43);
            this.chkPassword.TabIndex = 9;
            this.chkPassword.Text = "Ask user to set password at next logon";
            this.chkPassword.UseVisualStyleBackColor = true;
            this.chkPassword.Visible = false;
            this.chkPassword.CheckedChanged += new System.EventHandler(this.chkPassword_CheckedChanged);
            // 
            // chkSuperuser
            // 
            this.chkSuperuser.Location = new System.Drawing.Point(199, 18);
            this.chkSuperuser.Name = "chkSuperuser";
            this.chkSuperuser.Size = new System.Drawing.Size(109, 20);
            this.chkSuperuser.TabIndex = 8;
            this.chkSuperuser.Text = "Superuser";
            this.chkSuperuser.UseVisualStyleBackColor = true;
            this.chkSuperuser.CheckedChanged += new System.EventHandler(this.chkSuperuser_CheckedChanged);
            // 
            // treeIpcc
            // 
            this.treeIpcc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeIpcc.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.treeIpcc.Location = new System.Drawing.Point(9, 43);
            this.treeIpcc.Name = "treeIpcc";
            this.treeIpcc.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            appearance3.FontData.BoldAsString = "False";
            treeIpcc_Override.NodeAppearance = appearance3;
            treeIpcc_Override.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            ultraTreeNode4.Override = treeIpcc_Override;
            ultraTreeNode4.Text = "Allowed IPCC Categories";
            this.treeIpcc.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode4});
            this.treeIpcc.Size = new System.Drawing.Size(309, 465);
            this.treeIpcc.TabIndex = 7;
            this.treeIpcc.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.treeIpcc.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.tree_AfterCheck);
            // 
            // txtLogin
            // 
            this.txtLogin.Location = new System.Drawing.Point(70, 18);
            this.txtLogin.MaxLength = 20;
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.Size = new System.Drawing.Size(123, 20);
            this.txtLogin.TabIndex = 6;
            this.txtLogin.TextChanged += new System.EventHandler(this.txtLogin_TextChanged);
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.Location = new System.Drawing.Point(6, 21);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(33, 13);
            this.lblLogin.TabIndex = 0;
            this.lblLogin.Text = "Login";
            this.lblLogin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(575, 565);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 28);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(668, 605);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.grpBoxUserdetails);
            this.Controls.Add(this.grpBoxUsers);
            this.Controls.Add(this.lblTop);
            this.Controls.Add(this.chkPassword);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 490);
            this.Name = "FormUsers";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "User Management";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUsers_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormUsers_FormClosed);
            this.Load += new System.EventHandler(this.frmUsers_Load);
            this.grpBoxUsers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeUsers)).EndInit();
            this.grpBoxUserdetails.ResumeLayout(false);
            this.grpBoxUserdetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeIpcc)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private UltraLabel lblTop;
        private GroupBox grpBoxUsers;
        private GroupBox grpBoxUserdetails;
        private Label lblLogin;
        private TextBox txtLogin;
        private UltraTree treeIpcc;
        private Button btnPassword;
        private CheckBox chkPassword;
        private CheckBox chkSuperuser;
        private Button btnDelete;
        private Button btnSave;
        private Button btnAdd;
        private Button btnClose;
        private UltraTree treeUsers;
    }
}
