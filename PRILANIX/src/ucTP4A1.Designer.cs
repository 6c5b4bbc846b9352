namespace PRILANIX
{
    partial class ucTP4A1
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

        #region Component Designer generated code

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
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton1 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton2 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton3 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton4 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton5 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton6 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton7 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton8 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton9 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton10 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton11 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton12 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton13 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton14 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton15 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton16 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton17 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton18 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton19 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTP4A1));
            this.uddDefaultValues = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.gbxParameters = new System.Windows.Forms.GroupBox();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnResetData = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.cbxActivityData = new System.Windows.Forms.ComboBox();
            this.lblActivityData = new System.Windows.Forms.Label();
            this.cbxApproach = new System.Windows.Forms.ComboBox();
            this.lblApproach = new System.Windows.Forms.Label();
            this.lblLegendClimateZone = new System.Windows.Forms.Label();
            this.uCbxRegions = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.uCbxClimateZone = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.gbxCommon = new System.Windows.Forms.GroupBox();
            this.txtConversionFactor = new System.Windows.Forms.TextBox();
            this.lblLegendParamtersCarbonStorage = new System.Windows.Forms.Label();
            this.uneWood = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.unePaper = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneOxidationFactor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneMethanFraction = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDelayTime = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDOCf = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneStarYear = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendWoodWaste = new System.Windows.Forms.Label();
            this.lblLegendPaperWaste = new System.Windows.Forms.Label();
            this.lblLegendOxidationFactor = new System.Windows.Forms.Label();
            this.lblLegendConversionFactor = new System.Windows.Forms.Label();
            this.lblLegendMethanFraction = new System.Windows.Forms.Label();
            this.lblLegendDelayTime = new System.Windows.Forms.Label();
            this.lblLegendDOCFraction = new System.Windows.Forms.Label();
            this.lblLegendStartingYear = new System.Windows.Forms.Label();
            this.gbxMGR = new System.Windows.Forms.GroupBox();
            this.uneMgrBulkMsw = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblMgrBulkMsw = new System.Windows.Forms.Label();
            this.lblLegendMgrUnit = new System.Windows.Forms.Label();
            this.uneMgrIndustrialWaste = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrIndustrialWaste = new System.Windows.Forms.Label();
            this.uneMgrSludge = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrSludge = new System.Windows.Forms.Label();
            this.uneMgrNappies = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrNappies = new System.Windows.Forms.Label();
            this.uneMgrTextiles = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrTextiles = new System.Windows.Forms.Label();
            this.uneMgrWood = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrWood = new System.Windows.Forms.Label();
            this.uneMgrPaper = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrPaper = new System.Windows.Forms.Label();
            this.uneMgrGarden = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrGarden = new System.Windows.Forms.Label();
            this.uneMgrFoodWaste = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendMgrFood = new System.Windows.Forms.Label();
            this.lblLegendCountry = new System.Windows.Forms.Label();
            this.lblCountry = new System.Windows.Forms.Label();
            this.gbxDOC = new System.Windows.Forms.GroupBox();
            this.uneDocBulkMsw = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblDocBulkMsw = new System.Windows.Forms.Label();
            this.lblLegendDocUnit = new System.Windows.Forms.Label();
            this.uneDocIndustrialWaste = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDocSludge = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDocNappies = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDocTextiles = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDocWood = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDocPaper = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDocGarden = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneDocFoodWaste = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLegendDocIndustrialWaste = new System.Windows.Forms.Label();
            this.lblLegendDocSludge = new System.Windows.Forms.Label();
            this.lblLegendDocNappies = new System.Windows.Forms.Label();
            this.lblLegendDocTextiles = new System.Windows.Forms.Label();
            this.lblLegendDocWood = new System.Windows.Forms.Label();
            this.lblLegendDocPaper = new System.Windows.Forms.Label();
            this.lblLegendDocGarden = new System.Windows.Forms.Label();
            this.lblLegendDocFood = new System.Windows.Forms.Label();
            this.lblLegendRegion = new System.Windows.Forms.Label();
            this.lblLegendActivityData = new System.Windows.Forms.Label();
            this.lblLegendApproach = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.uddDefaultValues)).BeginInit();
            this.gbxParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxRegions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxClimateZone)).BeginInit();
            this.gbxCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneWood)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.unePaper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneOxidationFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMethanFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDelayTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDOCf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneStarYear)).BeginInit();
            this.gbxMGR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrBulkMsw)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrIndustrialWaste)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrSludge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrNappies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrTextiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrWood)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrPaper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrGarden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrFoodWaste)).BeginInit();
            this.gbxDOC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocBulkMsw)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocIndustrialWaste)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocSludge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocNappies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocTextiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocWood)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocPaper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocGarden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocFoodWaste)).BeginInit();
            this.SuspendLayout();
            // 
            // uddDefaultValues
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uddDefaultValues.DisplayLayout.Appearance = appearance1;
            this.uddDefaultValues.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uddDefaultValues.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.uddDefaultValues.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uddDefaultValues.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.uddDefaultValues.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uddDefaultValues.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.uddDefaultValues.DisplayLayout.MaxColScrollRegions = 1;
            this.uddDefaultValues.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uddDefaultValues.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uddDefaultValues.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.uddDefaultValues.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uddDefaultValues.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.uddDefaultValues.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uddDefaultValues.DisplayLayout.Override.CellAppearance = appearance8;
            this.uddDefaultValues.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uddDefaultValues.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.uddDefaultValues.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.uddDefaultValues.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.uddDefaultValues.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uddDefaultValues.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.uddDefaultValues.DisplayLayout.Override.RowAppearance = appearance11;
            this.uddDefaultValues.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uddDefaultValues.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.uddDefaultValues.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uddDefaultValues.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uddDefaultValues.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uddDefaultValues.Location = new System.Drawing.Point(15, 448);
            this.uddDefaultValues.Name = "uddDefaultValues";
            this.uddDefaultValues.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uddDefaultValues.Size = new System.Drawing.Size(459, 138);
            this.uddDefaultValues.TabIndex = 34;
            this.uddDefaultValues.Text = "ultraDropDown1";
            this.uddDefaultValues.Visible = false;
            this.uddDefaultValues.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.uddDefaultValues_RowSelected);
            // 
            // gbxParameters
            // 
            this.gbxParameters.Controls.Add(this.btnUncertainties);
            this.gbxParameters.Controls.Add(this.btnResetData);
            this.gbxParameters.Controls.Add(this.btnSave);
            this.gbxParameters.Controls.Add(this.cbxActivityData);
            this.gbxParameters.Controls.Add(this.lblActivityData);
            this.gbxParameters.Controls.Add(this.cbxApproach);
            this.gbxParameters.Controls.Add(this.lblApproach);
            this.gbxParameters.Controls.Add(this.lblLegendClimateZone);
            this.gbxParameters.Controls.Add(this.uCbxRegions);
            this.gbxParameters.Controls.Add(this.uCbxClimateZone);
            this.gbxParameters.Controls.Add(this.gbxCommon);
            this.gbxParameters.Controls.Add(this.uddDefaultValues);
            this.gbxParameters.Controls.Add(this.gbxMGR);
            this.gbxParameters.Controls.Add(this.lblLegendCountry);
            this.gbxParameters.Controls.Add(this.lblCountry);
            this.gbxParameters.Controls.Add(this.gbxDOC);
            this.gbxParameters.Controls.Add(this.lblLegendRegion);
            this.gbxParameters.Controls.Add(this.lblLegendActivityData);
            this.gbxParameters.Controls.Add(this.lblLegendApproach);
            this.gbxParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxParameters.Location = new System.Drawing.Point(0, 0);
            this.gbxParameters.Name = "gbxParameters";
            this.gbxParameters.Size = new System.Drawing.Size(830, 494);
            this.gbxParameters.TabIndex = 14;
            this.gbxParameters.TabStop = false;
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(428, 463);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 61;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnResetData
            // 
            this.btnResetData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetData.Location = new System.Drawing.Point(563, 463);
            this.btnResetData.Name = "btnResetData";
            this.btnResetData.Size = new System.Drawing.Size(129, 23);
            this.btnResetData.TabIndex = 52;
            this.btnResetData.Text = "Reset to default values";
            this.btnResetData.UseVisualStyleBackColor = true;
            this.btnResetData.Click += new System.EventHandler(this.btnResetData_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(698, 463);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(126, 23);
            this.btnSave.TabIndex = 51;
            this.btnSave.Text = "Save changes";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cbxActivityData
            // 
            this.cbxActivityData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxActivityData.FormattingEnabled = true;
            this.cbxActivityData.Items.AddRange(new object[] {
            "Population / GDP (Tier 1)",
            "National data"});
            this.cbxActivityData.Location = new System.Drawing.Point(132, 85);
            this.cbxActivityData.Name = "cbxActivityData";
            this.cbxActivityData.Size = new System.Drawing.Size(160, 21);
            this.cbxActivityData.TabIndex = 58;
            this.cbxActivityData.SelectedIndexChanged += new System.EventHandler(this.cbxActivityData_SelectedIndexChanged);
            // 
            // lblActivityData
            // 
            this.lblActivityData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblActivityData.Location = new System.Drawing.Point(18, 88);
            this.lblActivityData.Name = "lblActivityData";
            this.lblActivityData.Size = new System.Drawing.Size(110, 13);
            this.lblActivityData.TabIndex = 57;
            this.lblActivityData.Text = "**Activity Data";
            this.lblActivityData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxApproach
            // 
            this.cbxApproach.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxApproach.FormattingEnabled = true;
            this.cbxApproach.Items.AddRange(new object[] {
            "Waste by composition",
            "Bulk waste data only"});
            this.cbxApproach.Location = new System.Drawing.Point(132, 60);
            this.cbxApproach.Name = "cbxApproach";
            this.cbxApproach.Size = new System.Drawing.Size(160, 21);
            this.cbxApproach.TabIndex = 56;
            this.cbxApproach.SelectedIndexChanged += new System.EventHandler(this.cbxApproach_SelectedIndexChanged);
            // 
            // lblApproach
            // 
            this.lblApproach.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblApproach.Location = new System.Drawing.Point(18, 63);
            this.lblApproach.Name = "lblApproach";
            this.lblApproach.Size = new System.Drawing.Size(110, 13);
            this.lblApproach.TabIndex = 55;
            this.lblApproach.Text = "*Approach:";
            this.lblApproach.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendClimateZone
            // 
            this.lblLegendClimateZone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendClimateZone.Location = new System.Drawing.Point(422, 39);
            this.lblLegendClimateZone.Name = "lblLegendClimateZone";
            this.lblLegendClimateZone.Size = new System.Drawing.Size(164, 13);
            this.lblLegendClimateZone.TabIndex = 51;
            this.lblLegendClimateZone.Text = "Climate Zone";
            this.lblLegendClimateZone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uCbxRegions
            // 
            this.uCbxRegions.CheckedListSettings.CheckStateMember = "";
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxRegions.DisplayLayout.Appearance = appearance13;
            this.uCbxRegions.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxRegions.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxRegions.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxRegions.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            this.uCbxRegions.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance16.BackColor2 = System.Drawing.SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxRegions.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            this.uCbxRegions.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxRegions.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxRegions.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            appearance18.BackColor = System.Drawing.SystemColors.Highlight;
            appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxRegions.DisplayLayout.Override.ActiveRowAppearance = appearance18;
            this.uCbxRegions.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxRegions.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxRegions.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxRegions.DisplayLayout.Override.CellAppearance = appearance20;
            this.uCbxRegions.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxRegions.DisplayLayout.Override.CellPadding = 0;
            appearance21.BackColor = System.Drawing.SystemColors.Control;
            appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance21.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxRegions.DisplayLayout.Override.GroupByRowAppearance = appearance21;
            appearance22.TextHAlignAsString = "Left";
            this.uCbxRegions.DisplayLayout.Override.HeaderAppearance = appearance22;
            this.uCbxRegions.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxRegions.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            appearance23.BorderColor = System.Drawing.Color.Silver;
            this.uCbxRegions.DisplayLayout.Override.RowAppearance = appearance23;
            this.uCbxRegions.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxRegions.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
            this.uCbxRegions.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uCbxRegions.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxRegions.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxRegions.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxRegions.Location = new System.Drawing.Point(132, 35);
            this.uCbxRegions.Name = "uCbxRegions";
            this.uCbxRegions.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxRegions.Size = new System.Drawing.Size(160, 22);
            this.uCbxRegions.TabIndex = 53;
            this.uCbxRegions.ValueChanged += new System.EventHandler(this.uCbxRegions_ValueChanged);
            // 
            // uCbxClimateZone
            // 
            this.uCbxClimateZone.CheckedListSettings.CheckStateMember = "";
            appearance25.BackColor = System.Drawing.SystemColors.Window;
            appearance25.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxClimateZone.DisplayLayout.Appearance = appearance25;
            this.uCbxClimateZone.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxClimateZone.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance26.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance26.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance26.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance26.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxClimateZone.DisplayLayout.GroupByBox.Appearance = appearance26;
            appearance27.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxClimateZone.DisplayLayout.GroupByBox.BandLabelAppearance = appearance27;
            this.uCbxClimateZone.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance28.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance28.BackColor2 = System.Drawing.SystemColors.Control;
            appearance28.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance28.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxClimateZone.DisplayLayout.GroupByBox.PromptAppearance = appearance28;
            this.uCbxClimateZone.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxClimateZone.DisplayLayout.MaxRowScrollRegions = 1;
            appearance29.BackColor = System.Drawing.SystemColors.Window;
            appearance29.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxClimateZone.DisplayLayout.Override.ActiveCellAppearance = appearance29;
            appearance30.BackColor = System.Drawing.SystemColors.Highlight;
            appearance30.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxClimateZone.DisplayLayout.Override.ActiveRowAppearance = appearance30;
            this.uCbxClimateZone.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxClimateZone.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance31.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxClimateZone.DisplayLayout.Override.CardAreaAppearance = appearance31;
            appearance32.BorderColor = System.Drawing.Color.Silver;
            appearance32.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxClimateZone.DisplayLayout.Override.CellAppearance = appearance32;
            this.uCbxClimateZone.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxClimateZone.DisplayLayout.Override.CellPadding = 0;
            appearance33.BackColor = System.Drawing.SystemColors.Control;
            appearance33.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance33.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance33.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance33.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxClimateZone.DisplayLayout.Override.GroupByRowAppearance = appearance33;
            appearance34.TextHAlignAsString = "Left";
            this.uCbxClimateZone.DisplayLayout.Override.HeaderAppearance = appearance34;
            this.uCbxClimateZone.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxClimateZone.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance35.BackColor = System.Drawing.SystemColors.Window;
            appearance35.BorderColor = System.Drawing.Color.Silver;
            this.uCbxClimateZone.DisplayLayout.Override.RowAppearance = appearance35;
            this.uCbxClimateZone.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance36.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxClimateZone.DisplayLayout.Override.TemplateAddRowAppearance = appearance36;
            this.uCbxClimateZone.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uCbxClimateZone.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxClimateZone.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxClimateZone.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxClimateZone.Location = new System.Drawing.Point(592, 35);
            this.uCbxClimateZone.Name = "uCbxClimateZone";
            this.uCbxClimateZone.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxClimateZone.Size = new System.Drawing.Size(157, 22);
            this.uCbxClimateZone.TabIndex = 54;
            this.uCbxClimateZone.ValueChanged += new System.EventHandler(this.uCbxClimateZone_ValueChanged);
            // 
            // gbxCommon
            // 
            this.gbxCommon.Controls.Add(this.txtConversionFactor);
            this.gbxCommon.Controls.Add(this.lblLegendParamtersCarbonStorage);
            this.gbxCommon.Controls.Add(this.uneWood);
            this.gbxCommon.Controls.Add(this.unePaper);
            this.gbxCommon.Controls.Add(this.uneOxidationFactor);
            this.gbxCommon.Controls.Add(this.uneMethanFraction);
            this.gbxCommon.Controls.Add(this.uneDelayTime);
            this.gbxCommon.Controls.Add(this.uneDOCf);
            this.gbxCommon.Controls.Add(this.uneStarYear);
            this.gbxCommon.Controls.Add(this.lblLegendWoodWaste);
            this.gbxCommon.Controls.Add(this.lblLegendPaperWaste);
            this.gbxCommon.Controls.Add(this.lblLegendOxidationFactor);
            this.gbxCommon.Controls.Add(this.lblLegendConversionFactor);
            this.gbxCommon.Controls.Add(this.lblLegendMethanFraction);
            this.gbxCommon.Controls.Add(this.lblLegendDelayTime);
            this.gbxCommon.Controls.Add(this.lblLegendDOCFraction);
            this.gbxCommon.Controls.Add(this.lblLegendStartingYear);
            this.gbxCommon.Location = new System.Drawing.Point(11, 104);
            this.gbxCommon.Name = "gbxCommon";
            this.gbxCommon.Size = new System.Drawing.Size(278, 270);
            this.gbxCommon.TabIndex = 50;
            this.gbxCommon.TabStop = false;
            // 
            // txtConversionFactor
            // 
            this.txtConversionFactor.Location = new System.Drawing.Point(188, 131);
            this.txtConversionFactor.Name = "txtConversionFactor";
            this.txtConversionFactor.ReadOnly = true;
            this.txtConversionFactor.Size = new System.Drawing.Size(84, 20);
            this.txtConversionFactor.TabIndex = 51;
            this.txtConversionFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblLegendParamtersCarbonStorage
            // 
            this.lblLegendParamtersCarbonStorage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendParamtersCarbonStorage.Location = new System.Drawing.Point(6, 191);
            this.lblLegendParamtersCarbonStorage.Name = "lblLegendParamtersCarbonStorage";
            this.lblLegendParamtersCarbonStorage.Size = new System.Drawing.Size(174, 13);
            this.lblLegendParamtersCarbonStorage.TabIndex = 50;
            this.lblLegendParamtersCarbonStorage.Text = "Parameters for carbon storage";
            this.lblLegendParamtersCarbonStorage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneWood
            // 
            this.uneWood.Location = new System.Drawing.Point(188, 243);
            this.uneWood.MaskInput = "{double:3.2} %";
            this.uneWood.MaxValue = 100;
            this.uneWood.MinValue = 0;
            this.uneWood.Name = "uneWood";
            this.uneWood.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneWood.PromptChar = ' ';
            this.uneWood.Size = new System.Drawing.Size(84, 21);
            this.uneWood.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.uneWood.SpinIncrement = 0.1D;
            this.uneWood.TabIndex = 49;
            this.uneWood.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneWood.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // unePaper
            // 
            this.unePaper.Location = new System.Drawing.Point(188, 215);
            this.unePaper.MaskInput = "{double:3.2} %";
            this.unePaper.MaxValue = 100;
            this.unePaper.MinValue = 0;
            this.unePaper.Name = "unePaper";
            this.unePaper.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.unePaper.PromptChar = ' ';
            this.unePaper.Size = new System.Drawing.Size(84, 21);
            this.unePaper.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.unePaper.SpinIncrement = 0.1D;
            this.unePaper.TabIndex = 48;
            this.unePaper.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.unePaper.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneOxidationFactor
            // 
            dropDownEditorButton1.Control = this.uddDefaultValues;
            dropDownEditorButton1.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneOxidationFactor.ButtonsRight.Add(dropDownEditorButton1);
            this.uneOxidationFactor.Location = new System.Drawing.Point(188, 159);
            this.uneOxidationFactor.MaskInput = "{double:3.2}";
            this.uneOxidationFactor.MaxValue = 100;
            this.uneOxidationFactor.MinValue = 0;
            this.uneOxidationFactor.Name = "uneOxidationFactor";
            this.uneOxidationFactor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneOxidationFactor.PromptChar = ' ';
            this.uneOxidationFactor.Size = new System.Drawing.Size(84, 21);
            this.uneOxidationFactor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneOxidationFactor.SpinIncrement = 0.1D;
            this.uneOxidationFactor.TabIndex = 47;
            this.uneOxidationFactor.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneOxidationFactor.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneOxidationFactor_BeforeEnterEditMode);
            this.uneOxidationFactor.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneMethanFraction
            // 
            this.uneMethanFraction.Location = new System.Drawing.Point(188, 103);
            this.uneMethanFraction.MaskInput = "{double:1.3}";
            this.uneMethanFraction.MaxValue = 1D;
            this.uneMethanFraction.MinValue = 0;
            this.uneMethanFraction.Name = "uneMethanFraction";
            this.uneMethanFraction.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMethanFraction.PromptChar = ' ';
            this.uneMethanFraction.Size = new System.Drawing.Size(84, 21);
            this.uneMethanFraction.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.uneMethanFraction.SpinIncrement = 0.1D;
            this.uneMethanFraction.TabIndex = 45;
            this.uneMethanFraction.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMethanFraction.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDelayTime
            // 
            this.uneDelayTime.Location = new System.Drawing.Point(188, 75);
            this.uneDelayTime.MaskInput = "nn";
            this.uneDelayTime.MaxValue = 18;
            this.uneDelayTime.MinValue = 2;
            this.uneDelayTime.Name = "uneDelayTime";
            this.uneDelayTime.PromptChar = ' ';
            this.uneDelayTime.Size = new System.Drawing.Size(84, 21);
            this.uneDelayTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.uneDelayTime.SpinIncrement = 1;
            this.uneDelayTime.TabIndex = 44;
            this.uneDelayTime.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDelayTime.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDOCf
            // 
            this.uneDOCf.Location = new System.Drawing.Point(188, 47);
            this.uneDOCf.MaskInput = "{double:1.3}";
            this.uneDOCf.MaxValue = 1D;
            this.uneDOCf.MinValue = 0;
            this.uneDOCf.Name = "uneDOCf";
            this.uneDOCf.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDOCf.PromptChar = ' ';
            this.uneDOCf.Size = new System.Drawing.Size(84, 21);
            this.uneDOCf.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.uneDOCf.SpinIncrement = 0.1D;
            this.uneDOCf.TabIndex = 43;
            this.uneDOCf.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDOCf.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneStarYear
            // 
            this.uneStarYear.Location = new System.Drawing.Point(188, 19);
            this.uneStarYear.MaskInput = "nnnn";
            this.uneStarYear.MaxValue = 3000;
            this.uneStarYear.MinValue = 1900;
            this.uneStarYear.Name = "uneStarYear";
            this.uneStarYear.PromptChar = ' ';
            this.uneStarYear.Size = new System.Drawing.Size(84, 21);
            this.uneStarYear.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.uneStarYear.SpinIncrement = 1;
            this.uneStarYear.TabIndex = 42;
            this.uneStarYear.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneStarYear.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendWoodWaste
            // 
            this.lblLegendWoodWaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendWoodWaste.Location = new System.Drawing.Point(24, 247);
            this.lblLegendWoodWaste.Name = "lblLegendWoodWaste";
            this.lblLegendWoodWaste.Size = new System.Drawing.Size(155, 13);
            this.lblLegendWoodWaste.TabIndex = 41;
            this.lblLegendWoodWaste.Text = "% wood in industrial waste";
            this.lblLegendWoodWaste.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendPaperWaste
            // 
            this.lblLegendPaperWaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendPaperWaste.Location = new System.Drawing.Point(24, 219);
            this.lblLegendPaperWaste.Name = "lblLegendPaperWaste";
            this.lblLegendPaperWaste.Size = new System.Drawing.Size(156, 13);
            this.lblLegendPaperWaste.TabIndex = 39;
            this.lblLegendPaperWaste.Text = "% paper in industrial waste";
            this.lblLegendPaperWaste.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendOxidationFactor
            // 
            this.lblLegendOxidationFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendOxidationFactor.Location = new System.Drawing.Point(6, 163);
            this.lblLegendOxidationFactor.Name = "lblLegendOxidationFactor";
            this.lblLegendOxidationFactor.Size = new System.Drawing.Size(174, 13);
            this.lblLegendOxidationFactor.TabIndex = 37;
            this.lblLegendOxidationFactor.Text = "Oxidation Factor (OX)";
            this.lblLegendOxidationFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendConversionFactor
            // 
            this.lblLegendConversionFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendConversionFactor.Location = new System.Drawing.Point(6, 135);
            this.lblLegendConversionFactor.Name = "lblLegendConversionFactor";
            this.lblLegendConversionFactor.Size = new System.Drawing.Size(174, 13);
            this.lblLegendConversionFactor.TabIndex = 35;
            this.lblLegendConversionFactor.Text = "Conversion Factor, C to CH4";
            this.lblLegendConversionFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendMethanFraction
            // 
            this.lblLegendMethanFraction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMethanFraction.Location = new System.Drawing.Point(6, 99);
            this.lblLegendMethanFraction.Name = "lblLegendMethanFraction";
            this.lblLegendMethanFraction.Size = new System.Drawing.Size(174, 28);
            this.lblLegendMethanFraction.TabIndex = 33;
            this.lblLegendMethanFraction.Text = "Fraction of methane (F) in developed gas";
            this.lblLegendMethanFraction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDelayTime
            // 
            this.lblLegendDelayTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDelayTime.Location = new System.Drawing.Point(6, 79);
            this.lblLegendDelayTime.Name = "lblLegendDelayTime";
            this.lblLegendDelayTime.Size = new System.Drawing.Size(174, 13);
            this.lblLegendDelayTime.TabIndex = 31;
            this.lblLegendDelayTime.Text = "Delay Time (months)";
            this.lblLegendDelayTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDOCFraction
            // 
            this.lblLegendDOCFraction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDOCFraction.Location = new System.Drawing.Point(6, 51);
            this.lblLegendDOCFraction.Name = "lblLegendDOCFraction";
            this.lblLegendDOCFraction.Size = new System.Drawing.Size(174, 13);
            this.lblLegendDOCFraction.TabIndex = 29;
            this.lblLegendDOCFraction.Text = "DOCf (fraction of DOC dissimilated)";
            this.lblLegendDOCFraction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendStartingYear
            // 
            this.lblLegendStartingYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendStartingYear.Location = new System.Drawing.Point(6, 23);
            this.lblLegendStartingYear.Name = "lblLegendStartingYear";
            this.lblLegendStartingYear.Size = new System.Drawing.Size(174, 13);
            this.lblLegendStartingYear.TabIndex = 27;
            this.lblLegendStartingYear.Text = "Starting Year";
            this.lblLegendStartingYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbxMGR
            // 
            this.gbxMGR.Controls.Add(this.uneMgrBulkMsw);
            this.gbxMGR.Controls.Add(this.lblMgrBulkMsw);
            this.gbxMGR.Controls.Add(this.lblLegendMgrUnit);
            this.gbxMGR.Controls.Add(this.uneMgrIndustrialWaste);
            this.gbxMGR.Controls.Add(this.lblLegendMgrIndustrialWaste);
            this.gbxMGR.Controls.Add(this.uneMgrSludge);
            this.gbxMGR.Controls.Add(this.lblLegendMgrSludge);
            this.gbxMGR.Controls.Add(this.uneMgrNappies);
            this.gbxMGR.Controls.Add(this.lblLegendMgrNappies);
            this.gbxMGR.Controls.Add(this.uneMgrTextiles);
            this.gbxMGR.Controls.Add(this.lblLegendMgrTextiles);
            this.gbxMGR.Controls.Add(this.uneMgrWood);
            this.gbxMGR.Controls.Add(this.lblLegendMgrWood);
            this.gbxMGR.Controls.Add(this.uneMgrPaper);
            this.gbxMGR.Controls.Add(this.lblLegendMgrPaper);
            this.gbxMGR.Controls.Add(this.uneMgrGarden);
            this.gbxMGR.Controls.Add(this.lblLegendMgrGarden);
            this.gbxMGR.Controls.Add(this.uneMgrFoodWaste);
            this.gbxMGR.Controls.Add(this.lblLegendMgrFood);
            this.gbxMGR.Location = new System.Drawing.Point(576, 104);
            this.gbxMGR.Name = "gbxMGR";
            this.gbxMGR.Size = new System.Drawing.Size(242, 270);
            this.gbxMGR.TabIndex = 33;
            this.gbxMGR.TabStop = false;
            this.gbxMGR.Text = "Methane generation rate constant (k)";
            // 
            // uneMgrBulkMsw
            // 
            this.uneMgrBulkMsw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton2.Control = this.uddDefaultValues;
            dropDownEditorButton2.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrBulkMsw.ButtonsRight.Add(dropDownEditorButton2);
            this.uneMgrBulkMsw.Location = new System.Drawing.Point(138, 187);
            this.uneMgrBulkMsw.MaskInput = "{double:2.3}";
            this.uneMgrBulkMsw.MaxValue = 32536D;
            this.uneMgrBulkMsw.MinValue = 0;
            this.uneMgrBulkMsw.Name = "uneMgrBulkMsw";
            this.uneMgrBulkMsw.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrBulkMsw.PromptChar = ' ';
            this.uneMgrBulkMsw.Size = new System.Drawing.Size(94, 21);
            this.uneMgrBulkMsw.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrBulkMsw.SpinIncrement = 0.01D;
            this.uneMgrBulkMsw.TabIndex = 60;
            this.uneMgrBulkMsw.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrBulkMsw.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrBulkMsw.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblMgrBulkMsw
            // 
            this.lblMgrBulkMsw.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblMgrBulkMsw.Location = new System.Drawing.Point(6, 191);
            this.lblMgrBulkMsw.Name = "lblMgrBulkMsw";
            this.lblMgrBulkMsw.Size = new System.Drawing.Size(126, 13);
            this.lblMgrBulkMsw.TabIndex = 59;
            this.lblMgrBulkMsw.Text = "Bulk MSW";
            this.lblMgrBulkMsw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendMgrUnit
            // 
            this.lblLegendMgrUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLegendMgrUnit.Location = new System.Drawing.Point(6, 23);
            this.lblLegendMgrUnit.Name = "lblLegendMgrUnit";
            this.lblLegendMgrUnit.Size = new System.Drawing.Size(226, 13);
            this.lblLegendMgrUnit.TabIndex = 58;
            this.lblLegendMgrUnit.Text = "[ 1 / year ]";
            this.lblLegendMgrUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneMgrIndustrialWaste
            // 
            this.uneMgrIndustrialWaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton3.Control = this.uddDefaultValues;
            dropDownEditorButton3.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrIndustrialWaste.ButtonsRight.Add(dropDownEditorButton3);
            this.uneMgrIndustrialWaste.Location = new System.Drawing.Point(138, 243);
            this.uneMgrIndustrialWaste.MaskInput = "{double:2.3}";
            this.uneMgrIndustrialWaste.MaxValue = 32536D;
            this.uneMgrIndustrialWaste.MinValue = 0;
            this.uneMgrIndustrialWaste.Name = "uneMgrIndustrialWaste";
            this.uneMgrIndustrialWaste.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrIndustrialWaste.PromptChar = ' ';
            this.uneMgrIndustrialWaste.Size = new System.Drawing.Size(94, 21);
            this.uneMgrIndustrialWaste.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrIndustrialWaste.SpinIncrement = 0.01D;
            this.uneMgrIndustrialWaste.TabIndex = 57;
            this.uneMgrIndustrialWaste.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrIndustrialWaste.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrIndustrialWaste.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendMgrIndustrialWaste
            // 
            this.lblLegendMgrIndustrialWaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrIndustrialWaste.Location = new System.Drawing.Point(6, 247);
            this.lblLegendMgrIndustrialWaste.Name = "lblLegendMgrIndustrialWaste";
            this.lblLegendMgrIndustrialWaste.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrIndustrialWaste.TabIndex = 41;
            this.lblLegendMgrIndustrialWaste.Text = "Industrial Waste";
            this.lblLegendMgrIndustrialWaste.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneMgrSludge
            // 
            this.uneMgrSludge.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton4.Control = this.uddDefaultValues;
            dropDownEditorButton4.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrSludge.ButtonsRight.Add(dropDownEditorButton4);
            this.uneMgrSludge.Location = new System.Drawing.Point(138, 215);
            this.uneMgrSludge.MaskInput = "{double:2.3}";
            this.uneMgrSludge.MaxValue = 32536D;
            this.uneMgrSludge.MinValue = 0;
            this.uneMgrSludge.Name = "uneMgrSludge";
            this.uneMgrSludge.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrSludge.PromptChar = ' ';
            this.uneMgrSludge.Size = new System.Drawing.Size(94, 21);
            this.uneMgrSludge.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrSludge.SpinIncrement = 0.01D;
            this.uneMgrSludge.TabIndex = 56;
            this.uneMgrSludge.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrSludge.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrSludge.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendMgrSludge
            // 
            this.lblLegendMgrSludge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrSludge.Location = new System.Drawing.Point(6, 219);
            this.lblLegendMgrSludge.Name = "lblLegendMgrSludge";
            this.lblLegendMgrSludge.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrSludge.TabIndex = 39;
            this.lblLegendMgrSludge.Text = "Sewage sludge";
            this.lblLegendMgrSludge.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneMgrNappies
            // 
            this.uneMgrNappies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton5.Control = this.uddDefaultValues;
            dropDownEditorButton5.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrNappies.ButtonsRight.Add(dropDownEditorButton5);
            this.uneMgrNappies.Location = new System.Drawing.Point(138, 187);
            this.uneMgrNappies.MaskInput = "{double:2.3}";
            this.uneMgrNappies.MaxValue = 32536D;
            this.uneMgrNappies.MinValue = 0;
            this.uneMgrNappies.Name = "uneMgrNappies";
            this.uneMgrNappies.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrNappies.PromptChar = ' ';
            this.uneMgrNappies.Size = new System.Drawing.Size(94, 21);
            this.uneMgrNappies.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrNappies.SpinIncrement = 0.01D;
            this.uneMgrNappies.TabIndex = 55;
            this.uneMgrNappies.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrNappies.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            // 
            // lblLegendMgrNappies
            // 
            this.lblLegendMgrNappies.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrNappies.Location = new System.Drawing.Point(6, 191);
            this.lblLegendMgrNappies.Name = "lblLegendMgrNappies";
            this.lblLegendMgrNappies.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrNappies.TabIndex = 37;
            this.lblLegendMgrNappies.Text = "Disposable nappies";
            this.lblLegendMgrNappies.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneMgrTextiles
            // 
            this.uneMgrTextiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton6.Control = this.uddDefaultValues;
            dropDownEditorButton6.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrTextiles.ButtonsRight.Add(dropDownEditorButton6);
            this.uneMgrTextiles.Location = new System.Drawing.Point(138, 159);
            this.uneMgrTextiles.MaskInput = "{double:2.3}";
            this.uneMgrTextiles.MaxValue = 32536D;
            this.uneMgrTextiles.MinValue = 0;
            this.uneMgrTextiles.Name = "uneMgrTextiles";
            this.uneMgrTextiles.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrTextiles.PromptChar = ' ';
            this.uneMgrTextiles.Size = new System.Drawing.Size(94, 21);
            this.uneMgrTextiles.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrTextiles.SpinIncrement = 0.01D;
            this.uneMgrTextiles.TabIndex = 54;
            this.uneMgrTextiles.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrTextiles.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrTextiles.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendMgrTextiles
            // 
            this.lblLegendMgrTextiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrTextiles.Location = new System.Drawing.Point(6, 163);
            this.lblLegendMgrTextiles.Name = "lblLegendMgrTextiles";
            this.lblLegendMgrTextiles.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrTextiles.TabIndex = 35;
            this.lblLegendMgrTextiles.Text = "Textiles";
            this.lblLegendMgrTextiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneMgrWood
            // 
            this.uneMgrWood.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton7.Control = this.uddDefaultValues;
            dropDownEditorButton7.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrWood.ButtonsRight.Add(dropDownEditorButton7);
            this.uneMgrWood.Location = new System.Drawing.Point(138, 131);
            this.uneMgrWood.MaskInput = "{double:2.3}";
            this.uneMgrWood.MaxValue = 32536D;
            this.uneMgrWood.MinValue = 0;
            this.uneMgrWood.Name = "uneMgrWood";
            this.uneMgrWood.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrWood.PromptChar = ' ';
            this.uneMgrWood.Size = new System.Drawing.Size(94, 21);
            this.uneMgrWood.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrWood.SpinIncrement = 0.01D;
            this.uneMgrWood.TabIndex = 53;
            this.uneMgrWood.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrWood.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrWood.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendMgrWood
            // 
            this.lblLegendMgrWood.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrWood.Location = new System.Drawing.Point(6, 135);
            this.lblLegendMgrWood.Name = "lblLegendMgrWood";
            this.lblLegendMgrWood.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrWood.TabIndex = 33;
            this.lblLegendMgrWood.Text = "Wood and straw";
            this.lblLegendMgrWood.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneMgrPaper
            // 
            this.uneMgrPaper.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton8.Control = this.uddDefaultValues;
            dropDownEditorButton8.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrPaper.ButtonsRight.Add(dropDownEditorButton8);
            this.uneMgrPaper.Location = new System.Drawing.Point(138, 103);
            this.uneMgrPaper.MaskInput = "{double:2.3}";
            this.uneMgrPaper.MaxValue = 32536D;
            this.uneMgrPaper.MinValue = 0;
            this.uneMgrPaper.Name = "uneMgrPaper";
            this.uneMgrPaper.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrPaper.PromptChar = ' ';
            this.uneMgrPaper.Size = new System.Drawing.Size(94, 21);
            this.uneMgrPaper.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrPaper.SpinIncrement = 0.01D;
            this.uneMgrPaper.TabIndex = 52;
            this.uneMgrPaper.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrPaper.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrPaper.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendMgrPaper
            // 
            this.lblLegendMgrPaper.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrPaper.Location = new System.Drawing.Point(6, 107);
            this.lblLegendMgrPaper.Name = "lblLegendMgrPaper";
            this.lblLegendMgrPaper.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrPaper.TabIndex = 31;
            this.lblLegendMgrPaper.Text = "Paper";
            this.lblLegendMgrPaper.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneMgrGarden
            // 
            this.uneMgrGarden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton9.Control = this.uddDefaultValues;
            dropDownEditorButton9.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrGarden.ButtonsRight.Add(dropDownEditorButton9);
            this.uneMgrGarden.Location = new System.Drawing.Point(138, 75);
            this.uneMgrGarden.MaskInput = "{double:2.3}";
            this.uneMgrGarden.MaxValue = 32536D;
            this.uneMgrGarden.MinValue = 0;
            this.uneMgrGarden.Name = "uneMgrGarden";
            this.uneMgrGarden.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrGarden.PromptChar = ' ';
            this.uneMgrGarden.Size = new System.Drawing.Size(94, 21);
            this.uneMgrGarden.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrGarden.SpinIncrement = 0.01D;
            this.uneMgrGarden.TabIndex = 51;
            this.uneMgrGarden.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrGarden.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrGarden.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendMgrGarden
            // 
            this.lblLegendMgrGarden.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrGarden.Location = new System.Drawing.Point(6, 79);
            this.lblLegendMgrGarden.Name = "lblLegendMgrGarden";
            this.lblLegendMgrGarden.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrGarden.TabIndex = 29;
            this.lblLegendMgrGarden.Text = "Garden";
            this.lblLegendMgrGarden.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneMgrFoodWaste
            // 
            this.uneMgrFoodWaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton10.Control = this.uddDefaultValues;
            dropDownEditorButton10.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneMgrFoodWaste.ButtonsRight.Add(dropDownEditorButton10);
            this.uneMgrFoodWaste.Location = new System.Drawing.Point(138, 47);
            this.uneMgrFoodWaste.MaskInput = "{double:2.3}";
            this.uneMgrFoodWaste.MaxValue = 32536D;
            this.uneMgrFoodWaste.MinValue = 0;
            this.uneMgrFoodWaste.Name = "uneMgrFoodWaste";
            this.uneMgrFoodWaste.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneMgrFoodWaste.PromptChar = ' ';
            this.uneMgrFoodWaste.Size = new System.Drawing.Size(94, 21);
            this.uneMgrFoodWaste.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneMgrFoodWaste.SpinIncrement = 0.01D;
            this.uneMgrFoodWaste.TabIndex = 50;
            this.uneMgrFoodWaste.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneMgrFoodWaste.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneMgr_BeforeEnterEditMode);
            this.uneMgrFoodWaste.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendMgrFood
            // 
            this.lblLegendMgrFood.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendMgrFood.Location = new System.Drawing.Point(6, 51);
            this.lblLegendMgrFood.Name = "lblLegendMgrFood";
            this.lblLegendMgrFood.Size = new System.Drawing.Size(126, 13);
            this.lblLegendMgrFood.TabIndex = 27;
            this.lblLegendMgrFood.Text = "Food Waste";
            this.lblLegendMgrFood.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendCountry
            // 
            this.lblLegendCountry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCountry.Location = new System.Drawing.Point(18, 16);
            this.lblLegendCountry.Name = "lblLegendCountry";
            this.lblLegendCountry.Size = new System.Drawing.Size(110, 13);
            this.lblLegendCountry.TabIndex = 0;
            this.lblLegendCountry.Text = "Country:";
            this.lblLegendCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCountry
            // 
            this.lblCountry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCountry.Location = new System.Drawing.Point(135, 16);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(157, 13);
            this.lblCountry.TabIndex = 1;
            this.lblCountry.Text = "Not Selected";
            this.lblCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbxDOC
            // 
            this.gbxDOC.Controls.Add(this.uneDocBulkMsw);
            this.gbxDOC.Controls.Add(this.lblDocBulkMsw);
            this.gbxDOC.Controls.Add(this.lblLegendDocUnit);
            this.gbxDOC.Controls.Add(this.uneDocIndustrialWaste);
            this.gbxDOC.Controls.Add(this.uneDocSludge);
            this.gbxDOC.Controls.Add(this.uneDocNappies);
            this.gbxDOC.Controls.Add(this.uneDocTextiles);
            this.gbxDOC.Controls.Add(this.uneDocWood);
            this.gbxDOC.Controls.Add(this.uneDocPaper);
            this.gbxDOC.Controls.Add(this.uneDocGarden);
            this.gbxDOC.Controls.Add(this.uneDocFoodWaste);
            this.gbxDOC.Controls.Add(this.lblLegendDocIndustrialWaste);
            this.gbxDOC.Controls.Add(this.lblLegendDocSludge);
            this.gbxDOC.Controls.Add(this.lblLegendDocNappies);
            this.gbxDOC.Controls.Add(this.lblLegendDocTextiles);
            this.gbxDOC.Controls.Add(this.lblLegendDocWood);
            this.gbxDOC.Controls.Add(this.lblLegendDocPaper);
            this.gbxDOC.Controls.Add(this.lblLegendDocGarden);
            this.gbxDOC.Controls.Add(this.lblLegendDocFood);
            this.gbxDOC.Location = new System.Drawing.Point(302, 104);
            this.gbxDOC.Name = "gbxDOC";
            this.gbxDOC.Size = new System.Drawing.Size(252, 270);
            this.gbxDOC.TabIndex = 8;
            this.gbxDOC.TabStop = false;
            this.gbxDOC.Text = "DOC (Degradable organic carbon)";
            // 
            // uneDocBulkMsw
            // 
            this.uneDocBulkMsw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton11.Control = this.uddDefaultValues;
            dropDownEditorButton11.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocBulkMsw.ButtonsRight.Add(dropDownEditorButton11);
            this.uneDocBulkMsw.Location = new System.Drawing.Point(151, 187);
            this.uneDocBulkMsw.MaskInput = "{double:1.3}";
            this.uneDocBulkMsw.MaxValue = 1D;
            this.uneDocBulkMsw.MinValue = 0;
            this.uneDocBulkMsw.Name = "uneDocBulkMsw";
            this.uneDocBulkMsw.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocBulkMsw.PromptChar = ' ';
            this.uneDocBulkMsw.Size = new System.Drawing.Size(94, 21);
            this.uneDocBulkMsw.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocBulkMsw.SpinIncrement = 0.1D;
            this.uneDocBulkMsw.TabIndex = 61;
            this.uneDocBulkMsw.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocBulkMsw.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocBulkMsw.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            this.uneDocBulkMsw.VisibleChanged += new System.EventHandler(this.une_ValueChanged);
            // 
            // lblDocBulkMsw
            // 
            this.lblDocBulkMsw.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDocBulkMsw.Location = new System.Drawing.Point(9, 191);
            this.lblDocBulkMsw.Name = "lblDocBulkMsw";
            this.lblDocBulkMsw.Size = new System.Drawing.Size(136, 13);
            this.lblDocBulkMsw.TabIndex = 60;
            this.lblDocBulkMsw.Text = "Bulk MSW";
            this.lblDocBulkMsw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocUnit
            // 
            this.lblLegendDocUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLegendDocUnit.Location = new System.Drawing.Point(12, 23);
            this.lblLegendDocUnit.Name = "lblLegendDocUnit";
            this.lblLegendDocUnit.Size = new System.Drawing.Size(236, 13);
            this.lblLegendDocUnit.TabIndex = 59;
            this.lblLegendDocUnit.Text = "[ weight fraction, wet basis ]";
            this.lblLegendDocUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneDocIndustrialWaste
            // 
            this.uneDocIndustrialWaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton12.Control = this.uddDefaultValues;
            dropDownEditorButton12.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocIndustrialWaste.ButtonsRight.Add(dropDownEditorButton12);
            this.uneDocIndustrialWaste.Location = new System.Drawing.Point(151, 243);
            this.uneDocIndustrialWaste.MaskInput = "{double:1.3}";
            this.uneDocIndustrialWaste.MaxValue = 1D;
            this.uneDocIndustrialWaste.MinValue = 0;
            this.uneDocIndustrialWaste.Name = "uneDocIndustrialWaste";
            this.uneDocIndustrialWaste.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocIndustrialWaste.PromptChar = ' ';
            this.uneDocIndustrialWaste.Size = new System.Drawing.Size(94, 21);
            this.uneDocIndustrialWaste.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocIndustrialWaste.SpinIncrement = 0.1D;
            this.uneDocIndustrialWaste.TabIndex = 49;
            this.uneDocIndustrialWaste.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocIndustrialWaste.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocIndustrialWaste.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDocSludge
            // 
            this.uneDocSludge.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton13.Control = this.uddDefaultValues;
            dropDownEditorButton13.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocSludge.ButtonsRight.Add(dropDownEditorButton13);
            this.uneDocSludge.Location = new System.Drawing.Point(151, 215);
            this.uneDocSludge.MaskInput = "{double:1.3}";
            this.uneDocSludge.MaxValue = 1D;
            this.uneDocSludge.MinValue = 0;
            this.uneDocSludge.Name = "uneDocSludge";
            this.uneDocSludge.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocSludge.PromptChar = ' ';
            this.uneDocSludge.Size = new System.Drawing.Size(94, 21);
            this.uneDocSludge.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocSludge.SpinIncrement = 0.1D;
            this.uneDocSludge.TabIndex = 48;
            this.uneDocSludge.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocSludge.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocSludge.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDocNappies
            // 
            this.uneDocNappies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton14.Control = this.uddDefaultValues;
            dropDownEditorButton14.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocNappies.ButtonsRight.Add(dropDownEditorButton14);
            this.uneDocNappies.Location = new System.Drawing.Point(151, 187);
            this.uneDocNappies.MaskInput = "{double:1.3}";
            this.uneDocNappies.MaxValue = 1D;
            this.uneDocNappies.MinValue = 0;
            this.uneDocNappies.Name = "uneDocNappies";
            this.uneDocNappies.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocNappies.PromptChar = ' ';
            this.uneDocNappies.Size = new System.Drawing.Size(94, 21);
            this.uneDocNappies.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocNappies.SpinIncrement = 0.1D;
            this.uneDocNappies.TabIndex = 47;
            this.uneDocNappies.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocNappies.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            // 
            // uneDocTextiles
            // 
            this.uneDocTextiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton15.Control = this.uddDefaultValues;
            dropDownEditorButton15.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocTextiles.ButtonsRight.Add(dropDownEditorButton15);
            this.uneDocTextiles.Location = new System.Drawing.Point(151, 159);
            this.uneDocTextiles.MaskInput = "{double:1.3}";
            this.uneDocTextiles.MaxValue = 1D;
            this.uneDocTextiles.MinValue = 0;
            this.uneDocTextiles.Name = "uneDocTextiles";
            this.uneDocTextiles.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocTextiles.PromptChar = ' ';
            this.uneDocTextiles.Size = new System.Drawing.Size(94, 21);
            this.uneDocTextiles.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocTextiles.SpinIncrement = 0.1D;
            this.uneDocTextiles.TabIndex = 46;
            this.uneDocTextiles.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocTextiles.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocTextiles.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDocWood
            // 
            this.uneDocWood.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton16.Control = this.uddDefaultValues;
            dropDownEditorButton16.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocWood.ButtonsRight.Add(dropDownEditorButton16);
            this.uneDocWood.Location = new System.Drawing.Point(151, 131);
            this.uneDocWood.MaskInput = "{double:1.3}";
            this.uneDocWood.MaxValue = 1D;
            this.uneDocWood.MinValue = 0;
            this.uneDocWood.Name = "uneDocWood";
            this.uneDocWood.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocWood.PromptChar = ' ';
            this.uneDocWood.Size = new System.Drawing.Size(94, 21);
            this.uneDocWood.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocWood.SpinIncrement = 0.1D;
            this.uneDocWood.TabIndex = 45;
            this.uneDocWood.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocWood.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocWood.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDocPaper
            // 
            this.uneDocPaper.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton17.Control = this.uddDefaultValues;
            dropDownEditorButton17.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocPaper.ButtonsRight.Add(dropDownEditorButton17);
            this.uneDocPaper.Location = new System.Drawing.Point(151, 103);
            this.uneDocPaper.MaskInput = "{double:1.3}";
            this.uneDocPaper.MaxValue = 1D;
            this.uneDocPaper.MinValue = 0;
            this.uneDocPaper.Name = "uneDocPaper";
            this.uneDocPaper.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocPaper.PromptChar = ' ';
            this.uneDocPaper.Size = new System.Drawing.Size(94, 21);
            this.uneDocPaper.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocPaper.SpinIncrement = 0.1D;
            this.uneDocPaper.TabIndex = 44;
            this.uneDocPaper.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocPaper.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocPaper.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDocGarden
            // 
            this.uneDocGarden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton18.Control = this.uddDefaultValues;
            dropDownEditorButton18.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocGarden.ButtonsRight.Add(dropDownEditorButton18);
            this.uneDocGarden.Location = new System.Drawing.Point(151, 75);
            this.uneDocGarden.MaskInput = "{double:1.3}";
            this.uneDocGarden.MaxValue = 1D;
            this.uneDocGarden.MinValue = 0;
            this.uneDocGarden.Name = "uneDocGarden";
            this.uneDocGarden.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocGarden.PromptChar = ' ';
            this.uneDocGarden.Size = new System.Drawing.Size(94, 21);
            this.uneDocGarden.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocGarden.SpinIncrement = 0.1D;
            this.uneDocGarden.TabIndex = 43;
            this.uneDocGarden.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocGarden.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocGarden.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // uneDocFoodWaste
            // 
            this.uneDocFoodWaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton19.Control = this.uddDefaultValues;
            dropDownEditorButton19.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneDocFoodWaste.ButtonsRight.Add(dropDownEditorButton19);
            this.uneDocFoodWaste.Location = new System.Drawing.Point(151, 47);
            this.uneDocFoodWaste.MaskInput = "{double:1.3}";
            this.uneDocFoodWaste.MaxValue = 1D;
            this.uneDocFoodWaste.MinValue = 0;
            this.uneDocFoodWaste.Name = "uneDocFoodWaste";
            this.uneDocFoodWaste.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneDocFoodWaste.PromptChar = ' ';
            this.uneDocFoodWaste.Size = new System.Drawing.Size(94, 21);
            this.uneDocFoodWaste.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnFocus;
            this.uneDocFoodWaste.SpinIncrement = 0.1D;
            this.uneDocFoodWaste.TabIndex = 42;
            this.uneDocFoodWaste.ValueChanged += new System.EventHandler(this.une_ValueChanged);
            this.uneDocFoodWaste.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneDocs_BeforeEnterEditMode);
            this.uneDocFoodWaste.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.une_ValidationError);
            // 
            // lblLegendDocIndustrialWaste
            // 
            this.lblLegendDocIndustrialWaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocIndustrialWaste.Location = new System.Drawing.Point(9, 247);
            this.lblLegendDocIndustrialWaste.Name = "lblLegendDocIndustrialWaste";
            this.lblLegendDocIndustrialWaste.Size = new System.Drawing.Size(136, 13);
            this.lblLegendDocIndustrialWaste.TabIndex = 41;
            this.lblLegendDocIndustrialWaste.Text = "Industrial Waste";
            this.lblLegendDocIndustrialWaste.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocSludge
            // 
            this.lblLegendDocSludge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocSludge.Location = new System.Drawing.Point(9, 219);
            this.lblLegendDocSludge.Name = "lblLegendDocSludge";
            this.lblLegendDocSludge.Size = new System.Drawing.Size(136, 13);
            this.lblLegendDocSludge.TabIndex = 39;
            this.lblLegendDocSludge.Text = "Sewage sludge";
            this.lblLegendDocSludge.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocNappies
            // 
            this.lblLegendDocNappies.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocNappies.Location = new System.Drawing.Point(9, 191);
            this.lblLegendDocNappies.Name = "lblLegendDocNappies";
            this.lblLegendDocNappies.Size = new System.Drawing.Size(108, 13);
            this.lblLegendDocNappies.TabIndex = 37;
            this.lblLegendDocNappies.Text = "Disposable nappies";
            this.lblLegendDocNappies.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocTextiles
            // 
            this.lblLegendDocTextiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocTextiles.Location = new System.Drawing.Point(9, 163);
            this.lblLegendDocTextiles.Name = "lblLegendDocTextiles";
            this.lblLegendDocTextiles.Size = new System.Drawing.Size(136, 13);
            this.lblLegendDocTextiles.TabIndex = 35;
            this.lblLegendDocTextiles.Text = "Textiles";
            this.lblLegendDocTextiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocWood
            // 
            this.lblLegendDocWood.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocWood.Location = new System.Drawing.Point(9, 135);
            this.lblLegendDocWood.Name = "lblLegendDocWood";
            this.lblLegendDocWood.Size = new System.Drawing.Size(136, 13);
            this.lblLegendDocWood.TabIndex = 33;
            this.lblLegendDocWood.Text = "Wood and straw";
            this.lblLegendDocWood.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocPaper
            // 
            this.lblLegendDocPaper.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocPaper.Location = new System.Drawing.Point(9, 107);
            this.lblLegendDocPaper.Name = "lblLegendDocPaper";
            this.lblLegendDocPaper.Size = new System.Drawing.Size(136, 13);
            this.lblLegendDocPaper.TabIndex = 31;
            this.lblLegendDocPaper.Text = "Paper";
            this.lblLegendDocPaper.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocGarden
            // 
            this.lblLegendDocGarden.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocGarden.Location = new System.Drawing.Point(9, 79);
            this.lblLegendDocGarden.Name = "lblLegendDocGarden";
            this.lblLegendDocGarden.Size = new System.Drawing.Size(136, 13);
            this.lblLegendDocGarden.TabIndex = 29;
            this.lblLegendDocGarden.Text = "Garden";
            this.lblLegendDocGarden.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendDocFood
            // 
            this.lblLegendDocFood.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendDocFood.Location = new System.Drawing.Point(9, 51);
            this.lblLegendDocFood.Name = "lblLegendDocFood";
            this.lblLegendDocFood.Size = new System.Drawing.Size(136, 13);
            this.lblLegendDocFood.TabIndex = 27;
            this.lblLegendDocFood.Text = "Food Waste";
            this.lblLegendDocFood.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendRegion
            // 
            this.lblLegendRegion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendRegion.Location = new System.Drawing.Point(18, 39);
            this.lblLegendRegion.Name = "lblLegendRegion";
            this.lblLegendRegion.Size = new System.Drawing.Size(110, 13);
            this.lblLegendRegion.TabIndex = 2;
            this.lblLegendRegion.Text = "Region:";
            this.lblLegendRegion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLegendActivityData
            // 
            this.lblLegendActivityData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLegendActivityData.Location = new System.Drawing.Point(12, 408);
            this.lblLegendActivityData.Name = "lblLegendActivityData";
            this.lblLegendActivityData.Size = new System.Drawing.Size(806, 37);
            this.lblLegendActivityData.TabIndex = 60;
            this.lblLegendActivityData.Text = resources.GetString("lblLegendActivityData.Text");
            // 
            // lblLegendApproach
            // 
            this.lblLegendApproach.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLegendApproach.Location = new System.Drawing.Point(12, 378);
            this.lblLegendApproach.Name = "lblLegendApproach";
            this.lblLegendApproach.Size = new System.Drawing.Size(806, 36);
            this.lblLegendApproach.TabIndex = 59;
            this.lblLegendApproach.Text = resources.GetString("lblLegendApproach.Text");
            // 
            // ucTP4A1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxParameters);
            this.Name = "ucTP4A1";
            this.Size = new System.Drawing.Size(830, 494);
            this.Load += new System.EventHandler(this.uc_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uddDefaultValues)).EndInit();
            this.gbxParameters.ResumeLayout(false);
            this.gbxParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxRegions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxClimateZone)).EndInit();
            this.gbxCommon.ResumeLayout(false);
            this.gbxCommon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneWood)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.unePaper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneOxidationFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMethanFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDelayTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDOCf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneStarYear)).EndInit();
            this.gbxMGR.ResumeLayout(false);
            this.gbxMGR.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrBulkMsw)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrIndustrialWaste)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrSludge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrNappies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrTextiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrWood)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrPaper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrGarden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneMgrFoodWaste)).EndInit();
            this.gbxDOC.ResumeLayout(false);
            this.gbxDOC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocBulkMsw)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocIndustrialWaste)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocSludge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocNappies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocTextiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocWood)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocPaper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocGarden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDocFoodWaste)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxParameters;
        private System.Windows.Forms.Label lblLegendCountry;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.GroupBox gbxDOC;
        private System.Windows.Forms.Label lblLegendRegion;
        private System.Windows.Forms.Label lblLegendDocIndustrialWaste;
        private System.Windows.Forms.Label lblLegendDocSludge;
        private System.Windows.Forms.Label lblLegendDocNappies;
        private System.Windows.Forms.Label lblLegendDocTextiles;
        private System.Windows.Forms.Label lblLegendDocWood;
        private System.Windows.Forms.Label lblLegendDocPaper;
        private System.Windows.Forms.Label lblLegendDocGarden;
        private System.Windows.Forms.Label lblLegendDocFood;
        private System.Windows.Forms.GroupBox gbxMGR;
        private System.Windows.Forms.Label lblLegendMgrIndustrialWaste;
        private System.Windows.Forms.Label lblLegendMgrSludge;
        private System.Windows.Forms.Label lblLegendMgrNappies;
        private System.Windows.Forms.Label lblLegendMgrTextiles;
        private System.Windows.Forms.Label lblLegendMgrWood;
        private System.Windows.Forms.Label lblLegendMgrPaper;
        private System.Windows.Forms.Label lblLegendMgrGarden;
        private System.Windows.Forms.Label lblLegendMgrFood;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocFoodWaste;
        private Infragistics.Win.UltraWinGrid.UltraDropDown uddDefaultValues;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocIndustrialWaste;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocSludge;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocNappies;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocTextiles;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocWood;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocPaper;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocGarden;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrIndustrialWaste;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrSludge;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrNappies;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrTextiles;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrWood;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrPaper;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrGarden;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrFoodWaste;
        private System.Windows.Forms.GroupBox gbxCommon;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneWood;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor unePaper;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneOxidationFactor;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMethanFraction;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDelayTime;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDOCf;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneStarYear;
        private System.Windows.Forms.Label lblLegendWoodWaste;
        private System.Windows.Forms.Label lblLegendPaperWaste;
        private System.Windows.Forms.Label lblLegendOxidationFactor;
        private System.Windows.Forms.Label lblLegendConversionFactor;
        private System.Windows.Forms.Label lblLegendMethanFraction;
        private System.Windows.Forms.Label lblLegendDelayTime;
        private System.Windows.Forms.Label lblLegendDOCFraction;
        private System.Windows.Forms.Label lblLegendStartingYear;
        private System.Windows.Forms.Label lblLegendParamtersCarbonStorage;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnResetData;
        private Infragistics.Win.UltraWinGrid.UltraCombo uCbxRegions;
        private System.Windows.Forms.Label lblLegendClimateZone;
        private Infragistics.Win.UltraWinGrid.UltraCombo uCbxClimateZone;
        private System.Windows.Forms.Label lblLegendMgrUnit;
        private System.Windows.Forms.Label lblLegendDocUnit;
        private System.Windows.Forms.Label lblApproach;
        private System.Windows.Forms.ComboBox cbxApproach;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneDocBulkMsw;
        private System.Windows.Forms.Label lblDocBulkMsw;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneMgrBulkMsw;
        private System.Windows.Forms.Label lblMgrBulkMsw;
        private System.Windows.Forms.ComboBox cbxActivityData;
        private System.Windows.Forms.Label lblActivityData;
        private System.Windows.Forms.Label lblLegendApproach;
        private System.Windows.Forms.Label lblLegendActivityData;
        private System.Windows.Forms.Button btnUncertainties;
        private System.Windows.Forms.TextBox txtConversionFactor;
    }
}
