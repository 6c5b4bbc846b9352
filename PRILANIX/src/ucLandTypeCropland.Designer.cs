namespace PRILANIX {
    partial class ucLandTypeCropland {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton1 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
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
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton2 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton3 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton4 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton5 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton6 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton7 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton8 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton9 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton10 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.Misc.ValidationGroup validationGroup1 = new Infragistics.Win.Misc.ValidationGroup( "vgCropland" );
            this.uddDataList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbxLandTypeData = new System.Windows.Forms.GroupBox();
            this.uneCarbonFraction = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFraction = new System.Windows.Forms.Label();
            this.cbxRiceEcosystem = new System.Windows.Forms.CheckBox();
            this.uneHarvestCycle = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblHarvestCycle = new System.Windows.Forms.Label();
            this.uCbxCroplandType = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.rbtnAnnualCrops = new System.Windows.Forms.RadioButton();
            this.rbtnPerennialCrops = new System.Windows.Forms.RadioButton();
            this.lblRiceEcosystem = new System.Windows.Forms.Label();
            this.uneAnnualEF = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneBiomassCStock = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneBiomassAccRate = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneBiomassCLoss = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneReferenceCarbonStock = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblReferenceCarbonStock = new System.Windows.Forms.Label();
            this.lblLandUse = new System.Windows.Forms.Label();
            this.uneInput = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneTillage = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblTillage = new System.Windows.Forms.Label();
            this.lblInput = new System.Windows.Forms.Label();
            this.lblBiomassCarbonStock = new System.Windows.Forms.Label();
            this.lblAnnualEmissionFactor = new System.Windows.Forms.Label();
            this.lblBiomassCLoss = new System.Windows.Forms.Label();
            this.lblBiomassAccRate = new System.Windows.Forms.Label();
            this.uneLandUse = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblRelativeStockChangeFactor = new System.Windows.Forms.Label();
            this.uneAboveGroundBiomass = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblAboveGroundBiomass = new System.Windows.Forms.Label();
            this.lblAnnualCropland = new System.Windows.Forms.Label();
            this.tbxAnnualCropland = new System.Windows.Forms.TextBox();
            this.uvCropland = new Infragistics.Win.Misc.UltraValidator( this.components );
            ( ( System.ComponentModel.ISupportInitialize )( this.uddDataList ) ).BeginInit();
            this.gbxLandTypeData.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneCarbonFraction ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneHarvestCycle ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uCbxCroplandType ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneAnnualEF ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneBiomassCStock ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneBiomassAccRate ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneBiomassCLoss ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneReferenceCarbonStock ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneInput ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneTillage ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneLandUse ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneAboveGroundBiomass ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uvCropland ) ).BeginInit();
            this.SuspendLayout();
            // 
            // uddDataList
            // 
            this.uddDataList.CausesValidation = false;
            appearance1.BackColor = System.Drawing.Color.White;
            this.uddDataList.DisplayLayout.Appearance = appearance1;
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
            appearance4.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 168 ) ) ) ), ( ( int )( ( ( byte )( 167 ) ) ) ), ( ( int )( ( ( byte )( 191 ) ) ) ) );
            appearance4.BackColor2 = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 112 ) ) ) ), ( ( int )( ( ( byte )( 111 ) ) ) ), ( ( int )( ( ( byte )( 145 ) ) ) ) );
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.uddDataList.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 168 ) ) ) ), ( ( int )( ( ( byte )( 167 ) ) ) ), ( ( int )( ( ( byte )( 191 ) ) ) ) );
            appearance5.BackColor2 = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 112 ) ) ) ), ( ( int )( ( ( byte )( 111 ) ) ) ), ( ( int )( ( ( byte )( 145 ) ) ) ) );
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uddDataList.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.uddDataList.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.uddDataList.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uddDataList.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.uddDataList.Location = new System.Drawing.Point( 3, 35 );
            this.uddDataList.Name = "uddDataList";
            this.uddDataList.Size = new System.Drawing.Size( 643, 339 );
            this.uddDataList.TabIndex = 62;
            this.uddDataList.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.uddDataList.Visible = false;
            this.uddDataList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler( this.uddDataList_InitializeLayout );
            this.uddDataList.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler( this.uddDataList_AfterSelectChange );
            // 
            // gbxLandTypeData
            // 
            this.gbxLandTypeData.Controls.Add( this.uCbxCroplandType );
            this.gbxLandTypeData.Controls.Add( this.rbtnAnnualCrops );
            this.gbxLandTypeData.Controls.Add( this.rbtnPerennialCrops );
            this.gbxLandTypeData.Controls.Add( this.lblLandUse );
            this.gbxLandTypeData.Controls.Add( this.uneInput );
            this.gbxLandTypeData.Controls.Add( this.uneTillage );
            this.gbxLandTypeData.Controls.Add( this.lblTillage );
            this.gbxLandTypeData.Controls.Add( this.lblInput );
            this.gbxLandTypeData.Controls.Add( this.uneLandUse );
            this.gbxLandTypeData.Controls.Add( this.lblRelativeStockChangeFactor );
            this.gbxLandTypeData.Controls.Add( this.lblAnnualCropland );
            this.gbxLandTypeData.Controls.Add( this.uneCarbonFraction );
            this.gbxLandTypeData.Controls.Add( this.lblCarbonFraction );
            this.gbxLandTypeData.Controls.Add( this.cbxRiceEcosystem );
            this.gbxLandTypeData.Controls.Add( this.uneHarvestCycle );
            this.gbxLandTypeData.Controls.Add( this.lblHarvestCycle );
            this.gbxLandTypeData.Controls.Add( this.lblRiceEcosystem );
            this.gbxLandTypeData.Controls.Add( this.uneAnnualEF );
            this.gbxLandTypeData.Controls.Add( this.uneBiomassCStock );
            this.gbxLandTypeData.Controls.Add( this.uneBiomassAccRate );
            this.gbxLandTypeData.Controls.Add( this.uneBiomassCLoss );
            this.gbxLandTypeData.Controls.Add( this.uneReferenceCarbonStock );
            this.gbxLandTypeData.Controls.Add( this.lblReferenceCarbonStock );
            this.gbxLandTypeData.Controls.Add( this.lblBiomassCarbonStock );
            this.gbxLandTypeData.Controls.Add( this.lblAnnualEmissionFactor );
            this.gbxLandTypeData.Controls.Add( this.lblBiomassCLoss );
            this.gbxLandTypeData.Controls.Add( this.lblBiomassAccRate );
            this.gbxLandTypeData.Controls.Add( this.uneAboveGroundBiomass );
            this.gbxLandTypeData.Controls.Add( this.lblAboveGroundBiomass );
            this.gbxLandTypeData.Controls.Add( this.tbxAnnualCropland );
            this.gbxLandTypeData.Controls.Add( this.uddDataList );
            this.gbxLandTypeData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxLandTypeData.Location = new System.Drawing.Point( 0, 0 );
            this.gbxLandTypeData.Name = "gbxLandTypeData";
            this.gbxLandTypeData.Size = new System.Drawing.Size( 824, 380 );
            this.gbxLandTypeData.TabIndex = 37;
            this.gbxLandTypeData.TabStop = false;
            this.gbxLandTypeData.Text = "Cropland Data";
            // 
            // uneCarbonFraction
            // 
            this.uneCarbonFraction.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.uneCarbonFraction.Location = new System.Drawing.Point( 700, 291 );
            this.uneCarbonFraction.MaskInput = "{double:1.3}";
            this.uneCarbonFraction.MaxValue = 1;
            this.uneCarbonFraction.MinValue = 0;
            this.uneCarbonFraction.Name = "uneCarbonFraction";
            this.uneCarbonFraction.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFraction.PromptChar = ' ';
            this.uneCarbonFraction.Size = new System.Drawing.Size( 106, 21 );
            this.uneCarbonFraction.TabIndex = 100;
            this.uvCropland.GetValidationSettings( this.uneCarbonFraction ).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvCropland.GetValidationSettings( this.uneCarbonFraction ).IsRequired = true;
            this.uvCropland.GetValidationSettings( this.uneCarbonFraction ).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            this.uneCarbonFraction.ValueChanged += new System.EventHandler( this.uneCarbonFraction_ValueChanged );
            this.uneCarbonFraction.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneCarbonFraction_BeforeEnterEditMode );
            // 
            // lblCarbonFraction
            // 
            this.lblCarbonFraction.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblCarbonFraction.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblCarbonFraction.Location = new System.Drawing.Point( 59, 295 );
            this.lblCarbonFraction.Name = "lblCarbonFraction";
            this.lblCarbonFraction.Size = new System.Drawing.Size( 635, 20 );
            this.lblCarbonFraction.TabIndex = 99;
            this.lblCarbonFraction.Text = "Carbon fraction of dry matter";
            this.lblCarbonFraction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxRiceEcosystem
            // 
            this.cbxRiceEcosystem.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.cbxRiceEcosystem.AutoSize = true;
            this.cbxRiceEcosystem.Location = new System.Drawing.Point( 703, 233 );
            this.cbxRiceEcosystem.Name = "cbxRiceEcosystem";
            this.cbxRiceEcosystem.Size = new System.Drawing.Size( 15, 14 );
            this.cbxRiceEcosystem.TabIndex = 98;
            this.cbxRiceEcosystem.UseVisualStyleBackColor = true;
            this.cbxRiceEcosystem.CheckedChanged += new System.EventHandler( this.cbxRiceEcosystem_CheckedChanged );
            // 
            // uneHarvestCycle
            // 
            this.uneHarvestCycle.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            dropDownEditorButton1.Control = this.uddDataList;
            dropDownEditorButton1.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneHarvestCycle.ButtonsRight.Add( dropDownEditorButton1 );
            this.uneHarvestCycle.Location = new System.Drawing.Point( 700, 140 );
            this.uneHarvestCycle.MaskInput = "{double:6.3}";
            this.uneHarvestCycle.MaxValue = 100000;
            this.uneHarvestCycle.MinValue = 0;
            this.uneHarvestCycle.Name = "uneHarvestCycle";
            this.uneHarvestCycle.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneHarvestCycle.PromptChar = ' ';
            this.uneHarvestCycle.Size = new System.Drawing.Size( 106, 21 );
            this.uneHarvestCycle.TabIndex = 97;
            this.uneHarvestCycle.ValueChanged += new System.EventHandler( this.uneHarvestCycle_ValueChanged );
            this.uneHarvestCycle.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneHarvestCycle_BeforeEnterEditMode );
            // 
            // lblHarvestCycle
            // 
            this.lblHarvestCycle.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblHarvestCycle.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblHarvestCycle.Location = new System.Drawing.Point( 331, 144 );
            this.lblHarvestCycle.Name = "lblHarvestCycle";
            this.lblHarvestCycle.Size = new System.Drawing.Size( 359, 20 );
            this.lblHarvestCycle.TabIndex = 96;
            this.lblHarvestCycle.Text = "Harvest/Maturity cycle (yr)";
            this.lblHarvestCycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uCbxCroplandType
            // 
            this.uCbxCroplandType.CheckedListSettings.CheckStateMember = "";
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxCroplandType.DisplayLayout.Appearance = appearance7;
            this.uCbxCroplandType.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxCroplandType.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance8.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxCroplandType.DisplayLayout.GroupByBox.Appearance = appearance8;
            appearance9.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxCroplandType.DisplayLayout.GroupByBox.BandLabelAppearance = appearance9;
            this.uCbxCroplandType.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance10.BackColor2 = System.Drawing.SystemColors.Control;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxCroplandType.DisplayLayout.GroupByBox.PromptAppearance = appearance10;
            this.uCbxCroplandType.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxCroplandType.DisplayLayout.MaxRowScrollRegions = 1;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxCroplandType.DisplayLayout.Override.ActiveCellAppearance = appearance11;
            appearance12.BackColor = System.Drawing.SystemColors.Highlight;
            appearance12.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxCroplandType.DisplayLayout.Override.ActiveRowAppearance = appearance12;
            this.uCbxCroplandType.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxCroplandType.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxCroplandType.DisplayLayout.Override.CardAreaAppearance = appearance13;
            appearance14.BorderColor = System.Drawing.Color.Silver;
            appearance14.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxCroplandType.DisplayLayout.Override.CellAppearance = appearance14;
            this.uCbxCroplandType.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxCroplandType.DisplayLayout.Override.CellPadding = 0;
            appearance15.BackColor = System.Drawing.SystemColors.Control;
            appearance15.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance15.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance15.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxCroplandType.DisplayLayout.Override.GroupByRowAppearance = appearance15;
            appearance16.TextHAlignAsString = "Left";
            this.uCbxCroplandType.DisplayLayout.Override.HeaderAppearance = appearance16;
            this.uCbxCroplandType.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxCroplandType.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.BorderColor = System.Drawing.Color.Silver;
            this.uCbxCroplandType.DisplayLayout.Override.RowAppearance = appearance17;
            this.uCbxCroplandType.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance18.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxCroplandType.DisplayLayout.Override.TemplateAddRowAppearance = appearance18;
            this.uCbxCroplandType.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uCbxCroplandType.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxCroplandType.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxCroplandType.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxCroplandType.Location = new System.Drawing.Point( 130, 81 );
            this.uCbxCroplandType.Name = "uCbxCroplandType";
            this.uCbxCroplandType.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uCbxCroplandType.Size = new System.Drawing.Size( 168, 22 );
            this.uCbxCroplandType.TabIndex = 95;
            this.uvCropland.GetValidationSettings( this.uCbxCroplandType ).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvCropland.GetValidationSettings( this.uCbxCroplandType ).IsRequired = true;
            this.uvCropland.GetValidationSettings( this.uCbxCroplandType ).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings( this.uCbxCroplandType ).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            this.uCbxCroplandType.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler( this.uCbxCroplandType_InitializeLayout );
            this.uCbxCroplandType.ValueChanged += new System.EventHandler( this.uCbxCroplandType_ValueChanged );
            // 
            // rbtnAnnualCrops
            // 
            this.rbtnAnnualCrops.AutoSize = true;
            this.rbtnAnnualCrops.Location = new System.Drawing.Point( 11, 47 );
            this.rbtnAnnualCrops.Name = "rbtnAnnualCrops";
            this.rbtnAnnualCrops.Size = new System.Drawing.Size( 87, 17 );
            this.rbtnAnnualCrops.TabIndex = 92;
            this.rbtnAnnualCrops.Text = "Annual crops";
            this.rbtnAnnualCrops.UseVisualStyleBackColor = true;
            this.rbtnAnnualCrops.CheckedChanged += new System.EventHandler( this.chkPerennialCrops_CheckedChanged );
            // 
            // rbtnPerennialCrops
            // 
            this.rbtnPerennialCrops.AutoSize = true;
            this.rbtnPerennialCrops.Checked = true;
            this.rbtnPerennialCrops.Location = new System.Drawing.Point( 11, 21 );
            this.rbtnPerennialCrops.Name = "rbtnPerennialCrops";
            this.rbtnPerennialCrops.Size = new System.Drawing.Size( 98, 17 );
            this.rbtnPerennialCrops.TabIndex = 91;
            this.rbtnPerennialCrops.TabStop = true;
            this.rbtnPerennialCrops.Text = "Perennial crops";
            this.rbtnPerennialCrops.UseVisualStyleBackColor = true;
            this.rbtnPerennialCrops.CheckedChanged += new System.EventHandler( this.chkPerennialCrops_CheckedChanged );
            // 
            // lblRiceEcosystem
            // 
            this.lblRiceEcosystem.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblRiceEcosystem.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblRiceEcosystem.Location = new System.Drawing.Point( 331, 233 );
            this.lblRiceEcosystem.Name = "lblRiceEcosystem";
            this.lblRiceEcosystem.Size = new System.Drawing.Size( 359, 20 );
            this.lblRiceEcosystem.TabIndex = 89;
            this.lblRiceEcosystem.Text = "Rice ecosystem";
            this.lblRiceEcosystem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneAnnualEF
            // 
            this.uneAnnualEF.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            dropDownEditorButton2.Control = this.uddDataList;
            dropDownEditorButton2.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneAnnualEF.ButtonsRight.Add( dropDownEditorButton2 );
            this.uneAnnualEF.Location = new System.Drawing.Point( 700, 49 );
            this.uneAnnualEF.MaskInput = "{double:6.3}";
            this.uneAnnualEF.MaxValue = 100000;
            this.uneAnnualEF.MinValue = 0;
            this.uneAnnualEF.Name = "uneAnnualEF";
            this.uneAnnualEF.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneAnnualEF.PromptChar = ' ';
            this.uneAnnualEF.Size = new System.Drawing.Size( 106, 21 );
            this.uneAnnualEF.TabIndex = 88;
            this.uneAnnualEF.ValueChanged += new System.EventHandler( this.uneAnnualEF_ValueChanged );
            this.uneAnnualEF.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneAnnualEF_BeforeEnterEditMode );
            // 
            // uneBiomassCStock
            // 
            this.uneBiomassCStock.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            dropDownEditorButton3.Control = this.uddDataList;
            dropDownEditorButton3.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneBiomassCStock.ButtonsRight.Add( dropDownEditorButton3 );
            this.uneBiomassCStock.Location = new System.Drawing.Point( 700, 261 );
            this.uneBiomassCStock.MaskInput = "{double:6.3}";
            this.uneBiomassCStock.MaxValue = 100000;
            this.uneBiomassCStock.MinValue = 0;
            this.uneBiomassCStock.Name = "uneBiomassCStock";
            this.uneBiomassCStock.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassCStock.PromptChar = ' ';
            this.uneBiomassCStock.Size = new System.Drawing.Size( 106, 21 );
            this.uneBiomassCStock.TabIndex = 87;
            this.uneBiomassCStock.Visible = false;
            this.uneBiomassCStock.ValueChanged += new System.EventHandler( this.uneBiomassCStock_ValueChanged );
            this.uneBiomassCStock.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneBiomassCStock_BeforeEnterEditMode );
            // 
            // uneBiomassAccRate
            // 
            this.uneBiomassAccRate.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            dropDownEditorButton4.Control = this.uddDataList;
            dropDownEditorButton4.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneBiomassAccRate.ButtonsRight.Add( dropDownEditorButton4 );
            this.uneBiomassAccRate.Location = new System.Drawing.Point( 700, 200 );
            this.uneBiomassAccRate.MaskInput = "{double:6.3}";
            this.uneBiomassAccRate.MaxValue = 100000;
            this.uneBiomassAccRate.MinValue = 0;
            this.uneBiomassAccRate.Name = "uneBiomassAccRate";
            this.uneBiomassAccRate.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassAccRate.PromptChar = ' ';
            this.uneBiomassAccRate.Size = new System.Drawing.Size( 106, 21 );
            this.uneBiomassAccRate.TabIndex = 86;
            this.uneBiomassAccRate.ValueChanged += new System.EventHandler( this.uneBiomassAccRate_ValueChanged );
            this.uneBiomassAccRate.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneBiomassAccRate_BeforeEnterEditMode );
            // 
            // uneBiomassCLoss
            // 
            this.uneBiomassCLoss.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            dropDownEditorButton5.Control = this.uddDataList;
            dropDownEditorButton5.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneBiomassCLoss.ButtonsRight.Add( dropDownEditorButton5 );
            this.uneBiomassCLoss.Location = new System.Drawing.Point( 700, 170 );
            this.uneBiomassCLoss.MaskInput = "{double:6.3}";
            this.uneBiomassCLoss.MaxValue = 100000;
            this.uneBiomassCLoss.MinValue = 0;
            this.uneBiomassCLoss.Name = "uneBiomassCLoss";
            this.uneBiomassCLoss.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassCLoss.PromptChar = ' ';
            this.uneBiomassCLoss.Size = new System.Drawing.Size( 106, 21 );
            this.uneBiomassCLoss.TabIndex = 85;
            this.uneBiomassCLoss.ValueChanged += new System.EventHandler( this.uneBiomassCLoss_ValueChanged );
            this.uneBiomassCLoss.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneBiomassCLoss_BeforeEnterEditMode );
            // 
            // uneReferenceCarbonStock
            // 
            this.uneReferenceCarbonStock.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            dropDownEditorButton6.Control = this.uddDataList;
            dropDownEditorButton6.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneReferenceCarbonStock.ButtonsRight.Add( dropDownEditorButton6 );
            this.uneReferenceCarbonStock.Location = new System.Drawing.Point( 700, 110 );
            this.uneReferenceCarbonStock.MaskInput = "{double:6.3}";
            this.uneReferenceCarbonStock.MaxValue = 100000;
            this.uneReferenceCarbonStock.MinValue = 0;
            this.uneReferenceCarbonStock.Name = "uneReferenceCarbonStock";
            this.uneReferenceCarbonStock.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneReferenceCarbonStock.PromptChar = ' ';
            this.uneReferenceCarbonStock.Size = new System.Drawing.Size( 106, 21 );
            this.uneReferenceCarbonStock.TabIndex = 84;
            this.uneReferenceCarbonStock.ValueChanged += new System.EventHandler( this.uneReferenceCarbonStock_ValueChanged );
            this.uneReferenceCarbonStock.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneReferenceCarbonStock_BeforeEnterEditMode );
            // 
            // lblReferenceCarbonStock
            // 
            this.lblReferenceCarbonStock.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblReferenceCarbonStock.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblReferenceCarbonStock.Location = new System.Drawing.Point( 331, 114 );
            this.lblReferenceCarbonStock.Name = "lblReferenceCarbonStock";
            this.lblReferenceCarbonStock.Size = new System.Drawing.Size( 359, 20 );
            this.lblReferenceCarbonStock.TabIndex = 83;
            this.lblReferenceCarbonStock.Text = "Reference soil organic carbon (SOC) stock";
            this.lblReferenceCarbonStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLandUse
            // 
            this.lblLandUse.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblLandUse.Location = new System.Drawing.Point( 8, 145 );
            this.lblLandUse.Name = "lblLandUse";
            this.lblLandUse.Size = new System.Drawing.Size( 113, 20 );
            this.lblLandUse.TabIndex = 82;
            this.lblLandUse.Text = "Land use (FLU)";
            this.lblLandUse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneInput
            // 
            dropDownEditorButton7.Control = this.uddDataList;
            dropDownEditorButton7.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneInput.ButtonsRight.Add( dropDownEditorButton7 );
            this.uneInput.Location = new System.Drawing.Point( 130, 200 );
            this.uneInput.MaskInput = "{double:6.3}";
            this.uneInput.MaxValue = 100000;
            this.uneInput.MinValue = 0;
            this.uneInput.Name = "uneInput";
            this.uneInput.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneInput.PromptChar = ' ';
            this.uneInput.Size = new System.Drawing.Size( 106, 21 );
            this.uneInput.TabIndex = 81;
            this.uvCropland.GetValidationSettings( this.uneInput ).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings( this.uneInput ).IsRequired = true;
            this.uvCropland.GetValidationSettings( this.uneInput ).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings( this.uneInput ).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            this.uneInput.Value = 1D;
            this.uneInput.ValueChanged += new System.EventHandler( this.uneInput_ValueChanged );
            this.uneInput.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneInput_BeforeEnterEditMode );
            // 
            // uneTillage
            // 
            dropDownEditorButton8.Control = this.uddDataList;
            dropDownEditorButton8.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneTillage.ButtonsRight.Add( dropDownEditorButton8 );
            this.uneTillage.Location = new System.Drawing.Point( 130, 171 );
            this.uneTillage.MaskInput = "{double:6.3}";
            this.uneTillage.MaxValue = 100000;
            this.uneTillage.MinValue = 0;
            this.uneTillage.Name = "uneTillage";
            this.uneTillage.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneTillage.PromptChar = ' ';
            this.uneTillage.Size = new System.Drawing.Size( 106, 21 );
            this.uneTillage.TabIndex = 80;
            this.uvCropland.GetValidationSettings( this.uneTillage ).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings( this.uneTillage ).IsRequired = true;
            this.uvCropland.GetValidationSettings( this.uneTillage ).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings( this.uneTillage ).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            this.uneTillage.Value = 1D;
            this.uneTillage.ValueChanged += new System.EventHandler( this.uneTillage_ValueChanged );
            this.uneTillage.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneTillage_BeforeEnterEditMode );
            // 
            // lblTillage
            // 
            this.lblTillage.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblTillage.Location = new System.Drawing.Point( 8, 175 );
            this.lblTillage.Name = "lblTillage";
            this.lblTillage.Size = new System.Drawing.Size( 113, 20 );
            this.lblTillage.TabIndex = 79;
            this.lblTillage.Text = "Tillage (FMG)";
            this.lblTillage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInput
            // 
            this.lblInput.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblInput.Location = new System.Drawing.Point( 8, 204 );
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size( 113, 20 );
            this.lblInput.TabIndex = 78;
            this.lblInput.Text = "Input (FI)";
            this.lblInput.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBiomassCarbonStock
            // 
            this.lblBiomassCarbonStock.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblBiomassCarbonStock.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblBiomassCarbonStock.Location = new System.Drawing.Point( 59, 265 );
            this.lblBiomassCarbonStock.Name = "lblBiomassCarbonStock";
            this.lblBiomassCarbonStock.Size = new System.Drawing.Size( 635, 20 );
            this.lblBiomassCarbonStock.TabIndex = 76;
            this.lblBiomassCarbonStock.Text = "Biomass present on land converted to cropland";
            this.lblBiomassCarbonStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBiomassCarbonStock.Visible = false;
            // 
            // lblAnnualEmissionFactor
            // 
            this.lblAnnualEmissionFactor.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblAnnualEmissionFactor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblAnnualEmissionFactor.Location = new System.Drawing.Point( 331, 53 );
            this.lblAnnualEmissionFactor.Name = "lblAnnualEmissionFactor";
            this.lblAnnualEmissionFactor.Size = new System.Drawing.Size( 359, 20 );
            this.lblAnnualEmissionFactor.TabIndex = 74;
            this.lblAnnualEmissionFactor.Text = "Annual emission factor for cultivated organic soils";
            this.lblAnnualEmissionFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBiomassCLoss
            // 
            this.lblBiomassCLoss.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblBiomassCLoss.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblBiomassCLoss.Location = new System.Drawing.Point( 331, 174 );
            this.lblBiomassCLoss.Name = "lblBiomassCLoss";
            this.lblBiomassCLoss.Size = new System.Drawing.Size( 359, 20 );
            this.lblBiomassCLoss.TabIndex = 72;
            this.lblBiomassCLoss.Text = "Default biomass carbon loss (L)";
            this.lblBiomassCLoss.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBiomassAccRate
            // 
            this.lblBiomassAccRate.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblBiomassAccRate.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblBiomassAccRate.Location = new System.Drawing.Point( 331, 204 );
            this.lblBiomassAccRate.Name = "lblBiomassAccRate";
            this.lblBiomassAccRate.Size = new System.Drawing.Size( 359, 20 );
            this.lblBiomassAccRate.TabIndex = 70;
            this.lblBiomassAccRate.Text = "Default biomass accumulation rate (G)";
            this.lblBiomassAccRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneLandUse
            // 
            dropDownEditorButton9.Control = this.uddDataList;
            dropDownEditorButton9.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneLandUse.ButtonsRight.Add( dropDownEditorButton9 );
            this.uneLandUse.Location = new System.Drawing.Point( 130, 141 );
            this.uneLandUse.MaskInput = "{double:6.3}";
            this.uneLandUse.MaxValue = 100000;
            this.uneLandUse.MinValue = 0;
            this.uneLandUse.Name = "uneLandUse";
            this.uneLandUse.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneLandUse.PromptChar = ' ';
            this.uneLandUse.Size = new System.Drawing.Size( 106, 21 );
            this.uneLandUse.TabIndex = 69;
            this.uvCropland.GetValidationSettings( this.uneLandUse ).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings( this.uneLandUse ).IsRequired = true;
            this.uvCropland.GetValidationSettings( this.uneLandUse ).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings( this.uneLandUse ).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            this.uneLandUse.Value = 1D;
            this.uneLandUse.ValueChanged += new System.EventHandler( this.uneLandUse_ValueChanged );
            this.uneLandUse.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneLandUse_BeforeEnterEditMode );
            // 
            // lblRelativeStockChangeFactor
            // 
            this.lblRelativeStockChangeFactor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblRelativeStockChangeFactor.Location = new System.Drawing.Point( 8, 114 );
            this.lblRelativeStockChangeFactor.Name = "lblRelativeStockChangeFactor";
            this.lblRelativeStockChangeFactor.Size = new System.Drawing.Size( 228, 20 );
            this.lblRelativeStockChangeFactor.TabIndex = 68;
            this.lblRelativeStockChangeFactor.Text = "Relative stock change factor";
            this.lblRelativeStockChangeFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneAboveGroundBiomass
            // 
            this.uneAboveGroundBiomass.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            dropDownEditorButton10.Control = this.uddDataList;
            dropDownEditorButton10.PreferredDropDownSize = new System.Drawing.Size( 0, 0 );
            this.uneAboveGroundBiomass.ButtonsRight.Add( dropDownEditorButton10 );
            this.uneAboveGroundBiomass.Location = new System.Drawing.Point( 700, 19 );
            this.uneAboveGroundBiomass.MaskInput = "{double:6.3}";
            this.uneAboveGroundBiomass.MaxValue = 100000;
            this.uneAboveGroundBiomass.MinValue = 0;
            this.uneAboveGroundBiomass.Name = "uneAboveGroundBiomass";
            this.uneAboveGroundBiomass.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneAboveGroundBiomass.PromptChar = ' ';
            this.uneAboveGroundBiomass.Size = new System.Drawing.Size( 106, 21 );
            this.uneAboveGroundBiomass.TabIndex = 67;
            this.uvCropland.GetValidationSettings( this.uneAboveGroundBiomass ).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings( this.uneAboveGroundBiomass ).IsRequired = true;
            this.uvCropland.GetValidationSettings( this.uneAboveGroundBiomass ).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings( this.uneAboveGroundBiomass ).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            this.uneAboveGroundBiomass.ValueChanged += new System.EventHandler( this.uneAboveGroundBiomass_ValueChanged );
            this.uneAboveGroundBiomass.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler( this.uneAGBiomass_BeforeEnterEditMode );
            // 
            // lblAboveGroundBiomass
            // 
            this.lblAboveGroundBiomass.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblAboveGroundBiomass.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblAboveGroundBiomass.Location = new System.Drawing.Point( 331, 23 );
            this.lblAboveGroundBiomass.Name = "lblAboveGroundBiomass";
            this.lblAboveGroundBiomass.Size = new System.Drawing.Size( 359, 20 );
            this.lblAboveGroundBiomass.TabIndex = 66;
            this.lblAboveGroundBiomass.Text = "Above-ground biomass";
            this.lblAboveGroundBiomass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAnnualCropland
            // 
            this.lblAnnualCropland.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
            this.lblAnnualCropland.Location = new System.Drawing.Point( 8, 86 );
            this.lblAnnualCropland.Name = "lblAnnualCropland";
            this.lblAnnualCropland.Size = new System.Drawing.Size( 113, 20 );
            this.lblAnnualCropland.TabIndex = 55;
            this.lblAnnualCropland.Text = "Agricultural system";
            this.lblAnnualCropland.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxAnnualCropland
            // 
            this.tbxAnnualCropland.Location = new System.Drawing.Point( 130, 82 );
            this.tbxAnnualCropland.Name = "tbxAnnualCropland";
            this.tbxAnnualCropland.Size = new System.Drawing.Size( 293, 20 );
            this.tbxAnnualCropland.TabIndex = 93;
            this.uvCropland.GetValidationSettings( this.tbxAnnualCropland ).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullDBNullOrEmptyString;
            this.uvCropland.GetValidationSettings( this.tbxAnnualCropland ).IsRequired = true;
            this.uvCropland.GetValidationSettings( this.tbxAnnualCropland ).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings( this.tbxAnnualCropland ).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            this.tbxAnnualCropland.Visible = false;
            this.tbxAnnualCropland.TextChanged += new System.EventHandler( this.tbxAnnualCropland_TextChanged );
            // 
            // uvCropland
            // 
            this.uvCropland.ErrorImagePadding = 3;
            this.uvCropland.ErrorImageSize = new System.Drawing.Size( 15, 15 );
            validationGroup1.Key = "vgCropland";
            this.uvCropland.ValidationGroups.Add( validationGroup1 );
            this.uvCropland.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            // 
            // ucLandTypeCropland
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add( this.gbxLandTypeData );
            this.Name = "ucLandTypeCropland";
            this.Size = new System.Drawing.Size( 824, 380 );
            this.VisibleChanged += new System.EventHandler( this.ucLandTypeCropland_VisibleChanged );
            ( ( System.ComponentModel.ISupportInitialize )( this.uddDataList ) ).EndInit();
            this.gbxLandTypeData.ResumeLayout( false );
            this.gbxLandTypeData.PerformLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneCarbonFraction ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneHarvestCycle ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uCbxCroplandType ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneAnnualEF ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneBiomassCStock ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneBiomassAccRate ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneBiomassCLoss ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneReferenceCarbonStock ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneInput ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneTillage ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneLandUse ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uneAboveGroundBiomass ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.uvCropland ) ).EndInit();
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxLandTypeData;
        private System.Windows.Forms.Label lblAnnualCropland;
        private Infragistics.Win.UltraWinGrid.UltraGrid uddDataList;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneAboveGroundBiomass;
        private System.Windows.Forms.Label lblAboveGroundBiomass;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneLandUse;
        private System.Windows.Forms.Label lblRelativeStockChangeFactor;
        private Infragistics.Win.Misc.UltraValidator uvCropland;
        private System.Windows.Forms.Label lblBiomassCLoss;
        private System.Windows.Forms.Label lblBiomassAccRate;
        private System.Windows.Forms.Label lblAnnualEmissionFactor;
        private System.Windows.Forms.Label lblBiomassCarbonStock;
        private System.Windows.Forms.Label lblInput;
        private System.Windows.Forms.Label lblTillage;
        private System.Windows.Forms.Label lblLandUse;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneInput;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneTillage;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneReferenceCarbonStock;
        private System.Windows.Forms.Label lblReferenceCarbonStock;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassAccRate;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassCLoss;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneAnnualEF;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassCStock;
        private System.Windows.Forms.Label lblRiceEcosystem;
        private System.Windows.Forms.RadioButton rbtnAnnualCrops;
        private System.Windows.Forms.RadioButton rbtnPerennialCrops;
        private System.Windows.Forms.TextBox tbxAnnualCropland;
        private Infragistics.Win.UltraWinGrid.UltraCombo uCbxCroplandType;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneHarvestCycle;
        private System.Windows.Forms.Label lblHarvestCycle;
        private System.Windows.Forms.CheckBox cbxRiceEcosystem;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFraction;
        private System.Windows.Forms.Label lblCarbonFraction;
    }
}
