namespace PRILANIX
{
    partial class FormPreferences
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkShowLoginDialog = new System.Windows.Forms.CheckBox();
            this.chkStartupWindowState = new System.Windows.Forms.CheckBox();
            this.chkShowChosenYearMsgBox = new System.Windows.Forms.CheckBox();
            this.chkShowInventoryDialog = new System.Windows.Forms.CheckBox();
            this.chkAskUser = new System.Windows.Forms.CheckBox();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gbxBackup = new System.Windows.Forms.GroupBox();
            this.chkPromptBackup = new System.Windows.Forms.CheckBox();
            this.numBackupInterval = new System.Windows.Forms.NumericUpDown();
            this.lblBackupDays2 = new System.Windows.Forms.Label();
            this.lblBackupDays1 = new System.Windows.Forms.Label();
            this.chkPromptCloseDb = new System.Windows.Forms.CheckBox();
            this.chkShowOpenDbAfterClose = new System.Windows.Forms.CheckBox();
            this.chkShowDbProperties = new System.Windows.Forms.CheckBox();
            this.chkLoginAfterDbOpen = new System.Windows.Forms.CheckBox();
            this.chkOpenDbAtStartup = new System.Windows.Forms.CheckBox();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkWorksheetZeroPadding = new System.Windows.Forms.CheckBox();
            this.lblWorksheetMaxDecimalPlaces = new System.Windows.Forms.Label();
            this.numWorksheetMaxDecimalPlaces = new System.Windows.Forms.NumericUpDown();
            this.chkAutoNavigateIpccCategory = new System.Windows.Forms.CheckBox();
            this.chkWorksheetsExpandTree = new System.Windows.Forms.CheckBox();
            this.chkOpenWorksheetsMaximized = new System.Windows.Forms.CheckBox();
            this.chkOpenWorksheets = new System.Windows.Forms.CheckBox();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkOpenReportMaximized = new System.Windows.Forms.CheckBox();
            this.gbxDecimalPlaces = new System.Windows.Forms.GroupBox();
            this.chkDecimalStrict = new System.Windows.Forms.CheckBox();
            this.lblDefNumPlaces = new System.Windows.Forms.Label();
            this.numDecimal = new System.Windows.Forms.NumericUpDown();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.numBaseYear = new System.Windows.Forms.NumericUpDown();
            this.lblBaseYear = new System.Windows.Forms.Label();
            this.numEndYear = new System.Windows.Forms.NumericUpDown();
            this.lblInvYearEnd = new System.Windows.Forms.Label();
            this.numStartYear = new System.Windows.Forms.NumericUpDown();
            this.lblInvYearStart = new System.Windows.Forms.Label();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkGridThousandSeparator = new System.Windows.Forms.CheckBox();
            this.gbxComputedCells = new System.Windows.Forms.GroupBox();
            this.comComuptedCellGradientStyle = new System.Windows.Forms.ComboBox();
            this.lblComputedCellsGradientStyle = new System.Windows.Forms.Label();
            this.cpComputedCellBack2 = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblComputedCellsBackColor2 = new System.Windows.Forms.Label();
            this.cpComputedCellBack1 = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblComputedCellsBackColor1 = new System.Windows.Forms.Label();
            this.cpComputedCellText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblComputedCellsTextColor = new System.Windows.Forms.Label();
            this.gbxSelectedRow = new System.Windows.Forms.GroupBox();
            this.comSelRowGradientStyle = new System.Windows.Forms.ComboBox();
            this.lblSelectedRowGradientStyle = new System.Windows.Forms.Label();
            this.cpSelRowBack2 = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblSelectedRowBackColor2 = new System.Windows.Forms.Label();
            this.cpSelRowBack1 = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblSelectedRowBackColor1 = new System.Windows.Forms.Label();
            this.cpSelRowText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblSelectedRowTextColor = new System.Windows.Forms.Label();
            this.gbxHeader = new System.Windows.Forms.GroupBox();
            this.txtHeaderFont = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnHeaderFont = new System.Windows.Forms.Button();
            this.comGradientStyle = new System.Windows.Forms.ComboBox();
            this.lblHeaderGradientStyle = new System.Windows.Forms.Label();
            this.cpHeaderBack2 = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblHeaderBackColor2 = new System.Windows.Forms.Label();
            this.cpHeaderBack1 = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblHeaderBackColor1 = new System.Windows.Forms.Label();
            this.cpHeaderText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.lblHeaderTextColor = new System.Windows.Forms.Label();
            this.comGridPreset = new System.Windows.Forms.ComboBox();
            this.lblLookPreset = new System.Windows.Forms.Label();
            this.lblWelcome = new Infragistics.Win.Misc.UltraLabel();
            this.tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.fdGridHeaderText = new System.Windows.Forms.FontDialog();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.gbxBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBackupInterval)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWorksheetMaxDecimalPlaces)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            this.gbxDecimalPlaces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).BeginInit();
            this.ultraTabPageControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBaseYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStartYear)).BeginInit();
            this.ultraTabPageControl6.SuspendLayout();
            this.gbxComputedCells.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpComputedCellBack2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpComputedCellBack1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpComputedCellText)).BeginInit();
            this.gbxSelectedRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpSelRowBack2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpSelRowBack1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpSelRowText)).BeginInit();
            this.gbxHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeaderFont)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpHeaderBack2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpHeaderBack1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpHeaderText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.chkShowLoginDialog);
            this.ultraTabPageControl1.Controls.Add(this.chkStartupWindowState);
            this.ultraTabPageControl1.Controls.Add(this.chkShowChosenYearMsgBox);
            this.ultraTabPageControl1.Controls.Add(this.chkShowInventoryDialog);
            this.ultraTabPageControl1.Controls.Add(this.chkAskUser);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(635, 379);
            // 
            // chkShowLoginDialog
            // 
            this.chkShowLoginDialog.AutoSize = true;
            this.chkShowLoginDialog.BackColor = System.Drawing.Color.Transparent;
            this.chkShowLoginDialog.Location = new System.Drawing.Point(42, 69);
            this.chkShowLoginDialog.Name = "chkShowLoginDialog";
            this.chkShowLoginDialog.Size = new System.Drawing.Size(165, 17);
            this.chkShowLoginDialog.TabIndex = 4;
            this.chkShowLoginDialog.Text = "Show login dialog after logout";
            this.chkShowLoginDialog.UseVisualStyleBackColor = false;
            this.chkShowLoginDialog.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkStartupWindowState
            // 
            this.chkStartupWindowState.AutoSize = true;
            this.chkStartupWindowState.BackColor = System.Drawing.Color.Transparent;
            this.chkStartupWindowState.Location = new System.Drawing.Point(42, 24);
            this.chkStartupWindowState.Name = "chkStartupWindowState";
            this.chkStartupWindowState.Size = new System.Drawing.Size(217, 17);
            this.chkStartupWindowState.TabIndex = 3;
            this.chkStartupWindowState.Text = "Start main application window maximized";
            this.chkStartupWindowState.UseVisualStyleBackColor = false;
            this.chkStartupWindowState.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkShowChosenYearMsgBox
            // 
            this.chkShowChosenYearMsgBox.AutoSize = true;
            this.chkShowChosenYearMsgBox.BackColor = System.Drawing.Color.Transparent;
            this.chkShowChosenYearMsgBox.Location = new System.Drawing.Point(42, 114);
            this.chkShowChosenYearMsgBox.Name = "chkShowChosenYearMsgBox";
            this.chkShowChosenYearMsgBox.Size = new System.Drawing.Size(314, 17);
            this.chkShowChosenYearMsgBox.TabIndex = 2;
            this.chkShowChosenYearMsgBox.Text = "Show informative message box after choosing Inventory Year";
            this.chkShowChosenYearMsgBox.UseVisualStyleBackColor = false;
            this.chkShowChosenYearMsgBox.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkShowInventoryDialog
            // 
            this.chkShowInventoryDialog.AutoSize = true;
            this.chkShowInventoryDialog.BackColor = System.Drawing.Color.Transparent;
            this.chkShowInventoryDialog.Location = new System.Drawing.Point(42, 91);
            this.chkShowInventoryDialog.Name = "chkShowInventoryDialog";
            this.chkShowInventoryDialog.Size = new System.Drawing.Size(244, 17);
            this.chkShowInventoryDialog.TabIndex = 1;
            this.chkShowInventoryDialog.Text = "Show Choose Inventory Year dialog after login";
            this.chkShowInventoryDialog.UseVisualStyleBackColor = false;
            this.chkShowInventoryDialog.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkAskUser
            // 
            this.chkAskUser.AutoSize = true;
            this.chkAskUser.BackColor = System.Drawing.Color.Transparent;
            this.chkAskUser.Location = new System.Drawing.Point(42, 46);
            this.chkAskUser.Name = "chkAskUser";
            this.chkAskUser.Size = new System.Drawing.Size(170, 17);
            this.chkAskUser.TabIndex = 0;
            this.chkAskUser.Text = "Prompt user on application exit";
            this.chkAskUser.UseVisualStyleBackColor = false;
            this.chkAskUser.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.gbxBackup);
            this.ultraTabPageControl2.Controls.Add(this.chkPromptCloseDb);
            this.ultraTabPageControl2.Controls.Add(this.chkShowOpenDbAfterClose);
            this.ultraTabPageControl2.Controls.Add(this.chkShowDbProperties);
            this.ultraTabPageControl2.Controls.Add(this.chkLoginAfterDbOpen);
            this.ultraTabPageControl2.Controls.Add(this.chkOpenDbAtStartup);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(635, 379);
            // 
            // gbxBackup
            // 
            this.gbxBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxBackup.BackColor = System.Drawing.Color.Transparent;
            this.gbxBackup.Controls.Add(this.chkPromptBackup);
            this.gbxBackup.Controls.Add(this.numBackupInterval);
            this.gbxBackup.Controls.Add(this.lblBackupDays2);
            this.gbxBackup.Controls.Add(this.lblBackupDays1);
            this.gbxBackup.Location = new System.Drawing.Point(42, 147);
            this.gbxBackup.Name = "gbxBackup";
            this.gbxBackup.Size = new System.Drawing.Size(506, 77);
            this.gbxBackup.TabIndex = 12;
            this.gbxBackup.TabStop = false;
            this.gbxBackup.Text = "Backup";
            // 
            // chkPromptBackup
            // 
            this.chkPromptBackup.AutoSize = true;
            this.chkPromptBackup.BackColor = System.Drawing.Color.Transparent;
            this.chkPromptBackup.Location = new System.Drawing.Point(14, 45);
            this.chkPromptBackup.Name = "chkPromptBackup";
            this.chkPromptBackup.Size = new System.Drawing.Size(260, 17);
            this.chkPromptBackup.TabIndex = 12;
            this.chkPromptBackup.Text = "Always prompt for backup after opening database";
            this.chkPromptBackup.UseVisualStyleBackColor = false;
            this.chkPromptBackup.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // numBackupInterval
            // 
            this.numBackupInterval.Location = new System.Drawing.Point(227, 19);
            this.numBackupInterval.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.numBackupInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBackupInterval.Name = "numBackupInterval";
            this.numBackupInterval.Size = new System.Drawing.Size(50, 20);
            this.numBackupInterval.TabIndex = 10;
            this.numBackupInterval.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numBackupInterval.ValueChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblBackupDays2
            // 
            this.lblBackupDays2.AutoSize = true;
            this.lblBackupDays2.BackColor = System.Drawing.Color.Transparent;
            this.lblBackupDays2.Location = new System.Drawing.Point(281, 21);
            this.lblBackupDays2.Name = "lblBackupDays2";
            this.lblBackupDays2.Size = new System.Drawing.Size(35, 13);
            this.lblBackupDays2.TabIndex = 11;
            this.lblBackupDays2.Text = "day(s)";
            // 
            // lblBackupDays1
            // 
            this.lblBackupDays1.AutoSize = true;
            this.lblBackupDays1.BackColor = System.Drawing.Color.Transparent;
            this.lblBackupDays1.Location = new System.Drawing.Point(11, 21);
            this.lblBackupDays1.Name = "lblBackupDays1";
            this.lblBackupDays1.Size = new System.Drawing.Size(210, 13);
            this.lblBackupDays1.TabIndex = 9;
            this.lblBackupDays1.Text = "Prompt for backup if last backup older than";
            // 
            // chkPromptCloseDb
            // 
            this.chkPromptCloseDb.AutoSize = true;
            this.chkPromptCloseDb.BackColor = System.Drawing.Color.Transparent;
            this.chkPromptCloseDb.Location = new System.Drawing.Point(42, 114);
            this.chkPromptCloseDb.Name = "chkPromptCloseDb";
            this.chkPromptCloseDb.Size = new System.Drawing.Size(211, 17);
            this.chkPromptCloseDb.TabIndex = 8;
            this.chkPromptCloseDb.Text = "Prompt before closing current database";
            this.chkPromptCloseDb.UseVisualStyleBackColor = false;
            this.chkPromptCloseDb.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkShowOpenDbAfterClose
            // 
            this.chkShowOpenDbAfterClose.AutoSize = true;
            this.chkShowOpenDbAfterClose.BackColor = System.Drawing.Color.Transparent;
            this.chkShowOpenDbAfterClose.Location = new System.Drawing.Point(42, 91);
            this.chkShowOpenDbAfterClose.Name = "chkShowOpenDbAfterClose";
            this.chkShowOpenDbAfterClose.Size = new System.Drawing.Size(305, 17);
            this.chkShowOpenDbAfterClose.TabIndex = 7;
            this.chkShowOpenDbAfterClose.Text = "Show Open Database dialog after closing current database";
            this.chkShowOpenDbAfterClose.UseVisualStyleBackColor = false;
            this.chkShowOpenDbAfterClose.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkShowDbProperties
            // 
            this.chkShowDbProperties.AutoSize = true;
            this.chkShowDbProperties.BackColor = System.Drawing.Color.Transparent;
            this.chkShowDbProperties.Location = new System.Drawing.Point(42, 69);
            this.chkShowDbProperties.Name = "chkShowDbProperties";
            this.chkShowDbProperties.Size = new System.Drawing.Size(292, 17);
            this.chkShowDbProperties.TabIndex = 6;
            this.chkShowDbProperties.Text = "Show database properties dialog after opening database";
            this.chkShowDbProperties.UseVisualStyleBackColor = false;
            this.chkShowDbProperties.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkLoginAfterDbOpen
            // 
            this.chkLoginAfterDbOpen.AutoSize = true;
            this.chkLoginAfterDbOpen.BackColor = System.Drawing.Color.Transparent;
            this.chkLoginAfterDbOpen.Location = new System.Drawing.Point(42, 46);
            this.chkLoginAfterDbOpen.Name = "chkLoginAfterDbOpen";
            this.chkLoginAfterDbOpen.Size = new System.Drawing.Size(221, 17);
            this.chkLoginAfterDbOpen.TabIndex = 5;
            this.chkLoginAfterDbOpen.Text = "Show login dialog after opening database";
            this.chkLoginAfterDbOpen.UseVisualStyleBackColor = false;
            this.chkLoginAfterDbOpen.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkOpenDbAtStartup
            // 
            this.chkOpenDbAtStartup.AutoSize = true;
            this.chkOpenDbAtStartup.BackColor = System.Drawing.Color.Transparent;
            this.chkOpenDbAtStartup.Location = new System.Drawing.Point(42, 24);
            this.chkOpenDbAtStartup.Name = "chkOpenDbAtStartup";
            this.chkOpenDbAtStartup.Size = new System.Drawing.Size(245, 17);
            this.chkOpenDbAtStartup.TabIndex = 4;
            this.chkOpenDbAtStartup.Text = "Open last used database at application startup";
            this.chkOpenDbAtStartup.UseVisualStyleBackColor = false;
            this.chkOpenDbAtStartup.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.chkWorksheetZeroPadding);
            this.ultraTabPageControl3.Controls.Add(this.lblWorksheetMaxDecimalPlaces);
            this.ultraTabPageControl3.Controls.Add(this.numWorksheetMaxDecimalPlaces);
            this.ultraTabPageControl3.Controls.Add(this.chkAutoNavigateIpccCategory);
            this.ultraTabPageControl3.Controls.Add(this.chkWorksheetsExpandTree);
            this.ultraTabPageControl3.Controls.Add(this.chkOpenWorksheetsMaximized);
            this.ultraTabPageControl3.Controls.Add(this.chkOpenWorksheets);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(635, 379);
            // 
            // chkWorksheetZeroPadding
            // 
            this.chkWorksheetZeroPadding.AutoSize = true;
            this.chkWorksheetZeroPadding.BackColor = System.Drawing.Color.Transparent;
            this.chkWorksheetZeroPadding.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkWorksheetZeroPadding.Location = new System.Drawing.Point(150, 153);
            this.chkWorksheetZeroPadding.Name = "chkWorksheetZeroPadding";
            this.chkWorksheetZeroPadding.Size = new System.Drawing.Size(89, 17);
            this.chkWorksheetZeroPadding.TabIndex = 29;
            this.chkWorksheetZeroPadding.Text = "Zero padding";
            this.chkWorksheetZeroPadding.UseVisualStyleBackColor = false;
            this.chkWorksheetZeroPadding.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblWorksheetMaxDecimalPlaces
            // 
            this.lblWorksheetMaxDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWorksheetMaxDecimalPlaces.AutoSize = true;
            this.lblWorksheetMaxDecimalPlaces.Location = new System.Drawing.Point(39, 129);
            this.lblWorksheetMaxDecimalPlaces.Name = "lblWorksheetMaxDecimalPlaces";
            this.lblWorksheetMaxDecimalPlaces.Size = new System.Drawing.Size(177, 13);
            this.lblWorksheetMaxDecimalPlaces.TabIndex = 28;
            this.lblWorksheetMaxDecimalPlaces.Text = "Maximum number of decimal places:";
            // 
            // numWorksheetMaxDecimalPlaces
            // 
            this.numWorksheetMaxDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numWorksheetMaxDecimalPlaces.Location = new System.Drawing.Point(226, 127);
            this.numWorksheetMaxDecimalPlaces.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numWorksheetMaxDecimalPlaces.Name = "numWorksheetMaxDecimalPlaces";
            this.numWorksheetMaxDecimalPlaces.Size = new System.Drawing.Size(42, 20);
            this.numWorksheetMaxDecimalPlaces.TabIndex = 27;
            this.numWorksheetMaxDecimalPlaces.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numWorksheetMaxDecimalPlaces.ValueChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkAutoNavigateIpccCategory
            // 
            this.chkAutoNavigateIpccCategory.AutoSize = true;
            this.chkAutoNavigateIpccCategory.BackColor = System.Drawing.Color.Transparent;
            this.chkAutoNavigateIpccCategory.Location = new System.Drawing.Point(42, 92);
            this.chkAutoNavigateIpccCategory.Name = "chkAutoNavigateIpccCategory";
            this.chkAutoNavigateIpccCategory.Size = new System.Drawing.Size(313, 17);
            this.chkAutoNavigateIpccCategory.TabIndex = 8;
            this.chkAutoNavigateIpccCategory.Text = "Automatically navigate to the last visited 2006 IPCC Category";
            this.chkAutoNavigateIpccCategory.UseVisualStyleBackColor = false;
            this.chkAutoNavigateIpccCategory.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkWorksheetsExpandTree
            // 
            this.chkWorksheetsExpandTree.AutoSize = true;
            this.chkWorksheetsExpandTree.BackColor = System.Drawing.Color.Transparent;
            this.chkWorksheetsExpandTree.Location = new System.Drawing.Point(42, 69);
            this.chkWorksheetsExpandTree.Name = "chkWorksheetsExpandTree";
            this.chkWorksheetsExpandTree.Size = new System.Drawing.Size(291, 17);
            this.chkWorksheetsExpandTree.TabIndex = 7;
            this.chkWorksheetsExpandTree.Text = "Expand full 2006 IPCC Category tree structure by default";
            this.chkWorksheetsExpandTree.UseVisualStyleBackColor = false;
            this.chkWorksheetsExpandTree.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkOpenWorksheetsMaximized
            // 
            this.chkOpenWorksheetsMaximized.AutoSize = true;
            this.chkOpenWorksheetsMaximized.BackColor = System.Drawing.Color.Transparent;
            this.chkOpenWorksheetsMaximized.Location = new System.Drawing.Point(42, 46);
            this.chkOpenWorksheetsMaximized.Name = "chkOpenWorksheetsMaximized";
            this.chkOpenWorksheetsMaximized.Size = new System.Drawing.Size(199, 17);
            this.chkOpenWorksheetsMaximized.TabIndex = 6;
            this.chkOpenWorksheetsMaximized.Text = "Open worksheets window maximized";
            this.chkOpenWorksheetsMaximized.UseVisualStyleBackColor = false;
            this.chkOpenWorksheetsMaximized.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // chkOpenWorksheets
            // 
            this.chkOpenWorksheets.AutoSize = true;
            this.chkOpenWorksheets.BackColor = System.Drawing.Color.Transparent;
            this.chkOpenWorksheets.Location = new System.Drawing.Point(42, 24);
            this.chkOpenWorksheets.Name = "chkOpenWorksheets";
            this.chkOpenWorksheets.Size = new System.Drawing.Size(197, 17);
            this.chkOpenWorksheets.TabIndex = 5;
            this.chkOpenWorksheets.Text = "Open worksheets window after login";
            this.chkOpenWorksheets.UseVisualStyleBackColor = false;
            this.chkOpenWorksheets.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.chkOpenReportMaximized);
            this.ultraTabPageControl4.Controls.Add(this.gbxDecimalPlaces);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(635, 379);
            // 
            // chkOpenReportMaximized
            // 
            this.chkOpenReportMaximized.AutoSize = true;
            this.chkOpenReportMaximized.BackColor = System.Drawing.Color.Transparent;
            this.chkOpenReportMaximized.Location = new System.Drawing.Point(22, 76);
            this.chkOpenReportMaximized.Name = "chkOpenReportMaximized";
            this.chkOpenReportMaximized.Size = new System.Drawing.Size(177, 17);
            this.chkOpenReportMaximized.TabIndex = 7;
            this.chkOpenReportMaximized.Text = "Open report windows maximized";
            this.chkOpenReportMaximized.UseVisualStyleBackColor = false;
            this.chkOpenReportMaximized.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // gbxDecimalPlaces
            // 
            this.gbxDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxDecimalPlaces.BackColor = System.Drawing.Color.Transparent;
            this.gbxDecimalPlaces.Controls.Add(this.chkDecimalStrict);
            this.gbxDecimalPlaces.Controls.Add(this.lblDefNumPlaces);
            this.gbxDecimalPlaces.Controls.Add(this.numDecimal);
            this.gbxDecimalPlaces.Location = new System.Drawing.Point(10, 7);
            this.gbxDecimalPlaces.Name = "gbxDecimalPlaces";
            this.gbxDecimalPlaces.Size = new System.Drawing.Size(572, 63);
            this.gbxDecimalPlaces.TabIndex = 0;
            this.gbxDecimalPlaces.TabStop = false;
            this.gbxDecimalPlaces.Text = "Decimal places";
            // 
            // chkDecimalStrict
            // 
            this.chkDecimalStrict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDecimalStrict.AutoSize = true;
            this.chkDecimalStrict.BackColor = System.Drawing.Color.Transparent;
            this.chkDecimalStrict.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDecimalStrict.Location = new System.Drawing.Point(12, 38);
            this.chkDecimalStrict.Name = "chkDecimalStrict";
            this.chkDecimalStrict.Size = new System.Drawing.Size(253, 18);
            this.chkDecimalStrict.TabIndex = 27;
            this.chkDecimalStrict.Text = "Also for numbers with less or no decimal places";
            this.chkDecimalStrict.UseVisualStyleBackColor = false;
            this.chkDecimalStrict.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblDefNumPlaces
            // 
            this.lblDefNumPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDefNumPlaces.AutoSize = true;
            this.lblDefNumPlaces.Location = new System.Drawing.Point(9, 16);
            this.lblDefNumPlaces.Name = "lblDefNumPlaces";
            this.lblDefNumPlaces.Size = new System.Drawing.Size(167, 13);
            this.lblDefNumPlaces.TabIndex = 26;
            this.lblDefNumPlaces.Text = "Default number of decimal places:";
            // 
            // numDecimal
            // 
            this.numDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numDecimal.Location = new System.Drawing.Point(196, 14);
            this.numDecimal.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numDecimal.Name = "numDecimal";
            this.numDecimal.Size = new System.Drawing.Size(42, 20);
            this.numDecimal.TabIndex = 25;
            this.numDecimal.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numDecimal.ValueChanged += new System.EventHandler(this.preference_Changed);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.numBaseYear);
            this.ultraTabPageControl5.Controls.Add(this.lblBaseYear);
            this.ultraTabPageControl5.Controls.Add(this.numEndYear);
            this.ultraTabPageControl5.Controls.Add(this.lblInvYearEnd);
            this.ultraTabPageControl5.Controls.Add(this.numStartYear);
            this.ultraTabPageControl5.Controls.Add(this.lblInvYearStart);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(635, 379);
            // 
            // numBaseYear
            // 
            this.numBaseYear.Location = new System.Drawing.Point(297, 77);
            this.numBaseYear.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numBaseYear.Name = "numBaseYear";
            this.numBaseYear.Size = new System.Drawing.Size(83, 20);
            this.numBaseYear.TabIndex = 5;
            this.numBaseYear.Value = new decimal(new int[] {
            1900,
            0,
            0,
            0});
            this.numBaseYear.ValueChanged += new System.EventHandler(this.numBaseYear_ValueChanged);
            // 
            // lblBaseYear
            // 
            this.lblBaseYear.BackColor = System.Drawing.Color.Transparent;
            this.lblBaseYear.Location = new System.Drawing.Point(17, 79);
            this.lblBaseYear.Name = "lblBaseYear";
            this.lblBaseYear.Size = new System.Drawing.Size(270, 13);
            this.lblBaseYear.TabIndex = 4;
            this.lblBaseYear.Text = "Base year for assessment of uncertainty in trend:";
            this.lblBaseYear.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numEndYear
            // 
            this.numEndYear.Location = new System.Drawing.Point(297, 47);
            this.numEndYear.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numEndYear.Name = "numEndYear";
            this.numEndYear.Size = new System.Drawing.Size(83, 20);
            this.numEndYear.TabIndex = 3;
            this.numEndYear.Value = new decimal(new int[] {
            1900,
            0,
            0,
            0});
            this.numEndYear.ValueChanged += new System.EventHandler(this.numEndYear_ValueChanged);
            // 
            // lblInvYearEnd
            // 
            this.lblInvYearEnd.BackColor = System.Drawing.Color.Transparent;
            this.lblInvYearEnd.Location = new System.Drawing.Point(17, 49);
            this.lblInvYearEnd.Name = "lblInvYearEnd";
            this.lblInvYearEnd.Size = new System.Drawing.Size(270, 13);
            this.lblInvYearEnd.TabIndex = 2;
            this.lblInvYearEnd.Text = "End inventory year:";
            this.lblInvYearEnd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numStartYear
            // 
            this.numStartYear.Location = new System.Drawing.Point(297, 17);
            this.numStartYear.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numStartYear.Name = "numStartYear";
            this.numStartYear.Size = new System.Drawing.Size(83, 20);
            this.numStartYear.TabIndex = 1;
            this.numStartYear.Value = new decimal(new int[] {
            1990,
            0,
            0,
            0});
            this.numStartYear.ValueChanged += new System.EventHandler(this.numStartYear_ValueChanged);
            // 
            // lblInvYearStart
            // 
            this.lblInvYearStart.BackColor = System.Drawing.Color.Transparent;
            this.lblInvYearStart.Location = new System.Drawing.Point(17, 19);
            this.lblInvYearStart.Name = "lblInvYearStart";
            this.lblInvYearStart.Size = new System.Drawing.Size(270, 13);
            this.lblInvYearStart.TabIndex = 0;
            this.lblInvYearStart.Text = "Start inventory year:";
            this.lblInvYearStart.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.chkGridThousandSeparator);
            this.ultraTabPageControl6.Controls.Add(this.gbxComputedCells);
            this.ultraTabPageControl6.Controls.Add(this.gbxSelectedRow);
            this.ultraTabPageControl6.Controls.Add(this.gbxHeader);
            this.ultraTabPageControl6.Controls.Add(this.comGridPreset);
            this.ultraTabPageControl6.Controls.Add(this.lblLookPreset);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(635, 379);
            // 
            // chkGridThousandSeparator
            // 
            this.chkGridThousandSeparator.AutoSize = true;
            this.chkGridThousandSeparator.BackColor = System.Drawing.Color.Transparent;
            this.chkGridThousandSeparator.Location = new System.Drawing.Point(19, 353);
            this.chkGridThousandSeparator.Name = "chkGridThousandSeparator";
            this.chkGridThousandSeparator.Size = new System.Drawing.Size(144, 17);
            this.chkGridThousandSeparator.TabIndex = 9;
            this.chkGridThousandSeparator.Text = "Use thousands separator";
            this.chkGridThousandSeparator.UseVisualStyleBackColor = false;
            this.chkGridThousandSeparator.CheckedChanged += new System.EventHandler(this.preference_Changed);
            // 
            // gbxComputedCells
            // 
            this.gbxComputedCells.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxComputedCells.BackColor = System.Drawing.Color.Transparent;
            this.gbxComputedCells.Controls.Add(this.comComuptedCellGradientStyle);
            this.gbxComputedCells.Controls.Add(this.lblComputedCellsGradientStyle);
            this.gbxComputedCells.Controls.Add(this.cpComputedCellBack2);
            this.gbxComputedCells.Controls.Add(this.lblComputedCellsBackColor2);
            this.gbxComputedCells.Controls.Add(this.cpComputedCellBack1);
            this.gbxComputedCells.Controls.Add(this.lblComputedCellsBackColor1);
            this.gbxComputedCells.Controls.Add(this.cpComputedCellText);
            this.gbxComputedCells.Controls.Add(this.lblComputedCellsTextColor);
            this.gbxComputedCells.Location = new System.Drawing.Point(19, 249);
            this.gbxComputedCells.Name = "gbxComputedCells";
            this.gbxComputedCells.Size = new System.Drawing.Size(594, 98);
            this.gbxComputedCells.TabIndex = 4;
            this.gbxComputedCells.TabStop = false;
            this.gbxComputedCells.Text = "Computed cells";
            // 
            // comComuptedCellGradientStyle
            // 
            this.comComuptedCellGradientStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comComuptedCellGradientStyle.FormattingEnabled = true;
            this.comComuptedCellGradientStyle.Location = new System.Drawing.Point(122, 65);
            this.comComuptedCellGradientStyle.Name = "comComuptedCellGradientStyle";
            this.comComuptedCellGradientStyle.Size = new System.Drawing.Size(178, 21);
            this.comComuptedCellGradientStyle.TabIndex = 8;
            this.comComuptedCellGradientStyle.SelectedIndexChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblComputedCellsGradientStyle
            // 
            this.lblComputedCellsGradientStyle.AutoSize = true;
            this.lblComputedCellsGradientStyle.Location = new System.Drawing.Point(10, 68);
            this.lblComputedCellsGradientStyle.Name = "lblComputedCellsGradientStyle";
            this.lblComputedCellsGradientStyle.Size = new System.Drawing.Size(74, 13);
            this.lblComputedCellsGradientStyle.TabIndex = 9;
            this.lblComputedCellsGradientStyle.Text = "Gradient style:";
            // 
            // cpComputedCellBack2
            // 
            this.cpComputedCellBack2.AllowEmpty = false;
            this.cpComputedCellBack2.Location = new System.Drawing.Point(410, 38);
            this.cpComputedCellBack2.Name = "cpComputedCellBack2";
            this.cpComputedCellBack2.Size = new System.Drawing.Size(178, 21);
            this.cpComputedCellBack2.TabIndex = 7;
            this.cpComputedCellBack2.Text = "Control";
            this.cpComputedCellBack2.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblComputedCellsBackColor2
            // 
            this.lblComputedCellsBackColor2.AutoSize = true;
            this.lblComputedCellsBackColor2.Location = new System.Drawing.Point(321, 42);
            this.lblComputedCellsBackColor2.Name = "lblComputedCellsBackColor2";
            this.lblComputedCellsBackColor2.Size = new System.Drawing.Size(70, 13);
            this.lblComputedCellsBackColor2.TabIndex = 6;
            this.lblComputedCellsBackColor2.Text = "Back color 2:";
            // 
            // cpComputedCellBack1
            // 
            this.cpComputedCellBack1.AllowEmpty = false;
            this.cpComputedCellBack1.Location = new System.Drawing.Point(122, 38);
            this.cpComputedCellBack1.Name = "cpComputedCellBack1";
            this.cpComputedCellBack1.Size = new System.Drawing.Size(178, 21);
            this.cpComputedCellBack1.TabIndex = 5;
            this.cpComputedCellBack1.Text = "Control";
            this.cpComputedCellBack1.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblComputedCellsBackColor1
            // 
            this.lblComputedCellsBackColor1.AutoSize = true;
            this.lblComputedCellsBackColor1.Location = new System.Drawing.Point(10, 42);
            this.lblComputedCellsBackColor1.Name = "lblComputedCellsBackColor1";
            this.lblComputedCellsBackColor1.Size = new System.Drawing.Size(70, 13);
            this.lblComputedCellsBackColor1.TabIndex = 4;
            this.lblComputedCellsBackColor1.Text = "Back color 1:";
            // 
            // cpComputedCellText
            // 
            this.cpComputedCellText.AllowEmpty = false;
            this.cpComputedCellText.Location = new System.Drawing.Point(122, 12);
            this.cpComputedCellText.Name = "cpComputedCellText";
            this.cpComputedCellText.Size = new System.Drawing.Size(178, 21);
            this.cpComputedCellText.TabIndex = 3;
            this.cpComputedCellText.Text = "Control";
            this.cpComputedCellText.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblComputedCellsTextColor
            // 
            this.lblComputedCellsTextColor.AutoSize = true;
            this.lblComputedCellsTextColor.Location = new System.Drawing.Point(10, 16);
            this.lblComputedCellsTextColor.Name = "lblComputedCellsTextColor";
            this.lblComputedCellsTextColor.Size = new System.Drawing.Size(57, 13);
            this.lblComputedCellsTextColor.TabIndex = 2;
            this.lblComputedCellsTextColor.Text = "Text color:";
            // 
            // gbxSelectedRow
            // 
            this.gbxSelectedRow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxSelectedRow.BackColor = System.Drawing.Color.Transparent;
            this.gbxSelectedRow.Controls.Add(this.comSelRowGradientStyle);
            this.gbxSelectedRow.Controls.Add(this.lblSelectedRowGradientStyle);
            this.gbxSelectedRow.Controls.Add(this.cpSelRowBack2);
            this.gbxSelectedRow.Controls.Add(this.lblSelectedRowBackColor2);
            this.gbxSelectedRow.Controls.Add(this.cpSelRowBack1);
            this.gbxSelectedRow.Controls.Add(this.lblSelectedRowBackColor1);
            this.gbxSelectedRow.Controls.Add(this.cpSelRowText);
            this.gbxSelectedRow.Controls.Add(this.lblSelectedRowTextColor);
            this.gbxSelectedRow.Location = new System.Drawing.Point(19, 142);
            this.gbxSelectedRow.Name = "gbxSelectedRow";
            this.gbxSelectedRow.Size = new System.Drawing.Size(594, 98);
            this.gbxSelectedRow.TabIndex = 3;
            this.gbxSelectedRow.TabStop = false;
            this.gbxSelectedRow.Text = "Selected row";
            // 
            // comSelRowGradientStyle
            // 
            this.comSelRowGradientStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comSelRowGradientStyle.FormattingEnabled = true;
            this.comSelRowGradientStyle.Location = new System.Drawing.Point(122, 65);
            this.comSelRowGradientStyle.Name = "comSelRowGradientStyle";
            this.comSelRowGradientStyle.Size = new System.Drawing.Size(178, 21);
            this.comSelRowGradientStyle.TabIndex = 8;
            this.comSelRowGradientStyle.SelectedIndexChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblSelectedRowGradientStyle
            // 
            this.lblSelectedRowGradientStyle.AutoSize = true;
            this.lblSelectedRowGradientStyle.Location = new System.Drawing.Point(10, 68);
            this.lblSelectedRowGradientStyle.Name = "lblSelectedRowGradientStyle";
            this.lblSelectedRowGradientStyle.Size = new System.Drawing.Size(74, 13);
            this.lblSelectedRowGradientStyle.TabIndex = 9;
            this.lblSelectedRowGradientStyle.Text = "Gradient style:";
            // 
            // cpSelRowBack2
            // 
            this.cpSelRowBack2.AllowEmpty = false;
            this.cpSelRowBack2.Location = new System.Drawing.Point(410, 38);
            this.cpSelRowBack2.Name = "cpSelRowBack2";
            this.cpSelRowBack2.Size = new System.Drawing.Size(178, 21);
            this.cpSelRowBack2.TabIndex = 7;
            this.cpSelRowBack2.Text = "Control";
            this.cpSelRowBack2.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblSelectedRowBackColor2
            // 
            this.lblSelectedRowBackColor2.AutoSize = true;
            this.lblSelectedRowBackColor2.Location = new System.Drawing.Point(321, 42);
            this.lblSelectedRowBackColor2.Name = "lblSelectedRowBackColor2";
            this.lblSelectedRowBackColor2.Size = new System.Drawing.Size(70, 13);
            this.lblSelectedRowBackColor2.TabIndex = 6;
            this.lblSelectedRowBackColor2.Text = "Back color 2:";
            // 
            // cpSelRowBack1
            // 
            this.cpSelRowBack1.AllowEmpty = false;
            this.cpSelRowBack1.Location = new System.Drawing.Point(122, 38);
            this.cpSelRowBack1.Name = "cpSelRowBack1";
            this.cpSelRowBack1.Size = new System.Drawing.Size(178, 21);
            this.cpSelRowBack1.TabIndex = 5;
            this.cpSelRowBack1.Text = "Control";
            this.cpSelRowBack1.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblSelectedRowBackColor1
            // 
            this.lblSelectedRowBackColor1.AutoSize = true;
            this.lblSelectedRowBackColor1.Location = new System.Drawing.Point(10, 42);
            this.lblSelectedRowBackColor1.Name = "lblSelectedRowBackColor1";
            this.lblSelectedRowBackColor1.Size = new System.Drawing.Size(70, 13);
            this.lblSelectedRowBackColor1.TabIndex = 4;
            this.lblSelectedRowBackColor1.Text = "Back color 1:";
            // 
            // cpSelRowText
            // 
            this.cpSelRowText.AllowEmpty = false;
            this.cpSelRowText.Location = new System.Drawing.Point(122, 12);
            this.cpSelRowText.Name = "cpSelRowText";
            this.cpSelRowText.Size = new System.Drawing.Size(178, 21);
            this.cpSelRowText.TabIndex = 3;
            this.cpSelRowText.Text = "Control";
            this.cpSelRowText.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblSelectedRowTextColor
            // 
            this.lblSelectedRowTextColor.AutoSize = true;
            this.lblSelectedRowTextColor.Location = new System.Drawing.Point(10, 16);
            this.lblSelectedRowTextColor.Name = "lblSelectedRowTextColor";
            this.lblSelectedRowTextColor.Size = new System.Drawing.Size(57, 13);
            this.lblSelectedRowTextColor.TabIndex = 2;
            this.lblSelectedRowTextColor.Text = "Text color:";
            // 
            // gbxHeader
            // 
            this.gbxHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxHeader.BackColor = System.Drawing.Color.Transparent;
            this.gbxHeader.Controls.Add(this.txtHeaderFont);
            this.gbxHeader.Controls.Add(this.btnHeaderFont);
            this.gbxHeader.Controls.Add(this.comGradientStyle);
            this.gbxHeader.Controls.Add(this.lblHeaderGradientStyle);
            this.gbxHeader.Controls.Add(this.cpHeaderBack2);
            this.gbxHeader.Controls.Add(this.lblHeaderBackColor2);
            this.gbxHeader.Controls.Add(this.cpHeaderBack1);
            this.gbxHeader.Controls.Add(this.lblHeaderBackColor1);
            this.gbxHeader.Controls.Add(this.cpHeaderText);
            this.gbxHeader.Controls.Add(this.lblHeaderTextColor);
            this.gbxHeader.Location = new System.Drawing.Point(19, 42);
            this.gbxHeader.Name = "gbxHeader";
            this.gbxHeader.Size = new System.Drawing.Size(594, 94);
            this.gbxHeader.TabIndex = 2;
            this.gbxHeader.TabStop = false;
            this.gbxHeader.Text = "Header";
            // 
            // txtHeaderFont
            // 
            this.txtHeaderFont.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtHeaderFont.Location = new System.Drawing.Point(410, 12);
            this.txtHeaderFont.Name = "txtHeaderFont";
            this.txtHeaderFont.ReadOnly = true;
            this.txtHeaderFont.Size = new System.Drawing.Size(178, 22);
            this.txtHeaderFont.TabIndex = 10;
            // 
            // btnHeaderFont
            // 
            this.btnHeaderFont.Location = new System.Drawing.Point(324, 12);
            this.btnHeaderFont.Name = "btnHeaderFont";
            this.btnHeaderFont.Size = new System.Drawing.Size(80, 22);
            this.btnHeaderFont.TabIndex = 8;
            this.btnHeaderFont.Text = "Font...";
            this.btnHeaderFont.UseVisualStyleBackColor = true;
            this.btnHeaderFont.Click += new System.EventHandler(this.btnHeaderFont_Click);
            // 
            // comGradientStyle
            // 
            this.comGradientStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comGradientStyle.FormattingEnabled = true;
            this.comGradientStyle.Location = new System.Drawing.Point(122, 65);
            this.comGradientStyle.Name = "comGradientStyle";
            this.comGradientStyle.Size = new System.Drawing.Size(178, 21);
            this.comGradientStyle.TabIndex = 6;
            this.comGradientStyle.SelectedIndexChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblHeaderGradientStyle
            // 
            this.lblHeaderGradientStyle.AutoSize = true;
            this.lblHeaderGradientStyle.Location = new System.Drawing.Point(10, 68);
            this.lblHeaderGradientStyle.Name = "lblHeaderGradientStyle";
            this.lblHeaderGradientStyle.Size = new System.Drawing.Size(74, 13);
            this.lblHeaderGradientStyle.TabIndex = 7;
            this.lblHeaderGradientStyle.Text = "Gradient style:";
            // 
            // cpHeaderBack2
            // 
            this.cpHeaderBack2.AllowEmpty = false;
            this.cpHeaderBack2.Location = new System.Drawing.Point(410, 38);
            this.cpHeaderBack2.Name = "cpHeaderBack2";
            this.cpHeaderBack2.Size = new System.Drawing.Size(178, 21);
            this.cpHeaderBack2.TabIndex = 5;
            this.cpHeaderBack2.Text = "Control";
            this.cpHeaderBack2.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblHeaderBackColor2
            // 
            this.lblHeaderBackColor2.AutoSize = true;
            this.lblHeaderBackColor2.Location = new System.Drawing.Point(321, 42);
            this.lblHeaderBackColor2.Name = "lblHeaderBackColor2";
            this.lblHeaderBackColor2.Size = new System.Drawing.Size(70, 13);
            this.lblHeaderBackColor2.TabIndex = 4;
            this.lblHeaderBackColor2.Text = "Back color 2:";
            // 
            // cpHeaderBack1
            // 
            this.cpHeaderBack1.AllowEmpty = false;
            this.cpHeaderBack1.Location = new System.Drawing.Point(122, 38);
            this.cpHeaderBack1.Name = "cpHeaderBack1";
            this.cpHeaderBack1.Size = new System.Drawing.Size(178, 21);
            this.cpHeaderBack1.TabIndex = 3;
            this.cpHeaderBack1.Text = "Control";
            this.cpHeaderBack1.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblHeaderBackColor1
            // 
            this.lblHeaderBackColor1.AutoSize = true;
            this.lblHeaderBackColor1.Location = new System.Drawing.Point(10, 42);
            this.lblHeaderBackColor1.Name = "lblHeaderBackColor1";
            this.lblHeaderBackColor1.Size = new System.Drawing.Size(70, 13);
            this.lblHeaderBackColor1.TabIndex = 2;
            this.lblHeaderBackColor1.Text = "Back color 1:";
            // 
            // cpHeaderText
            // 
            this.cpHeaderText.AllowEmpty = false;
            this.cpHeaderText.Location = new System.Drawing.Point(122, 12);
            this.cpHeaderText.Name = "cpHeaderText";
            this.cpHeaderText.Size = new System.Drawing.Size(178, 21);
            this.cpHeaderText.TabIndex = 1;
            this.cpHeaderText.Text = "Control";
            this.cpHeaderText.ColorChanged += new System.EventHandler(this.preference_Changed);
            // 
            // lblHeaderTextColor
            // 
            this.lblHeaderTextColor.AutoSize = true;
            this.lblHeaderTextColor.Location = new System.Drawing.Point(10, 16);
            this.lblHeaderTextColor.Name = "lblHeaderTextColor";
            this.lblHeaderTextColor.Size = new System.Drawing.Size(57, 13);
            this.lblHeaderTextColor.TabIndex = 0;
            this.lblHeaderTextColor.Text = "Text color:";
            // 
            // comGridPreset
            // 
            this.comGridPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comGridPreset.FormattingEnabled = true;
            this.comGridPreset.Location = new System.Drawing.Point(141, 16);
            this.comGridPreset.Name = "comGridPreset";
            this.comGridPreset.Size = new System.Drawing.Size(472, 21);
            this.comGridPreset.TabIndex = 1;
            this.comGridPreset.SelectedIndexChanged += new System.EventHandler(this.comGridPreset_SelectedIndexChanged);
            // 
            // lblLookPreset
            // 
            this.lblLookPreset.AutoSize = true;
            this.lblLookPreset.BackColor = System.Drawing.Color.Transparent;
            this.lblLookPreset.Location = new System.Drawing.Point(29, 24);
            this.lblLookPreset.Name = "lblLookPreset";
            this.lblLookPreset.Size = new System.Drawing.Size(66, 13);
            this.lblLookPreset.TabIndex = 0;
            this.lblLookPreset.Text = "Look preset:";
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
            this.lblWelcome.Size = new System.Drawing.Size(649, 33);
            this.lblWelcome.TabIndex = 3;
            this.lblWelcome.Text = "Application preferences";
            this.lblWelcome.WrapText = false;
            // 
            // tab
            // 
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tab.Controls.Add(this.ultraTabPageControl1);
            this.tab.Controls.Add(this.ultraTabPageControl2);
            this.tab.Controls.Add(this.ultraTabPageControl3);
            this.tab.Controls.Add(this.ultraTabPageControl4);
            this.tab.Controls.Add(this.ultraTabPageControl5);
            this.tab.Controls.Add(this.ultraTabPageControl6);
            this.tab.Location = new System.Drawing.Point(6, 38);
            this.tab.Name = "tab";
            this.tab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tab.Size = new System.Drawing.Size(639, 405);
            this.tab.TabIndex = 4;
            ultraTab1.Key = "general";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "General";
            ultraTab2.Key = "database";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Database";
            ultraTab3.Key = "worksheets";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Worksheets";
            ultraTab4.Key = "reports";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "Reports";
            ultraTab5.Key = "invYear";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "Inventory Year";
            ultraTab6.Key = "gridColors";
            ultraTab6.TabPage = this.ultraTabPageControl6;
            ultraTab6.Text = "Grid";
            this.tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(635, 379);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point(562, 450);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(80, 28);
            this.btnApply.TabIndex = 5;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(475, 450);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 28);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(389, 450);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 28);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grid.Location = new System.Drawing.Point(6, 446);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(288, 34);
            this.grid.TabIndex = 8;
            this.grid.Text = "ultraGrid1";
            this.grid.Visible = false;
            // 
            // FormPreferences
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(649, 488);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.lblWelcome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPreferences";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Application preferences";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormPreferences_FormClosed);
            this.Load += new System.EventHandler(this.FormPreferences_Load);
            this.Shown += new System.EventHandler(this.FormPreferences_Shown);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl2.PerformLayout();
            this.gbxBackup.ResumeLayout(false);
            this.gbxBackup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numBackupInterval)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWorksheetMaxDecimalPlaces)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl4.PerformLayout();
            this.gbxDecimalPlaces.ResumeLayout(false);
            this.gbxDecimalPlaces.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimal)).EndInit();
            this.ultraTabPageControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numBaseYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStartYear)).EndInit();
            this.ultraTabPageControl6.ResumeLayout(false);
            this.ultraTabPageControl6.PerformLayout();
            this.gbxComputedCells.ResumeLayout(false);
            this.gbxComputedCells.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpComputedCellBack2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpComputedCellBack1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpComputedCellText)).EndInit();
            this.gbxSelectedRow.ResumeLayout(false);
            this.gbxSelectedRow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpSelRowBack2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpSelRowBack1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpSelRowText)).EndInit();
            this.gbxHeader.ResumeLayout(false);
            this.gbxHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeaderFont)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpHeaderBack2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpHeaderBack1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpHeaderText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel lblWelcome;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.CheckBox chkAskUser;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkShowInventoryDialog;
        private System.Windows.Forms.CheckBox chkShowChosenYearMsgBox;
        private System.Windows.Forms.CheckBox chkStartupWindowState;
        private System.Windows.Forms.CheckBox chkShowLoginDialog;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private System.Windows.Forms.CheckBox chkOpenDbAtStartup;
        private System.Windows.Forms.CheckBox chkLoginAfterDbOpen;
        private System.Windows.Forms.CheckBox chkShowDbProperties;
        private System.Windows.Forms.CheckBox chkShowOpenDbAfterClose;
        private System.Windows.Forms.CheckBox chkPromptCloseDb;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private System.Windows.Forms.CheckBox chkOpenWorksheets;
        private System.Windows.Forms.CheckBox chkOpenWorksheetsMaximized;
        private System.Windows.Forms.CheckBox chkWorksheetsExpandTree;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private System.Windows.Forms.GroupBox gbxDecimalPlaces;
        private System.Windows.Forms.Label lblDefNumPlaces;
        private System.Windows.Forms.NumericUpDown numDecimal;
        private System.Windows.Forms.CheckBox chkDecimalStrict;
        private System.Windows.Forms.CheckBox chkOpenReportMaximized;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private System.Windows.Forms.NumericUpDown numStartYear;
        private System.Windows.Forms.Label lblInvYearStart;
        private System.Windows.Forms.NumericUpDown numEndYear;
        private System.Windows.Forms.Label lblInvYearEnd;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private System.Windows.Forms.Label lblLookPreset;
        private System.Windows.Forms.ComboBox comGridPreset;
        private System.Windows.Forms.GroupBox gbxHeader;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpHeaderText;
        private System.Windows.Forms.Label lblHeaderTextColor;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpHeaderBack1;
        private System.Windows.Forms.Label lblHeaderBackColor1;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpHeaderBack2;
        private System.Windows.Forms.Label lblHeaderBackColor2;
        private System.Windows.Forms.ComboBox comGradientStyle;
        private System.Windows.Forms.Label lblHeaderGradientStyle;
        private System.Windows.Forms.FontDialog fdGridHeaderText;
        private System.Windows.Forms.Button btnHeaderFont;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtHeaderFont;
        private System.Windows.Forms.GroupBox gbxSelectedRow;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpSelRowText;
        private System.Windows.Forms.Label lblSelectedRowTextColor;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpSelRowBack1;
        private System.Windows.Forms.Label lblSelectedRowBackColor1;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpSelRowBack2;
        private System.Windows.Forms.Label lblSelectedRowBackColor2;
        private System.Windows.Forms.ComboBox comSelRowGradientStyle;
        private System.Windows.Forms.Label lblSelectedRowGradientStyle;
        private System.Windows.Forms.GroupBox gbxComputedCells;
        private System.Windows.Forms.ComboBox comComuptedCellGradientStyle;
        private System.Windows.Forms.Label lblComputedCellsGradientStyle;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpComputedCellBack2;
        private System.Windows.Forms.Label lblComputedCellsBackColor2;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpComputedCellBack1;
        private System.Windows.Forms.Label lblComputedCellsBackColor1;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker cpComputedCellText;
        private System.Windows.Forms.Label lblComputedCellsTextColor;
        private System.Windows.Forms.NumericUpDown numBackupInterval;
        private System.Windows.Forms.Label lblBackupDays1;
        private System.Windows.Forms.Label lblBackupDays2;
        private System.Windows.Forms.GroupBox gbxBackup;
        private System.Windows.Forms.CheckBox chkPromptBackup;
        private System.Windows.Forms.NumericUpDown numBaseYear;
        private System.Windows.Forms.Label lblBaseYear;
        private System.Windows.Forms.CheckBox chkAutoNavigateIpccCategory;
        private System.Windows.Forms.CheckBox chkGridThousandSeparator;
        private System.Windows.Forms.Label lblWorksheetMaxDecimalPlaces;
        private System.Windows.Forms.NumericUpDown numWorksheetMaxDecimalPlaces;
        private System.Windows.Forms.CheckBox chkWorksheetZeroPadding;
    }
}
