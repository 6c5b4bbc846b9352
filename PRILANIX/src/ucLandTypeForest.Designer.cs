namespace PRILANIX
{
    partial class ucLandTypeForest
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton7 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton12 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton13 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance86 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance90 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance101 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance103 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance104 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance105 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance114 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance115 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance116 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance117 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance118 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance119 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance120 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance121 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance122 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance123 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance125 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance126 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance127 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance128 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance130 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance131 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance132 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance133 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance134 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance135 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance136 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance137 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance138 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100136 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100137 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100138 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100145 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100146 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100147 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100148 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100149 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100150 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100151 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100152 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100153 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100155 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100156 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100157 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100158 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100160 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100161 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100162 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100163 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100164 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100165 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100166 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100167 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100168 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton100169 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton100170 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton100171 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton100172 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton100173 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.Misc.ValidationGroup validationGroup100003 = new Infragistics.Win.Misc.ValidationGroup("vgForest");
            this.uddDataList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblEcosystemType = new System.Windows.Forms.Label();
            this.lblAgeClass = new System.Windows.Forms.Label();
            this.gbxLandTypeData = new System.Windows.Forms.GroupBox();
            this.uneLitter = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLitter = new System.Windows.Forms.Label();
            this.lblLandUse = new System.Windows.Forms.Label();
            this.uneInput = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneTillage = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblManagement = new System.Windows.Forms.Label();
            this.lblInput = new System.Windows.Forms.Label();
            this.uneLandUse = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblRelativeStockChangeFactor = new System.Windows.Forms.Label();
            this.uneAboveGroundGrowthBiomass = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblAboveGroundGrowthBiomass = new System.Windows.Forms.Label();
            this.rbtnPlantation = new System.Windows.Forms.RadioButton();
            this.rbtnNaturalForest = new System.Windows.Forms.RadioButton();
            this.uneReferenceCarbonStock = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblReferenceCarbonStock = new System.Windows.Forms.Label();
            this.uCbxGrowingStockLevel = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.uCbxAgeClass = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.uCbxForestType = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.uCbxContinentType = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.uCbxEcosystemType = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.lblContinentType = new System.Windows.Forms.Label();
            this.uneAboveGroundBiomass = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblAboveGroundBiomass = new System.Windows.Forms.Label();
            this.uneEF = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEF = new System.Windows.Forms.Label();
            this.uneBCEF = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBCEF = new System.Windows.Forms.Label();
            this.uneRatio = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblRatio = new System.Windows.Forms.Label();
            this.uneCarbonFraction = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFraction = new System.Windows.Forms.Label();
            this.lblGrowingStockLevel = new System.Windows.Forms.Label();
            this.lblForestType = new System.Windows.Forms.Label();
            this.uvForest = new Infragistics.Win.Misc.UltraValidator(this.components);
            this.lblAbandoned = new System.Windows.Forms.Label();
            this.cbxAbandoned = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).BeginInit();
            this.gbxLandTypeData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneLitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAboveGroundGrowthBiomass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxGrowingStockLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxAgeClass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxForestType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxContinentType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxEcosystemType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAboveGroundBiomass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBCEF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvForest)).BeginInit();
            this.SuspendLayout();
            // 
            // uddDataList
            // 
            this.uddDataList.CausesValidation = false;
            appearance.BackColor = System.Drawing.Color.White;
            this.uddDataList.DisplayLayout.Appearance = appearance;
            this.uddDataList.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.uddDataList.DisplayLayout.CaptionAppearance = appearance2;
            this.uddDataList.DisplayLayout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            this.uddDataList.DisplayLayout.GroupByBox.Hidden = true;
            this.uddDataList.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.uddDataList.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.uddDataList.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.uddDataList.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            this.uddDataList.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.None;
            this.uddDataList.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.uddDataList.DisplayLayout.Override.CardAreaAppearance = appearance3;
            this.uddDataList.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.uddDataList.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
            this.uddDataList.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uddDataList.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.uddDataList.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.uddDataList.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uddDataList.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.uddDataList.Location = new System.Drawing.Point(3, 227);
            this.uddDataList.Name = "uddDataList";
            this.uddDataList.Size = new System.Drawing.Size(643, 353);
            this.uddDataList.TabIndex = 62;
            this.uddDataList.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.uddDataList.Visible = false;
            this.uddDataList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddDataList_InitializeLayout);
            this.uddDataList.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.uddDataList_AfterSelectChange);
            // 
            // lblEcosystemType
            // 
            this.lblEcosystemType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEcosystemType.Location = new System.Drawing.Point(11, 22);
            this.lblEcosystemType.Name = "lblEcosystemType";
            this.lblEcosystemType.Size = new System.Drawing.Size(146, 22);
            this.lblEcosystemType.TabIndex = 27;
            this.lblEcosystemType.Text = "Ecosystem type";
            // 
            // lblAgeClass
            // 
            this.lblAgeClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAgeClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAgeClass.Location = new System.Drawing.Point(432, 51);
            this.lblAgeClass.Name = "lblAgeClass";
            this.lblAgeClass.Size = new System.Drawing.Size(158, 22);
            this.lblAgeClass.TabIndex = 36;
            this.lblAgeClass.Text = "Age class";
            this.lblAgeClass.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // gbxLandTypeData
            // 
            this.gbxLandTypeData.Controls.Add(this.cbxAbandoned);
            this.gbxLandTypeData.Controls.Add(this.lblAbandoned);
            this.gbxLandTypeData.Controls.Add(this.uneLitter);
            this.gbxLandTypeData.Controls.Add(this.lblLitter);
            this.gbxLandTypeData.Controls.Add(this.lblLandUse);
            this.gbxLandTypeData.Controls.Add(this.uneInput);
            this.gbxLandTypeData.Controls.Add(this.uneTillage);
            this.gbxLandTypeData.Controls.Add(this.lblManagement);
            this.gbxLandTypeData.Controls.Add(this.lblInput);
            this.gbxLandTypeData.Controls.Add(this.uneLandUse);
            this.gbxLandTypeData.Controls.Add(this.lblRelativeStockChangeFactor);
            this.gbxLandTypeData.Controls.Add(this.uneAboveGroundGrowthBiomass);
            this.gbxLandTypeData.Controls.Add(this.lblAboveGroundGrowthBiomass);
            this.gbxLandTypeData.Controls.Add(this.rbtnPlantation);
            this.gbxLandTypeData.Controls.Add(this.rbtnNaturalForest);
            this.gbxLandTypeData.Controls.Add(this.uneReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.lblReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.uCbxGrowingStockLevel);
            this.gbxLandTypeData.Controls.Add(this.uCbxAgeClass);
            this.gbxLandTypeData.Controls.Add(this.uCbxForestType);
            this.gbxLandTypeData.Controls.Add(this.uCbxContinentType);
            this.gbxLandTypeData.Controls.Add(this.uCbxEcosystemType);
            this.gbxLandTypeData.Controls.Add(this.lblContinentType);
            this.gbxLandTypeData.Controls.Add(this.uneAboveGroundBiomass);
            this.gbxLandTypeData.Controls.Add(this.lblAboveGroundBiomass);
            this.gbxLandTypeData.Controls.Add(this.uneEF);
            this.gbxLandTypeData.Controls.Add(this.lblEF);
            this.gbxLandTypeData.Controls.Add(this.uneBCEF);
            this.gbxLandTypeData.Controls.Add(this.lblBCEF);
            this.gbxLandTypeData.Controls.Add(this.uneRatio);
            this.gbxLandTypeData.Controls.Add(this.lblRatio);
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFraction);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFraction);
            this.gbxLandTypeData.Controls.Add(this.lblGrowingStockLevel);
            this.gbxLandTypeData.Controls.Add(this.lblForestType);
            this.gbxLandTypeData.Controls.Add(this.lblAgeClass);
            this.gbxLandTypeData.Controls.Add(this.lblEcosystemType);
            this.gbxLandTypeData.Controls.Add(this.uddDataList);
            this.gbxLandTypeData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxLandTypeData.Location = new System.Drawing.Point(0, 0);
            this.gbxLandTypeData.Name = "gbxLandTypeData";
            this.gbxLandTypeData.Size = new System.Drawing.Size(803, 583);
            this.gbxLandTypeData.TabIndex = 37;
            this.gbxLandTypeData.TabStop = false;
            this.gbxLandTypeData.Text = "Forest Land Data";
            // 
            // uneLitter
            // 
            this.uneLitter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton7.Control = this.uddDataList;
            dropDownEditorButton7.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneLitter.ButtonsRight.Add(dropDownEditorButton7);
            this.uneLitter.Location = new System.Drawing.Point(598, 332);
            this.uneLitter.MaskInput = "{double:6.3}";
            this.uneLitter.MaxValue = 100000;
            this.uneLitter.MinValue = 0;
            this.uneLitter.Name = "uneLitter";
            this.uneLitter.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneLitter.PromptChar = ' ';
            this.uneLitter.Size = new System.Drawing.Size(180, 21);
            this.uneLitter.TabIndex = 91;
            this.uvForest.GetValidationSettings(this.uneLitter).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneLitter).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneLitter).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneLitter).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneLitter.ValueChanged += new System.EventHandler(this.uneLitter_ValueChanged);
            this.uneLitter.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneLitter_BeforeEnterEditMode);
            // 
            // lblLitter
            // 
            this.lblLitter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLitter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLitter.Location = new System.Drawing.Point(14, 332);
            this.lblLitter.Name = "lblLitter";
            this.lblLitter.Size = new System.Drawing.Size(576, 22);
            this.lblLitter.TabIndex = 90;
            this.lblLitter.Text = "Litter carbon stocks of mature forests";
            this.lblLitter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLandUse
            // 
            this.lblLandUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLandUse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLandUse.Location = new System.Drawing.Point(14, 403);
            this.lblLandUse.Name = "lblLandUse";
            this.lblLandUse.Size = new System.Drawing.Size(576, 22);
            this.lblLandUse.TabIndex = 89;
            this.lblLandUse.Text = "Land use (FLU)";
            this.lblLandUse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneInput
            // 
            this.uneInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneInput.Location = new System.Drawing.Point(598, 456);
            this.uneInput.MaskInput = "{double:6.3}";
            this.uneInput.MaxValue = 100000;
            this.uneInput.MinValue = 0;
            this.uneInput.Name = "uneInput";
            this.uneInput.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneInput.PromptChar = ' ';
            this.uneInput.Size = new System.Drawing.Size(82, 21);
            this.uneInput.TabIndex = 88;
            this.uvForest.GetValidationSettings(this.uneInput).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvForest.GetValidationSettings(this.uneInput).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneInput).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneInput.ValueChanged += new System.EventHandler(this.uneInput_ValueChanged);
            // 
            // uneTillage
            // 
            this.uneTillage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneTillage.Location = new System.Drawing.Point(598, 430);
            this.uneTillage.MaskInput = "{double:6.3}";
            this.uneTillage.MaxValue = 100000;
            this.uneTillage.MinValue = 0;
            this.uneTillage.Name = "uneTillage";
            this.uneTillage.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneTillage.PromptChar = ' ';
            this.uneTillage.Size = new System.Drawing.Size(82, 21);
            this.uneTillage.TabIndex = 87;
            this.uvForest.GetValidationSettings(this.uneTillage).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvForest.GetValidationSettings(this.uneTillage).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneTillage).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneTillage.ValueChanged += new System.EventHandler(this.uneTillage_ValueChanged);
            // 
            // lblManagement
            // 
            this.lblManagement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblManagement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblManagement.Location = new System.Drawing.Point(14, 430);
            this.lblManagement.Name = "lblManagement";
            this.lblManagement.Size = new System.Drawing.Size(576, 22);
            this.lblManagement.TabIndex = 86;
            this.lblManagement.Text = "Management (FMG)";
            this.lblManagement.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInput
            // 
            this.lblInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblInput.Location = new System.Drawing.Point(14, 456);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(576, 22);
            this.lblInput.TabIndex = 85;
            this.lblInput.Text = "Input (FI)";
            this.lblInput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneLandUse
            // 
            this.uneLandUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneLandUse.Location = new System.Drawing.Point(598, 403);
            this.uneLandUse.MaskInput = "{double:6.3}";
            this.uneLandUse.MaxValue = 100000;
            this.uneLandUse.MinValue = 0;
            this.uneLandUse.Name = "uneLandUse";
            this.uneLandUse.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneLandUse.PromptChar = ' ';
            this.uneLandUse.Size = new System.Drawing.Size(82, 21);
            this.uneLandUse.TabIndex = 84;
            this.uvForest.GetValidationSettings(this.uneLandUse).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvForest.GetValidationSettings(this.uneLandUse).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneLandUse).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneLandUse.ValueChanged += new System.EventHandler(this.uneLandUse_ValueChanged);
            this.uneLandUse.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneLandUse_BeforeEnterEditMode);
            // 
            // lblRelativeStockChangeFactor
            // 
            this.lblRelativeStockChangeFactor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRelativeStockChangeFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblRelativeStockChangeFactor.Location = new System.Drawing.Point(14, 385);
            this.lblRelativeStockChangeFactor.Name = "lblRelativeStockChangeFactor";
            this.lblRelativeStockChangeFactor.Size = new System.Drawing.Size(576, 22);
            this.lblRelativeStockChangeFactor.TabIndex = 83;
            this.lblRelativeStockChangeFactor.Text = "Relative stock change factor";
            this.lblRelativeStockChangeFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneAboveGroundGrowthBiomass
            // 
            this.uneAboveGroundGrowthBiomass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton12.Control = this.uddDataList;
            dropDownEditorButton12.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneAboveGroundGrowthBiomass.ButtonsRight.Add(dropDownEditorButton12);
            this.uneAboveGroundGrowthBiomass.Location = new System.Drawing.Point(598, 271);
            this.uneAboveGroundGrowthBiomass.MaskInput = "{double:6.3}";
            this.uneAboveGroundGrowthBiomass.MaxValue = 100000;
            this.uneAboveGroundGrowthBiomass.MinValue = 0;
            this.uneAboveGroundGrowthBiomass.Name = "uneAboveGroundGrowthBiomass";
            this.uneAboveGroundGrowthBiomass.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneAboveGroundGrowthBiomass.PromptChar = ' ';
            this.uneAboveGroundGrowthBiomass.Size = new System.Drawing.Size(180, 21);
            this.uneAboveGroundGrowthBiomass.TabIndex = 68;
            this.uvForest.GetValidationSettings(this.uneAboveGroundGrowthBiomass).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneAboveGroundGrowthBiomass).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneAboveGroundGrowthBiomass).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneAboveGroundGrowthBiomass).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneAboveGroundGrowthBiomass.ValueChanged += new System.EventHandler(this.uneAboveGroundGrowthBiomass_ValueChanged);
            this.uneAboveGroundGrowthBiomass.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneAboveGroundGrowthBiomass_BeforeEnterEditMode);
            // 
            // lblAboveGroundGrowthBiomass
            // 
            this.lblAboveGroundGrowthBiomass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAboveGroundGrowthBiomass.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAboveGroundGrowthBiomass.Location = new System.Drawing.Point(14, 271);
            this.lblAboveGroundGrowthBiomass.Name = "lblAboveGroundGrowthBiomass";
            this.lblAboveGroundGrowthBiomass.Size = new System.Drawing.Size(576, 22);
            this.lblAboveGroundGrowthBiomass.TabIndex = 67;
            this.lblAboveGroundGrowthBiomass.Text = "Above-ground biomass growth in plantation/natural forests";
            this.lblAboveGroundGrowthBiomass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbtnPlantation
            // 
            this.rbtnPlantation.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbtnPlantation.Location = new System.Drawing.Point(14, 105);
            this.rbtnPlantation.Name = "rbtnPlantation";
            this.rbtnPlantation.Size = new System.Drawing.Size(163, 23);
            this.rbtnPlantation.TabIndex = 66;
            this.rbtnPlantation.Text = "Plantation";
            this.rbtnPlantation.UseVisualStyleBackColor = true;
            this.rbtnPlantation.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtnNaturalForest
            // 
            this.rbtnNaturalForest.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbtnNaturalForest.Checked = true;
            this.rbtnNaturalForest.Location = new System.Drawing.Point(14, 79);
            this.rbtnNaturalForest.Name = "rbtnNaturalForest";
            this.rbtnNaturalForest.Size = new System.Drawing.Size(163, 23);
            this.rbtnNaturalForest.TabIndex = 65;
            this.rbtnNaturalForest.TabStop = true;
            this.rbtnNaturalForest.Text = "Natural forest";
            this.rbtnNaturalForest.UseVisualStyleBackColor = true;
            this.rbtnNaturalForest.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // uneReferenceCarbonStock
            // 
            this.uneReferenceCarbonStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton13.Control = this.uddDataList;
            dropDownEditorButton13.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneReferenceCarbonStock.ButtonsRight.Add(dropDownEditorButton13);
            this.uneReferenceCarbonStock.Location = new System.Drawing.Point(598, 301);
            this.uneReferenceCarbonStock.MaskInput = "{double:6.3}";
            this.uneReferenceCarbonStock.MaxValue = 100000;
            this.uneReferenceCarbonStock.MinValue = 0;
            this.uneReferenceCarbonStock.Name = "uneReferenceCarbonStock";
            this.uneReferenceCarbonStock.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneReferenceCarbonStock.PromptChar = ' ';
            this.uneReferenceCarbonStock.Size = new System.Drawing.Size(180, 21);
            this.uneReferenceCarbonStock.TabIndex = 64;
            this.uvForest.GetValidationSettings(this.uneReferenceCarbonStock).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneReferenceCarbonStock).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneReferenceCarbonStock).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneReferenceCarbonStock).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneReferenceCarbonStock.ValueChanged += new System.EventHandler(this.uneReferenceCarbonStock_ValueChanged);
            this.uneReferenceCarbonStock.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneReferenceCarbonStock_BeforeEnterEditMode);
            // 
            // lblReferenceCarbonStock
            // 
            this.lblReferenceCarbonStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReferenceCarbonStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblReferenceCarbonStock.Location = new System.Drawing.Point(14, 301);
            this.lblReferenceCarbonStock.Name = "lblReferenceCarbonStock";
            this.lblReferenceCarbonStock.Size = new System.Drawing.Size(576, 22);
            this.lblReferenceCarbonStock.TabIndex = 63;
            this.lblReferenceCarbonStock.Text = "Reference carbon stock";
            this.lblReferenceCarbonStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uCbxGrowingStockLevel
            // 
            this.uCbxGrowingStockLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uCbxGrowingStockLevel.CheckedListSettings.CheckStateMember = "";
            appearance76.BackColor = System.Drawing.SystemColors.Window;
            appearance76.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxGrowingStockLevel.DisplayLayout.Appearance = appearance76;
            this.uCbxGrowingStockLevel.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxGrowingStockLevel.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance86.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance86.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance86.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance86.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxGrowingStockLevel.DisplayLayout.GroupByBox.Appearance = appearance86;
            appearance87.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxGrowingStockLevel.DisplayLayout.GroupByBox.BandLabelAppearance = appearance87;
            this.uCbxGrowingStockLevel.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance88.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance88.BackColor2 = System.Drawing.SystemColors.Control;
            appearance88.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance88.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxGrowingStockLevel.DisplayLayout.GroupByBox.PromptAppearance = appearance88;
            this.uCbxGrowingStockLevel.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxGrowingStockLevel.DisplayLayout.MaxRowScrollRegions = 1;
            appearance89.BackColor = System.Drawing.SystemColors.Window;
            appearance89.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.ActiveCellAppearance = appearance89;
            appearance90.BackColor = System.Drawing.SystemColors.Highlight;
            appearance90.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.ActiveRowAppearance = appearance90;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance91.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.CardAreaAppearance = appearance91;
            appearance92.BorderColor = System.Drawing.Color.Silver;
            appearance92.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.CellAppearance = appearance92;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.CellPadding = 0;
            appearance93.BackColor = System.Drawing.SystemColors.Control;
            appearance93.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance93.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance93.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance93.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.GroupByRowAppearance = appearance93;
            appearance94.TextHAlignAsString = "Left";
            this.uCbxGrowingStockLevel.DisplayLayout.Override.HeaderAppearance = appearance94;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance96.BackColor = System.Drawing.SystemColors.Window;
            appearance96.BorderColor = System.Drawing.Color.Silver;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.RowAppearance = appearance96;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance97.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxGrowingStockLevel.DisplayLayout.Override.TemplateAddRowAppearance = appearance97;
            this.uCbxGrowingStockLevel.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uCbxGrowingStockLevel.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxGrowingStockLevel.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxGrowingStockLevel.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxGrowingStockLevel.Location = new System.Drawing.Point(598, 77);
            this.uCbxGrowingStockLevel.Name = "uCbxGrowingStockLevel";
            this.uCbxGrowingStockLevel.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxGrowingStockLevel.Size = new System.Drawing.Size(180, 22);
            this.uCbxGrowingStockLevel.TabIndex = 61;
            this.uvForest.GetValidationSettings(this.uCbxGrowingStockLevel).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uCbxGrowingStockLevel).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uCbxGrowingStockLevel).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uCbxGrowingStockLevel).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uCbxGrowingStockLevel.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uCbxGrowingStockLevel_InitializeLayout);
            // 
            // uCbxAgeClass
            // 
            this.uCbxAgeClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uCbxAgeClass.CheckedListSettings.CheckStateMember = "";
            appearance98.BackColor = System.Drawing.SystemColors.Window;
            appearance98.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxAgeClass.DisplayLayout.Appearance = appearance98;
            this.uCbxAgeClass.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxAgeClass.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance99.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance99.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance99.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance99.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxAgeClass.DisplayLayout.GroupByBox.Appearance = appearance99;
            appearance100.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxAgeClass.DisplayLayout.GroupByBox.BandLabelAppearance = appearance100;
            this.uCbxAgeClass.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance101.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance101.BackColor2 = System.Drawing.SystemColors.Control;
            appearance101.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance101.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxAgeClass.DisplayLayout.GroupByBox.PromptAppearance = appearance101;
            this.uCbxAgeClass.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxAgeClass.DisplayLayout.MaxRowScrollRegions = 1;
            appearance103.BackColor = System.Drawing.SystemColors.Window;
            appearance103.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxAgeClass.DisplayLayout.Override.ActiveCellAppearance = appearance103;
            appearance104.BackColor = System.Drawing.SystemColors.Highlight;
            appearance104.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxAgeClass.DisplayLayout.Override.ActiveRowAppearance = appearance104;
            this.uCbxAgeClass.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxAgeClass.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance105.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxAgeClass.DisplayLayout.Override.CardAreaAppearance = appearance105;
            appearance114.BorderColor = System.Drawing.Color.Silver;
            appearance114.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxAgeClass.DisplayLayout.Override.CellAppearance = appearance114;
            this.uCbxAgeClass.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxAgeClass.DisplayLayout.Override.CellPadding = 0;
            appearance115.BackColor = System.Drawing.SystemColors.Control;
            appearance115.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance115.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance115.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance115.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxAgeClass.DisplayLayout.Override.GroupByRowAppearance = appearance115;
            appearance116.TextHAlignAsString = "Left";
            this.uCbxAgeClass.DisplayLayout.Override.HeaderAppearance = appearance116;
            this.uCbxAgeClass.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxAgeClass.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance117.BackColor = System.Drawing.SystemColors.Window;
            appearance117.BorderColor = System.Drawing.Color.Silver;
            this.uCbxAgeClass.DisplayLayout.Override.RowAppearance = appearance117;
            this.uCbxAgeClass.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance118.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxAgeClass.DisplayLayout.Override.TemplateAddRowAppearance = appearance118;
            this.uCbxAgeClass.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uCbxAgeClass.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxAgeClass.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxAgeClass.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxAgeClass.Location = new System.Drawing.Point(598, 48);
            this.uCbxAgeClass.Name = "uCbxAgeClass";
            this.uCbxAgeClass.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxAgeClass.Size = new System.Drawing.Size(180, 22);
            this.uCbxAgeClass.TabIndex = 60;
            this.uvForest.GetValidationSettings(this.uCbxAgeClass).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uCbxAgeClass).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uCbxAgeClass).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uCbxAgeClass).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uCbxAgeClass.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uCbxAgeClass_InitializeLayout);
            // 
            // uCbxForestType
            // 
            this.uCbxForestType.CheckedListSettings.CheckStateMember = "";
            appearance119.BackColor = System.Drawing.SystemColors.Window;
            appearance119.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxForestType.DisplayLayout.Appearance = appearance119;
            this.uCbxForestType.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxForestType.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance120.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance120.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance120.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance120.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxForestType.DisplayLayout.GroupByBox.Appearance = appearance120;
            appearance121.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxForestType.DisplayLayout.GroupByBox.BandLabelAppearance = appearance121;
            this.uCbxForestType.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance122.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance122.BackColor2 = System.Drawing.SystemColors.Control;
            appearance122.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance122.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxForestType.DisplayLayout.GroupByBox.PromptAppearance = appearance122;
            this.uCbxForestType.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxForestType.DisplayLayout.MaxRowScrollRegions = 1;
            appearance123.BackColor = System.Drawing.SystemColors.Window;
            appearance123.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxForestType.DisplayLayout.Override.ActiveCellAppearance = appearance123;
            appearance125.BackColor = System.Drawing.SystemColors.Highlight;
            appearance125.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxForestType.DisplayLayout.Override.ActiveRowAppearance = appearance125;
            this.uCbxForestType.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxForestType.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance126.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxForestType.DisplayLayout.Override.CardAreaAppearance = appearance126;
            appearance127.BorderColor = System.Drawing.Color.Silver;
            appearance127.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxForestType.DisplayLayout.Override.CellAppearance = appearance127;
            this.uCbxForestType.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxForestType.DisplayLayout.Override.CellPadding = 0;
            appearance128.BackColor = System.Drawing.SystemColors.Control;
            appearance128.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance128.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance128.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance128.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxForestType.DisplayLayout.Override.GroupByRowAppearance = appearance128;
            appearance130.TextHAlignAsString = "Left";
            this.uCbxForestType.DisplayLayout.Override.HeaderAppearance = appearance130;
            this.uCbxForestType.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxForestType.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance131.BackColor = System.Drawing.SystemColors.Window;
            appearance131.BorderColor = System.Drawing.Color.Silver;
            this.uCbxForestType.DisplayLayout.Override.RowAppearance = appearance131;
            this.uCbxForestType.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance132.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxForestType.DisplayLayout.Override.TemplateAddRowAppearance = appearance132;
            this.uCbxForestType.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uCbxForestType.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxForestType.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxForestType.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxForestType.Location = new System.Drawing.Point(163, 48);
            this.uCbxForestType.Name = "uCbxForestType";
            this.uCbxForestType.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxForestType.Size = new System.Drawing.Size(180, 22);
            this.uCbxForestType.TabIndex = 59;
            this.uvForest.GetValidationSettings(this.uCbxForestType).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uCbxForestType).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uCbxForestType).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uCbxForestType).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uCbxForestType.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uCbxForestType_InitializeLayout);
            // 
            // uCbxContinentType
            // 
            this.uCbxContinentType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uCbxContinentType.CheckedListSettings.CheckStateMember = "";
            appearance133.BackColor = System.Drawing.SystemColors.Window;
            appearance133.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxContinentType.DisplayLayout.Appearance = appearance133;
            this.uCbxContinentType.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxContinentType.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance134.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance134.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance134.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance134.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxContinentType.DisplayLayout.GroupByBox.Appearance = appearance134;
            appearance135.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxContinentType.DisplayLayout.GroupByBox.BandLabelAppearance = appearance135;
            this.uCbxContinentType.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance136.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance136.BackColor2 = System.Drawing.SystemColors.Control;
            appearance136.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance136.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxContinentType.DisplayLayout.GroupByBox.PromptAppearance = appearance136;
            this.uCbxContinentType.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxContinentType.DisplayLayout.MaxRowScrollRegions = 1;
            appearance137.BackColor = System.Drawing.SystemColors.Window;
            appearance137.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxContinentType.DisplayLayout.Override.ActiveCellAppearance = appearance137;
            appearance138.BackColor = System.Drawing.SystemColors.Highlight;
            appearance138.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxContinentType.DisplayLayout.Override.ActiveRowAppearance = appearance138;
            this.uCbxContinentType.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxContinentType.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance100136.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxContinentType.DisplayLayout.Override.CardAreaAppearance = appearance100136;
            appearance100137.BorderColor = System.Drawing.Color.Silver;
            appearance100137.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxContinentType.DisplayLayout.Override.CellAppearance = appearance100137;
            this.uCbxContinentType.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxContinentType.DisplayLayout.Override.CellPadding = 0;
            appearance100138.BackColor = System.Drawing.SystemColors.Control;
            appearance100138.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance100138.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance100138.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance100138.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxContinentType.DisplayLayout.Override.GroupByRowAppearance = appearance100138;
            appearance100145.TextHAlignAsString = "Left";
            this.uCbxContinentType.DisplayLayout.Override.HeaderAppearance = appearance100145;
            this.uCbxContinentType.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxContinentType.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance100146.BackColor = System.Drawing.SystemColors.Window;
            appearance100146.BorderColor = System.Drawing.Color.Silver;
            this.uCbxContinentType.DisplayLayout.Override.RowAppearance = appearance100146;
            this.uCbxContinentType.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance100147.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxContinentType.DisplayLayout.Override.TemplateAddRowAppearance = appearance100147;
            this.uCbxContinentType.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uCbxContinentType.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxContinentType.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxContinentType.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxContinentType.Location = new System.Drawing.Point(598, 19);
            this.uCbxContinentType.Name = "uCbxContinentType";
            this.uCbxContinentType.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxContinentType.Size = new System.Drawing.Size(180, 22);
            this.uCbxContinentType.TabIndex = 58;
            this.uvForest.GetValidationSettings(this.uCbxContinentType).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uCbxContinentType).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uCbxContinentType).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uCbxContinentType).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uCbxContinentType.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uCbxContinentType_InitializeLayout);
            // 
            // uCbxEcosystemType
            // 
            this.uCbxEcosystemType.CheckedListSettings.CheckStateMember = "";
            appearance100148.BackColor = System.Drawing.SystemColors.Window;
            appearance100148.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxEcosystemType.DisplayLayout.Appearance = appearance100148;
            this.uCbxEcosystemType.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxEcosystemType.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance100149.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance100149.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance100149.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance100149.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxEcosystemType.DisplayLayout.GroupByBox.Appearance = appearance100149;
            appearance100150.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxEcosystemType.DisplayLayout.GroupByBox.BandLabelAppearance = appearance100150;
            this.uCbxEcosystemType.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance100151.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance100151.BackColor2 = System.Drawing.SystemColors.Control;
            appearance100151.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance100151.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxEcosystemType.DisplayLayout.GroupByBox.PromptAppearance = appearance100151;
            this.uCbxEcosystemType.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxEcosystemType.DisplayLayout.MaxRowScrollRegions = 1;
            appearance100152.BackColor = System.Drawing.SystemColors.Window;
            appearance100152.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxEcosystemType.DisplayLayout.Override.ActiveCellAppearance = appearance100152;
            appearance100153.BackColor = System.Drawing.SystemColors.Highlight;
            appearance100153.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxEcosystemType.DisplayLayout.Override.ActiveRowAppearance = appearance100153;
            this.uCbxEcosystemType.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxEcosystemType.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance100155.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxEcosystemType.DisplayLayout.Override.CardAreaAppearance = appearance100155;
            appearance100156.BorderColor = System.Drawing.Color.Silver;
            appearance100156.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxEcosystemType.DisplayLayout.Override.CellAppearance = appearance100156;
            this.uCbxEcosystemType.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxEcosystemType.DisplayLayout.Override.CellPadding = 0;
            appearance100157.BackColor = System.Drawing.SystemColors.Control;
            appearance100157.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance100157.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance100157.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance100157.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxEcosystemType.DisplayLayout.Override.GroupByRowAppearance = appearance100157;
            appearance100158.TextHAlignAsString = "Left";
            this.uCbxEcosystemType.DisplayLayout.Override.HeaderAppearance = appearance100158;
            this.uCbxEcosystemType.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxEcosystemType.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance100160.BackColor = System.Drawing.SystemColors.Window;
            appearance100160.BorderColor = System.Drawing.Color.Silver;
            this.uCbxEcosystemType.DisplayLayout.Override.RowAppearance = appearance100160;
            this.uCbxEcosystemType.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance100161.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxEcosystemType.DisplayLayout.Override.TemplateAddRowAppearance = appearance100161;
            this.uCbxEcosystemType.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uCbxEcosystemType.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxEcosystemType.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxEcosystemType.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxEcosystemType.Location = new System.Drawing.Point(163, 19);
            this.uCbxEcosystemType.Name = "uCbxEcosystemType";
            this.uCbxEcosystemType.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxEcosystemType.Size = new System.Drawing.Size(180, 22);
            this.uCbxEcosystemType.TabIndex = 57;
            this.uvForest.GetValidationSettings(this.uCbxEcosystemType).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uCbxEcosystemType).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uCbxEcosystemType).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uCbxEcosystemType).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uCbxEcosystemType.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uCbxEcosystemType_InitializeLayout);
            // 
            // lblContinentType
            // 
            this.lblContinentType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblContinentType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblContinentType.Location = new System.Drawing.Point(432, 22);
            this.lblContinentType.Name = "lblContinentType";
            this.lblContinentType.Size = new System.Drawing.Size(158, 22);
            this.lblContinentType.TabIndex = 55;
            this.lblContinentType.Text = "Continent type";
            this.lblContinentType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uneAboveGroundBiomass
            // 
            this.uneAboveGroundBiomass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton100169.Control = this.uddDataList;
            dropDownEditorButton100169.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneAboveGroundBiomass.ButtonsRight.Add(dropDownEditorButton100169);
            this.uneAboveGroundBiomass.Location = new System.Drawing.Point(598, 241);
            this.uneAboveGroundBiomass.MaskInput = "{double:6.3}";
            this.uneAboveGroundBiomass.MaxValue = 100000;
            this.uneAboveGroundBiomass.MinValue = 0;
            this.uneAboveGroundBiomass.Name = "uneAboveGroundBiomass";
            this.uneAboveGroundBiomass.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneAboveGroundBiomass.PromptChar = ' ';
            this.uneAboveGroundBiomass.Size = new System.Drawing.Size(180, 21);
            this.uneAboveGroundBiomass.TabIndex = 54;
            this.uvForest.GetValidationSettings(this.uneAboveGroundBiomass).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneAboveGroundBiomass).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneAboveGroundBiomass).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneAboveGroundBiomass).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneAboveGroundBiomass.ValueChanged += new System.EventHandler(this.uneAboveGroundBiomass_ValueChanged);
            this.uneAboveGroundBiomass.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneAboveGroundBiomass_BeforeEnterEditMode);
            // 
            // lblAboveGroundBiomass
            // 
            this.lblAboveGroundBiomass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAboveGroundBiomass.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAboveGroundBiomass.Location = new System.Drawing.Point(14, 241);
            this.lblAboveGroundBiomass.Name = "lblAboveGroundBiomass";
            this.lblAboveGroundBiomass.Size = new System.Drawing.Size(576, 22);
            this.lblAboveGroundBiomass.TabIndex = 53;
            this.lblAboveGroundBiomass.Text = "Above-ground biomass in forests";
            this.lblAboveGroundBiomass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneEF
            // 
            this.uneEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton100170.Control = this.uddDataList;
            dropDownEditorButton100170.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneEF.ButtonsRight.Add(dropDownEditorButton100170);
            this.uneEF.Location = new System.Drawing.Point(598, 211);
            this.uneEF.MaskInput = "{double:1.3}";
            this.uneEF.MaxValue = 9;
            this.uneEF.MinValue = 0;
            this.uneEF.Name = "uneEF";
            this.uneEF.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneEF.PromptChar = ' ';
            this.uneEF.Size = new System.Drawing.Size(180, 21);
            this.uneEF.TabIndex = 52;
            this.uvForest.GetValidationSettings(this.uneEF).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneEF).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneEF).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneEF).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneEF.ValueChanged += new System.EventHandler(this.uneEF_ValueChanged);
            this.uneEF.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneEF_BeforeEnterEditMode);
            // 
            // lblEF
            // 
            this.lblEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEF.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEF.Location = new System.Drawing.Point(14, 211);
            this.lblEF.Name = "lblEF";
            this.lblEF.Size = new System.Drawing.Size(576, 22);
            this.lblEF.TabIndex = 51;
            this.lblEF.Text = "Emission factor for drained organic soils in managed forests";
            this.lblEF.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBCEF
            // 
            this.uneBCEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton100171.Control = this.uddDataList;
            dropDownEditorButton100171.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneBCEF.ButtonsRight.Add(dropDownEditorButton100171);
            this.uneBCEF.Location = new System.Drawing.Point(598, 181);
            this.uneBCEF.MaskInput = "{double:1.3}";
            this.uneBCEF.MaxValue = 9;
            this.uneBCEF.MinValue = 0;
            this.uneBCEF.Name = "uneBCEF";
            this.uneBCEF.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBCEF.PromptChar = ' ';
            this.uneBCEF.Size = new System.Drawing.Size(180, 21);
            this.uneBCEF.TabIndex = 50;
            this.uvForest.GetValidationSettings(this.uneBCEF).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneBCEF).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneBCEF).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneBCEF).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneBCEF.ValueChanged += new System.EventHandler(this.uneBCEF_ValueChanged);
            this.uneBCEF.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBCEF_BeforeEnterEditMode);
            // 
            // lblBCEF
            // 
            this.lblBCEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBCEF.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBCEF.Location = new System.Drawing.Point(14, 181);
            this.lblBCEF.Name = "lblBCEF";
            this.lblBCEF.Size = new System.Drawing.Size(576, 22);
            this.lblBCEF.TabIndex = 49;
            this.lblBCEF.Text = "Default biomass conversion and expansion factors (BCEF)";
            this.lblBCEF.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneRatio
            // 
            this.uneRatio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton100172.Control = this.uddDataList;
            dropDownEditorButton100172.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneRatio.ButtonsRight.Add(dropDownEditorButton100172);
            this.uneRatio.Location = new System.Drawing.Point(598, 151);
            this.uneRatio.MaskInput = "{double:1.3}";
            this.uneRatio.MaxValue = 9;
            this.uneRatio.MinValue = 0;
            this.uneRatio.Name = "uneRatio";
            this.uneRatio.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneRatio.PromptChar = ' ';
            this.uneRatio.Size = new System.Drawing.Size(180, 21);
            this.uneRatio.TabIndex = 48;
            this.uvForest.GetValidationSettings(this.uneRatio).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneRatio).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneRatio).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneRatio).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneRatio.ValueChanged += new System.EventHandler(this.uneRatio_ValueChanged);
            this.uneRatio.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneRatio_BeforeEnterEditMode);
            // 
            // lblRatio
            // 
            this.lblRatio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRatio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblRatio.Location = new System.Drawing.Point(14, 151);
            this.lblRatio.Name = "lblRatio";
            this.lblRatio.Size = new System.Drawing.Size(576, 22);
            this.lblRatio.TabIndex = 47;
            this.lblRatio.Text = "Ratio of below-ground biomass to above-ground biomass (R)";
            this.lblRatio.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneCarbonFraction
            // 
            this.uneCarbonFraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton100173.Control = this.uddDataList;
            dropDownEditorButton100173.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneCarbonFraction.ButtonsRight.Add(dropDownEditorButton100173);
            this.uneCarbonFraction.Location = new System.Drawing.Point(598, 121);
            this.uneCarbonFraction.MaskInput = "{double:1.3}";
            this.uneCarbonFraction.MaxValue = 1;
            this.uneCarbonFraction.MinValue = 0;
            this.uneCarbonFraction.Name = "uneCarbonFraction";
            this.uneCarbonFraction.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFraction.PromptChar = ' ';
            this.uneCarbonFraction.Size = new System.Drawing.Size(180, 21);
            this.uneCarbonFraction.TabIndex = 45;
            this.uvForest.GetValidationSettings(this.uneCarbonFraction).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.AllEmptyStrings;
            this.uvForest.GetValidationSettings(this.uneCarbonFraction).IsRequired = true;
            this.uvForest.GetValidationSettings(this.uneCarbonFraction).ValidationGroupKey = "vgForest";
            this.uvForest.GetValidationSettings(this.uneCarbonFraction).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneCarbonFraction.ValueChanged += new System.EventHandler(this.uneCarbonFraction_ValueChanged);
            this.uneCarbonFraction.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneCarbonFraction_BeforeEnterEditMode);
            // 
            // lblCarbonFraction
            // 
            this.lblCarbonFraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFraction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFraction.Location = new System.Drawing.Point(95, 121);
            this.lblCarbonFraction.Name = "lblCarbonFraction";
            this.lblCarbonFraction.Size = new System.Drawing.Size(495, 22);
            this.lblCarbonFraction.TabIndex = 44;
            this.lblCarbonFraction.Text = "Carbon fraction of aboveground forest biomass";
            this.lblCarbonFraction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblGrowingStockLevel
            // 
            this.lblGrowingStockLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGrowingStockLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblGrowingStockLevel.Location = new System.Drawing.Point(379, 81);
            this.lblGrowingStockLevel.Name = "lblGrowingStockLevel";
            this.lblGrowingStockLevel.Size = new System.Drawing.Size(211, 22);
            this.lblGrowingStockLevel.TabIndex = 42;
            this.lblGrowingStockLevel.Text = "Growing stock level (m3)";
            this.lblGrowingStockLevel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblForestType
            // 
            this.lblForestType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblForestType.Location = new System.Drawing.Point(11, 51);
            this.lblForestType.Name = "lblForestType";
            this.lblForestType.Size = new System.Drawing.Size(146, 22);
            this.lblForestType.TabIndex = 40;
            this.lblForestType.Text = "Forest type";
            // 
            // uvForest
            // 
            this.uvForest.ErrorImagePadding = 3;
            this.uvForest.ErrorImageSize = new System.Drawing.Size(15, 15);
            validationGroup100003.Key = "vgForest";
            this.uvForest.ValidationGroups.Add(validationGroup100003);
            this.uvForest.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            // 
            // lblAbandoned
            // 
            this.lblAbandoned.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAbandoned.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAbandoned.Location = new System.Drawing.Point(14, 360);
            this.lblAbandoned.Name = "lblAbandoned";
            this.lblAbandoned.Size = new System.Drawing.Size(576, 22);
            this.lblAbandoned.TabIndex = 92;
            this.lblAbandoned.Text = "Abandoned managed land";
            this.lblAbandoned.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxAbandoned
            // 
            this.cbxAbandoned.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAbandoned.AutoSize = true;
            this.cbxAbandoned.Location = new System.Drawing.Point(598, 365);
            this.cbxAbandoned.Name = "cbxAbandoned";
            this.cbxAbandoned.Size = new System.Drawing.Size(15, 14);
            this.cbxAbandoned.TabIndex = 99;
            this.cbxAbandoned.UseVisualStyleBackColor = true;
            this.cbxAbandoned.CheckedChanged += new System.EventHandler(this.cbxAbandoned_CheckedChanged);
            // 
            // ucLandTypeForest
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gbxLandTypeData);
            this.Name = "ucLandTypeForest";
            this.Size = new System.Drawing.Size(803, 583);
            this.VisibleChanged += new System.EventHandler(this.ucLandTypeForest_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).EndInit();
            this.gbxLandTypeData.ResumeLayout(false);
            this.gbxLandTypeData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneLitter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAboveGroundGrowthBiomass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxGrowingStockLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxAgeClass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxForestType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxContinentType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxEcosystemType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAboveGroundBiomass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneEF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBCEF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvForest)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
