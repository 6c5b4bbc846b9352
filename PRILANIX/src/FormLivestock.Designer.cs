namespace PRILANIX
{
    partial class FormLivestock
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            this.utpcLivestockPieces = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.uGridLivestock = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ugbxLivestockControls = new Infragistics.Win.Misc.UltraGroupBox();
            this.uBtnClose = new Infragistics.Win.Misc.UltraButton();
            this.uBtnLivestockUndo = new Infragistics.Win.Misc.UltraButton();
            this.uBtnLivestockSave = new Infragistics.Win.Misc.UltraButton();
            this.utpcMMS = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.uGbxMMSControls = new Infragistics.Win.Misc.UltraGroupBox();
            this.uBtnMMSClose = new Infragistics.Win.Misc.UltraButton();
            this.uBtnMMSUndo = new Infragistics.Win.Misc.UltraButton();
            this.uBtnMMSSave = new Infragistics.Win.Misc.UltraButton();
            this.uGridMMS = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.uBtnRegionsClose = new Infragistics.Win.Misc.UltraButton();
            this.uBtnRegionsUndo = new Infragistics.Win.Misc.UltraButton();
            this.uBtnRegionsSave = new Infragistics.Win.Misc.UltraButton();
            this.uGridRegions = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.uGbxRegionsControls = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.ultraButton2 = new Infragistics.Win.Misc.UltraButton();
            this.ultraButton3 = new Infragistics.Win.Misc.UltraButton();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.utpcLivestockPieces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uGridLivestock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbxLivestockControls)).BeginInit();
            this.ugbxLivestockControls.SuspendLayout();
            this.utpcMMS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uGbxMMSControls)).BeginInit();
            this.uGbxMMSControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uGridMMS)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uGridRegions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uGbxRegionsControls)).BeginInit();
            this.uGbxRegionsControls.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // utpcLivestockPieces
            // 
            this.utpcLivestockPieces.Controls.Add(this.uGridLivestock);
            this.utpcLivestockPieces.Controls.Add(this.ugbxLivestockControls);
            this.utpcLivestockPieces.Location = new System.Drawing.Point(-10000, -10000);
            this.utpcLivestockPieces.Name = "utpcLivestockPieces";
            this.utpcLivestockPieces.Size = new System.Drawing.Size(583, 487);
            // 
            // uGridLivestock
            // 
            this.uGridLivestock.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.uGridLivestock.DisplayLayout.Appearance = appearance1;
            this.uGridLivestock.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.uGridLivestock.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.uGridLivestock.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.uGridLivestock.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uGridLivestock.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.uGridLivestock.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.uGridLivestock.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uGridLivestock.Location = new System.Drawing.Point(2, 41);
            this.uGridLivestock.Name = "uGridLivestock";
            this.uGridLivestock.Size = new System.Drawing.Size(578, 444);
            this.uGridLivestock.TabIndex = 11;
            this.uGridLivestock.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_ClickCellButton);
            this.uGridLivestock.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.uGridLivestock_BeforeCellListDropDown);
            this.uGridLivestock.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.uGridLivestock_BeforeExitEditMode);
            this.uGridLivestock.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grid_BeforeRowsDeleted);
            this.uGridLivestock.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.grid_Error);
            this.uGridLivestock.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.grid_CellDataError);
            // 
            // ugbxLivestockControls
            // 
            this.ugbxLivestockControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ugbxLivestockControls.Controls.Add(this.uBtnClose);
            this.ugbxLivestockControls.Controls.Add(this.uBtnLivestockUndo);
            this.ugbxLivestockControls.Controls.Add(this.uBtnLivestockSave);
            this.ugbxLivestockControls.Location = new System.Drawing.Point(2, 3);
            this.ugbxLivestockControls.Name = "ugbxLivestockControls";
            this.ugbxLivestockControls.Size = new System.Drawing.Size(578, 32);
            this.ugbxLivestockControls.TabIndex = 0;
            // 
            // uBtnClose
            // 
            this.uBtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnClose.Location = new System.Drawing.Point(497, 4);
            this.uBtnClose.Name = "uBtnClose";
            this.uBtnClose.Size = new System.Drawing.Size(75, 23);
            this.uBtnClose.TabIndex = 5;
            this.uBtnClose.Text = "Close";
            this.uBtnClose.Click += new System.EventHandler(this.uBtnClose_Click);
            // 
            // uBtnLivestockUndo
            // 
            this.uBtnLivestockUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnLivestockUndo.Location = new System.Drawing.Point(416, 4);
            this.uBtnLivestockUndo.Name = "uBtnLivestockUndo";
            this.uBtnLivestockUndo.Size = new System.Drawing.Size(75, 23);
            this.uBtnLivestockUndo.TabIndex = 4;
            this.uBtnLivestockUndo.Text = "Undo";
            this.uBtnLivestockUndo.Click += new System.EventHandler(this.uBtnLivestockUndo_Click);
            // 
            // uBtnLivestockSave
            // 
            this.uBtnLivestockSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnLivestockSave.Location = new System.Drawing.Point(335, 4);
            this.uBtnLivestockSave.Name = "uBtnLivestockSave";
            this.uBtnLivestockSave.Size = new System.Drawing.Size(75, 23);
            this.uBtnLivestockSave.TabIndex = 3;
            this.uBtnLivestockSave.Text = "Save";
            this.uBtnLivestockSave.Click += new System.EventHandler(this.uBtnLivestockSave_Click);
            // 
            // utpcMMS
            // 
            this.utpcMMS.Controls.Add(this.uGbxMMSControls);
            this.utpcMMS.Controls.Add(this.uGridMMS);
            this.utpcMMS.Location = new System.Drawing.Point(-10000, -10000);
            this.utpcMMS.Name = "utpcMMS";
            this.utpcMMS.Size = new System.Drawing.Size(583, 487);
            // 
            // uGbxMMSControls
            // 
            this.uGbxMMSControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.uGbxMMSControls.Controls.Add(this.uBtnMMSClose);
            this.uGbxMMSControls.Controls.Add(this.uBtnMMSUndo);
            this.uGbxMMSControls.Controls.Add(this.uBtnMMSSave);
            this.uGbxMMSControls.Location = new System.Drawing.Point(2, 3);
            this.uGbxMMSControls.Name = "uGbxMMSControls";
            this.uGbxMMSControls.Size = new System.Drawing.Size(578, 32);
            this.uGbxMMSControls.TabIndex = 13;
            // 
            // uBtnMMSClose
            // 
            this.uBtnMMSClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnMMSClose.Location = new System.Drawing.Point(497, 4);
            this.uBtnMMSClose.Name = "uBtnMMSClose";
            this.uBtnMMSClose.Size = new System.Drawing.Size(75, 23);
            this.uBtnMMSClose.TabIndex = 6;
            this.uBtnMMSClose.Text = "Close";
            this.uBtnMMSClose.Click += new System.EventHandler(this.uBtnClose_Click);
            // 
            // uBtnMMSUndo
            // 
            this.uBtnMMSUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnMMSUndo.Location = new System.Drawing.Point(416, 4);
            this.uBtnMMSUndo.Name = "uBtnMMSUndo";
            this.uBtnMMSUndo.Size = new System.Drawing.Size(75, 23);
            this.uBtnMMSUndo.TabIndex = 1;
            this.uBtnMMSUndo.Text = "Undo";
            this.uBtnMMSUndo.Click += new System.EventHandler(this.uBtnMMSUndo_Click);
            // 
            // uBtnMMSSave
            // 
            this.uBtnMMSSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnMMSSave.Location = new System.Drawing.Point(335, 4);
            this.uBtnMMSSave.Name = "uBtnMMSSave";
            this.uBtnMMSSave.Size = new System.Drawing.Size(75, 23);
            this.uBtnMMSSave.TabIndex = 0;
            this.uBtnMMSSave.Text = "Save";
            this.uBtnMMSSave.Click += new System.EventHandler(this.uBtnMMSSave_Click);
            // 
            // uGridMMS
            // 
            this.uGridMMS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.BackColor = System.Drawing.Color.White;
            this.uGridMMS.DisplayLayout.Appearance = appearance7;
            this.uGridMMS.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance8.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance8.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.uGridMMS.DisplayLayout.CaptionAppearance = appearance8;
            appearance9.BackColor = System.Drawing.Color.Transparent;
            this.uGridMMS.DisplayLayout.Override.CardAreaAppearance = appearance9;
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance10.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance10.FontData.BoldAsString = "True";
            appearance10.FontData.Name = "Arial";
            appearance10.FontData.SizeInPoints = 10F;
            appearance10.ForeColor = System.Drawing.Color.White;
            appearance10.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.uGridMMS.DisplayLayout.Override.HeaderAppearance = appearance10;
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance11.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uGridMMS.DisplayLayout.Override.RowSelectorAppearance = appearance11;
            appearance12.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance12.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance12.ForeColor = System.Drawing.Color.Black;
            this.uGridMMS.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.uGridMMS.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uGridMMS.Location = new System.Drawing.Point(2, 41);
            this.uGridMMS.Name = "uGridMMS";
            this.uGridMMS.Size = new System.Drawing.Size(578, 444);
            this.uGridMMS.TabIndex = 12;
            this.uGridMMS.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.uGridMMS_InitializeRow);
            this.uGridMMS.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_ClickCellButton);
            this.uGridMMS.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.uGridMMS_BeforeExitEditMode);
            this.uGridMMS.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.gridMMS_BeforeRowsDeleted);
            this.uGridMMS.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.grid_Error);
            this.uGridMMS.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.grid_CellDataError);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ultraGroupBox3);
            this.ultraTabPageControl2.Controls.Add(this.uGridRegions);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(583, 487);
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox3.Controls.Add(this.uBtnRegionsClose);
            this.ultraGroupBox3.Controls.Add(this.uBtnRegionsUndo);
            this.ultraGroupBox3.Controls.Add(this.uBtnRegionsSave);
            this.ultraGroupBox3.Location = new System.Drawing.Point(2, 3);
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.Size = new System.Drawing.Size(578, 32);
            this.ultraGroupBox3.TabIndex = 15;
            // 
            // uBtnRegionsClose
            // 
            this.uBtnRegionsClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnRegionsClose.Location = new System.Drawing.Point(497, 4);
            this.uBtnRegionsClose.Name = "uBtnRegionsClose";
            this.uBtnRegionsClose.Size = new System.Drawing.Size(75, 23);
            this.uBtnRegionsClose.TabIndex = 6;
            this.uBtnRegionsClose.Text = "Close";
            this.uBtnRegionsClose.Click += new System.EventHandler(this.uBtnClose_Click);
            // 
            // uBtnRegionsUndo
            // 
            this.uBtnRegionsUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnRegionsUndo.Location = new System.Drawing.Point(416, 4);
            this.uBtnRegionsUndo.Name = "uBtnRegionsUndo";
            this.uBtnRegionsUndo.Size = new System.Drawing.Size(75, 23);
            this.uBtnRegionsUndo.TabIndex = 1;
            this.uBtnRegionsUndo.Text = "Undo";
            this.uBtnRegionsUndo.Click += new System.EventHandler(this.uBtnRegionsUndo_Click);
            // 
            // uBtnRegionsSave
            // 
            this.uBtnRegionsSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnRegionsSave.Location = new System.Drawing.Point(335, 4);
            this.uBtnRegionsSave.Name = "uBtnRegionsSave";
            this.uBtnRegionsSave.Size = new System.Drawing.Size(75, 23);
            this.uBtnRegionsSave.TabIndex = 0;
            this.uBtnRegionsSave.Text = "Save";
            this.uBtnRegionsSave.Click += new System.EventHandler(this.uBtnRegionsSave_Click);
            // 
            // uGridRegions
            // 
            this.uGridRegions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance13.BackColor = System.Drawing.Color.White;
            this.uGridRegions.DisplayLayout.Appearance = appearance13;
            this.uGridRegions.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance14.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance14.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.uGridRegions.DisplayLayout.CaptionAppearance = appearance14;
            appearance15.BackColor = System.Drawing.Color.Transparent;
            this.uGridRegions.DisplayLayout.Override.CardAreaAppearance = appearance15;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance16.FontData.BoldAsString = "True";
            appearance16.FontData.Name = "Arial";
            appearance16.FontData.SizeInPoints = 10F;
            appearance16.ForeColor = System.Drawing.Color.White;
            appearance16.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.uGridRegions.DisplayLayout.Override.HeaderAppearance = appearance16;
            appearance17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uGridRegions.DisplayLayout.Override.RowSelectorAppearance = appearance17;
            appearance18.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance18.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance18.ForeColor = System.Drawing.Color.Black;
            this.uGridRegions.DisplayLayout.Override.SelectedRowAppearance = appearance18;
            this.uGridRegions.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uGridRegions.Location = new System.Drawing.Point(2, 41);
            this.uGridRegions.Name = "uGridRegions";
            this.uGridRegions.Size = new System.Drawing.Size(578, 444);
            this.uGridRegions.TabIndex = 14;
            this.uGridRegions.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grid_ClickCellButton);
            this.uGridRegions.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.uGridRegions_BeforeExitEditMode);
            this.uGridRegions.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grid_BeforeRowsDeleted);
            this.uGridRegions.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.grid_Error);
            this.uGridRegions.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.grid_CellDataError);
            // 
            // uGbxRegionsControls
            // 
            this.uGbxRegionsControls.Controls.Add(this.ultraTabSharedControlsPage1);
            this.uGbxRegionsControls.Controls.Add(this.utpcLivestockPieces);
            this.uGbxRegionsControls.Controls.Add(this.utpcMMS);
            this.uGbxRegionsControls.Controls.Add(this.ultraTabPageControl2);
            this.uGbxRegionsControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uGbxRegionsControls.Location = new System.Drawing.Point(0, 0);
            this.uGbxRegionsControls.Name = "uGbxRegionsControls";
            this.uGbxRegionsControls.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.uGbxRegionsControls.Size = new System.Drawing.Size(587, 513);
            this.uGbxRegionsControls.TabIndex = 2;
            ultraTab1.Key = "livestock";
            ultraTab1.TabPage = this.utpcLivestockPieces;
            ultraTab1.Text = "Livestock";
            ultraTab2.Key = "mms";
            ultraTab2.TabPage = this.utpcMMS;
            ultraTab2.Text = "Manure Management Systems";
            ultraTab3.Key = "regions";
            ultraTab3.TabPage = this.ultraTabPageControl2;
            ultraTab3.Text = "Regions";
            this.uGbxRegionsControls.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.uGbxRegionsControls.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.utcLivestock_SelectedTabChanging);
            this.uGbxRegionsControls.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.utcLivestock_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(583, 487);
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(196, 77);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ultraGrid1);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox1);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(583, 487);
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance19.BackColor = System.Drawing.Color.White;
            this.ultraGrid1.DisplayLayout.Appearance = appearance19;
            this.ultraGrid1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance20.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance20.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.ultraGrid1.DisplayLayout.CaptionAppearance = appearance20;
            appearance21.BackColor = System.Drawing.Color.Transparent;
            this.ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance21;
            appearance22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance22.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance22.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance22.FontData.BoldAsString = "True";
            appearance22.FontData.Name = "Arial";
            appearance22.FontData.SizeInPoints = 10F;
            appearance22.ForeColor = System.Drawing.Color.White;
            appearance22.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance22;
            appearance23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance23.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance23.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid1.DisplayLayout.Override.RowSelectorAppearance = appearance23;
            appearance24.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance24.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance24.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.SelectedRowAppearance = appearance24;
            this.ultraGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGrid1.Location = new System.Drawing.Point(2, 41);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(578, 444);
            this.ultraGrid1.TabIndex = 11;
            this.ultraGrid1.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.uGridLivestock_BeforeCellListDropDown);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.ultraButton1);
            this.ultraGroupBox1.Controls.Add(this.ultraButton2);
            this.ultraGroupBox1.Controls.Add(this.ultraButton3);
            this.ultraGroupBox1.Controls.Add(this.label1);
            this.ultraGroupBox1.Controls.Add(this.comboBox1);
            this.ultraGroupBox1.Location = new System.Drawing.Point(2, 3);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(578, 32);
            this.ultraGroupBox1.TabIndex = 0;
            // 
            // ultraButton1
            // 
            this.ultraButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton1.Location = new System.Drawing.Point(497, 4);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new System.Drawing.Size(75, 23);
            this.ultraButton1.TabIndex = 5;
            this.ultraButton1.Text = "Close";
            this.ultraButton1.Click += new System.EventHandler(this.uBtnClose_Click);
            // 
            // ultraButton2
            // 
            this.ultraButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton2.Location = new System.Drawing.Point(416, 4);
            this.ultraButton2.Name = "ultraButton2";
            this.ultraButton2.Size = new System.Drawing.Size(75, 23);
            this.ultraButton2.TabIndex = 4;
            this.ultraButton2.Text = "Undo";
            this.ultraButton2.Click += new System.EventHandler(this.uBtnLivestockUndo_Click);
            // 
            // ultraButton3
            // 
            this.ultraButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton3.Location = new System.Drawing.Point(335, 4);
            this.ultraButton3.Name = "ultraButton3";
            this.ultraButton3.Size = new System.Drawing.Size(75, 23);
            this.ultraButton3.TabIndex = 3;
            this.ultraButton3.Text = "Save";
            this.ultraButton3.Click += new System.EventHandler(this.uBtnLivestockSave_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Inventory Year:";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(107, 6);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 0;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.ultraTabControl1.Size = new System.Drawing.Size(200, 100);
            this.ultraTabControl1.TabIndex = 0;
            // 
            // FormLivestock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(587, 513);
            this.Controls.Add(this.uGbxRegionsControls);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLivestock";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Livestock Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_FormClosed);
            this.utpcLivestockPieces.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uGridLivestock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbxLivestockControls)).EndInit();
            this.ugbxLivestockControls.ResumeLayout(false);
            this.utpcMMS.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uGbxMMSControls)).EndInit();
            this.uGbxMMSControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uGridMMS)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uGridRegions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uGbxRegionsControls)).EndInit();
            this.uGbxRegionsControls.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox ugbxLivestockControls;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl uGbxRegionsControls;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpcLivestockPieces;
        private Infragistics.Win.UltraWinGrid.UltraGrid uGridLivestock;
        private Infragistics.Win.Misc.UltraButton uBtnLivestockUndo;
        private Infragistics.Win.Misc.UltraButton uBtnLivestockSave;
        private Infragistics.Win.Misc.UltraButton uBtnClose;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpcMMS;
        private Infragistics.Win.Misc.UltraGroupBox uGbxMMSControls;
        private Infragistics.Win.Misc.UltraButton uBtnMMSClose;
        private Infragistics.Win.Misc.UltraButton uBtnMMSUndo;
        private Infragistics.Win.Misc.UltraButton uBtnMMSSave;
        private Infragistics.Win.UltraWinGrid.UltraGrid uGridMMS;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraButton ultraButton1;
        private Infragistics.Win.Misc.UltraButton ultraButton2;
        private Infragistics.Win.Misc.UltraButton ultraButton3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
        private Infragistics.Win.Misc.UltraButton uBtnRegionsClose;
        private Infragistics.Win.Misc.UltraButton uBtnRegionsUndo;
        private Infragistics.Win.Misc.UltraButton uBtnRegionsSave;
        private Infragistics.Win.UltraWinGrid.UltraGrid uGridRegions;
    }
}
