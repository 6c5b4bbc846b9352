namespace PRILANIX
{
    partial class ucLandTypeGrassland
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton1 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton2 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton3 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton4 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton5 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton6 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton7 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton8 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dropDownEditorButton9 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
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
            Infragistics.Win.Misc.ValidationGroup validationGroup1 = new Infragistics.Win.Misc.ValidationGroup("vgCropland");
            this.uddDataList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbxLandTypeData = new System.Windows.Forms.GroupBox();
            this.uneBiomassStockWoodyAfter = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBiomassStockWoodyAfter = new System.Windows.Forms.Label();
            this.uneBiomassStockHerbAfter = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBiomassStockHerbAfter = new System.Windows.Forms.Label();
            this.uneBiomassStockWoody = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBiomassStockHerb = new System.Windows.Forms.Label();
            this.uneCarbonFractionWoody = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFractionWoody = new System.Windows.Forms.Label();
            this.uneCarbonFractionHerb = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFractionHerb = new System.Windows.Forms.Label();
            this.uneBiomassStockHerb = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBiomassStockWoody = new System.Windows.Forms.Label();
            this.uneAnnualEF = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblAnnualEmissionFactor = new System.Windows.Forms.Label();
            this.lblLandUse = new System.Windows.Forms.Label();
            this.uneInput = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneTillage = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblManagement = new System.Windows.Forms.Label();
            this.lblInput = new System.Windows.Forms.Label();
            this.uneLandUse = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblRelativeStockChangeFactor = new System.Windows.Forms.Label();
            this.uneReferenceCarbonStock = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblReferenceCarbonStock = new System.Windows.Forms.Label();
            this.uneExpansionFactor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblExpansionFactor = new System.Windows.Forms.Label();
            this.uCbxVegetationType = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.lblVegetationType = new System.Windows.Forms.Label();
            this.chkImprovedGrassland = new System.Windows.Forms.CheckBox();
            this.lblImprovedGrassland = new System.Windows.Forms.Label();
            this.uvGrassland = new Infragistics.Win.Misc.UltraValidator(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).BeginInit();
            this.gbxLandTypeData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockWoodyAfter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockHerbAfter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockWoody)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionWoody)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionHerb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockHerb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAnnualEF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneExpansionFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxVegetationType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvGrassland)).BeginInit();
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
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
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
            this.uddDataList.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uddDataList.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.uddDataList.Location = new System.Drawing.Point(3, 68);
            this.uddDataList.Name = "uddDataList";
            this.uddDataList.Size = new System.Drawing.Size(667, 339);
            this.uddDataList.TabIndex = 62;
            this.uddDataList.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.uddDataList.Visible = false;
            this.uddDataList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddDataList_InitializeLayout);
            this.uddDataList.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.uddDataList_AfterSelectChange);
            // 
            // gbxLandTypeData
            // 
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStockWoodyAfter);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStockWoodyAfter);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStockHerbAfter);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStockHerbAfter);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStockWoody);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStockHerb);
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFractionWoody);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFractionWoody);
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFractionHerb);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFractionHerb);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStockHerb);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStockWoody);
            this.gbxLandTypeData.Controls.Add(this.uneAnnualEF);
            this.gbxLandTypeData.Controls.Add(this.lblAnnualEmissionFactor);
            this.gbxLandTypeData.Controls.Add(this.lblLandUse);
            this.gbxLandTypeData.Controls.Add(this.uneInput);
            this.gbxLandTypeData.Controls.Add(this.uneTillage);
            this.gbxLandTypeData.Controls.Add(this.lblManagement);
            this.gbxLandTypeData.Controls.Add(this.lblInput);
            this.gbxLandTypeData.Controls.Add(this.uneLandUse);
            this.gbxLandTypeData.Controls.Add(this.lblRelativeStockChangeFactor);
            this.gbxLandTypeData.Controls.Add(this.uneReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.lblReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.uneExpansionFactor);
            this.gbxLandTypeData.Controls.Add(this.lblExpansionFactor);
            this.gbxLandTypeData.Controls.Add(this.uCbxVegetationType);
            this.gbxLandTypeData.Controls.Add(this.lblVegetationType);
            this.gbxLandTypeData.Controls.Add(this.chkImprovedGrassland);
            this.gbxLandTypeData.Controls.Add(this.lblImprovedGrassland);
            this.gbxLandTypeData.Controls.Add(this.uddDataList);
            this.gbxLandTypeData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxLandTypeData.Location = new System.Drawing.Point(0, 0);
            this.gbxLandTypeData.Name = "gbxLandTypeData";
            this.gbxLandTypeData.Size = new System.Drawing.Size(738, 413);
            this.gbxLandTypeData.TabIndex = 37;
            this.gbxLandTypeData.TabStop = false;
            this.gbxLandTypeData.Text = "Grassland Data";
            // 
            // uneBiomassStockWoodyAfter
            // 
            this.uneBiomassStockWoodyAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassStockWoodyAfter.Location = new System.Drawing.Point(611, 233);
            this.uneBiomassStockWoodyAfter.MaskInput = "{double:6.3}";
            this.uneBiomassStockWoodyAfter.MaxValue = 100000;
            this.uneBiomassStockWoodyAfter.MinValue = 0;
            this.uneBiomassStockWoodyAfter.Name = "uneBiomassStockWoodyAfter";
            this.uneBiomassStockWoodyAfter.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStockWoodyAfter.PromptChar = ' ';
            this.uneBiomassStockWoodyAfter.Size = new System.Drawing.Size(106, 21);
            this.uneBiomassStockWoodyAfter.TabIndex = 110;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockWoodyAfter).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockWoodyAfter).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockWoodyAfter).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneBiomassStockWoodyAfter.ValueChanged += new System.EventHandler(this.uneBiomassStockWoodyAfter_ValueChanged);
            this.uneBiomassStockWoodyAfter.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassStockHerbAfter_BeforeEnterEditMode);
            // 
            // lblBiomassStockWoodyAfter
            // 
            this.lblBiomassStockWoodyAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStockWoodyAfter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStockWoodyAfter.Location = new System.Drawing.Point(17, 237);
            this.lblBiomassStockWoodyAfter.Name = "lblBiomassStockWoodyAfter";
            this.lblBiomassStockWoodyAfter.Size = new System.Drawing.Size(588, 20);
            this.lblBiomassStockWoodyAfter.TabIndex = 109;
            this.lblBiomassStockWoodyAfter.Text = "Default woody biomass stocks after conversion from other land use";
            this.lblBiomassStockWoodyAfter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBiomassStockHerbAfter
            // 
            this.uneBiomassStockHerbAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton1.Control = this.uddDataList;
            dropDownEditorButton1.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneBiomassStockHerbAfter.ButtonsRight.Add(dropDownEditorButton1);
            this.uneBiomassStockHerbAfter.Location = new System.Drawing.Point(611, 203);
            this.uneBiomassStockHerbAfter.MaskInput = "{double:6.3}";
            this.uneBiomassStockHerbAfter.MaxValue = 100000;
            this.uneBiomassStockHerbAfter.MinValue = 0;
            this.uneBiomassStockHerbAfter.Name = "uneBiomassStockHerbAfter";
            this.uneBiomassStockHerbAfter.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStockHerbAfter.PromptChar = ' ';
            this.uneBiomassStockHerbAfter.Size = new System.Drawing.Size(106, 21);
            this.uneBiomassStockHerbAfter.TabIndex = 108;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockHerbAfter).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockHerbAfter).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockHerbAfter).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneBiomassStockHerbAfter.ValueChanged += new System.EventHandler(this.uneBiomassStockHerbAfter_ValueChanged);
            this.uneBiomassStockHerbAfter.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassStockHerbAfter_BeforeEnterEditMode);
            // 
            // lblBiomassStockHerbAfter
            // 
            this.lblBiomassStockHerbAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStockHerbAfter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStockHerbAfter.Location = new System.Drawing.Point(17, 207);
            this.lblBiomassStockHerbAfter.Name = "lblBiomassStockHerbAfter";
            this.lblBiomassStockHerbAfter.Size = new System.Drawing.Size(588, 20);
            this.lblBiomassStockHerbAfter.TabIndex = 107;
            this.lblBiomassStockHerbAfter.Text = "Default herbaceous biomass stocks after conversion from other land use";
            this.lblBiomassStockHerbAfter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBiomassStockWoody
            // 
            this.uneBiomassStockWoody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassStockWoody.Location = new System.Drawing.Point(611, 173);
            this.uneBiomassStockWoody.MaskInput = "{double:6.3}";
            this.uneBiomassStockWoody.MaxValue = 100000;
            this.uneBiomassStockWoody.MinValue = 0;
            this.uneBiomassStockWoody.Name = "uneBiomassStockWoody";
            this.uneBiomassStockWoody.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStockWoody.PromptChar = ' ';
            this.uneBiomassStockWoody.Size = new System.Drawing.Size(106, 21);
            this.uneBiomassStockWoody.TabIndex = 106;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockWoody).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockWoody).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockWoody).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneBiomassStockWoody.ValueChanged += new System.EventHandler(this.uneBiomassStockWoodyBefore_ValueChanged);
            // 
            // lblBiomassStockHerb
            // 
            this.lblBiomassStockHerb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStockHerb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStockHerb.Location = new System.Drawing.Point(17, 147);
            this.lblBiomassStockHerb.Name = "lblBiomassStockHerb";
            this.lblBiomassStockHerb.Size = new System.Drawing.Size(588, 20);
            this.lblBiomassStockHerb.TabIndex = 105;
            this.lblBiomassStockHerb.Text = "Default herbaceous biomass stocks before conversion to other land use";
            this.lblBiomassStockHerb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneCarbonFractionWoody
            // 
            this.uneCarbonFractionWoody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton2.Control = this.uddDataList;
            dropDownEditorButton2.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneCarbonFractionWoody.ButtonsRight.Add(dropDownEditorButton2);
            this.uneCarbonFractionWoody.Location = new System.Drawing.Point(611, 294);
            this.uneCarbonFractionWoody.MaskInput = "{double:1.3}";
            this.uneCarbonFractionWoody.MaxValue = 1;
            this.uneCarbonFractionWoody.MinValue = 0;
            this.uneCarbonFractionWoody.Name = "uneCarbonFractionWoody";
            this.uneCarbonFractionWoody.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFractionWoody.PromptChar = ' ';
            this.uneCarbonFractionWoody.Size = new System.Drawing.Size(106, 21);
            this.uneCarbonFractionWoody.TabIndex = 104;
            this.uvGrassland.GetValidationSettings(this.uneCarbonFractionWoody).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uneCarbonFractionWoody).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uneCarbonFractionWoody).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneCarbonFractionWoody.ValueChanged += new System.EventHandler(this.uneCarbonFractionWoody_ValueChanged);
            this.uneCarbonFractionWoody.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneCarbonFractionWoody_BeforeEnterEditMode);
            // 
            // lblCarbonFractionWoody
            // 
            this.lblCarbonFractionWoody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFractionWoody.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFractionWoody.Location = new System.Drawing.Point(17, 298);
            this.lblCarbonFractionWoody.Name = "lblCarbonFractionWoody";
            this.lblCarbonFractionWoody.Size = new System.Drawing.Size(588, 20);
            this.lblCarbonFractionWoody.TabIndex = 103;
            this.lblCarbonFractionWoody.Text = "Carbon fraction of dry matter for woody biomass";
            this.lblCarbonFractionWoody.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneCarbonFractionHerb
            // 
            this.uneCarbonFractionHerb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneCarbonFractionHerb.Location = new System.Drawing.Point(611, 264);
            this.uneCarbonFractionHerb.MaskInput = "{double:1.3}";
            this.uneCarbonFractionHerb.MaxValue = 1;
            this.uneCarbonFractionHerb.MinValue = 0;
            this.uneCarbonFractionHerb.Name = "uneCarbonFractionHerb";
            this.uneCarbonFractionHerb.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFractionHerb.PromptChar = ' ';
            this.uneCarbonFractionHerb.Size = new System.Drawing.Size(106, 21);
            this.uneCarbonFractionHerb.TabIndex = 102;
            this.uvGrassland.GetValidationSettings(this.uneCarbonFractionHerb).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uneCarbonFractionHerb).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uneCarbonFractionHerb).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneCarbonFractionHerb.ValueChanged += new System.EventHandler(this.uneCarbonFractionHerb_ValueChanged);
            // 
            // lblCarbonFractionHerb
            // 
            this.lblCarbonFractionHerb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFractionHerb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFractionHerb.Location = new System.Drawing.Point(17, 268);
            this.lblCarbonFractionHerb.Name = "lblCarbonFractionHerb";
            this.lblCarbonFractionHerb.Size = new System.Drawing.Size(588, 20);
            this.lblCarbonFractionHerb.TabIndex = 101;
            this.lblCarbonFractionHerb.Text = "Carbon fraction of dry matter for herbaceous  biomass";
            this.lblCarbonFractionHerb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBiomassStockHerb
            // 
            this.uneBiomassStockHerb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton3.Control = this.uddDataList;
            dropDownEditorButton3.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneBiomassStockHerb.ButtonsRight.Add(dropDownEditorButton3);
            this.uneBiomassStockHerb.Location = new System.Drawing.Point(611, 143);
            this.uneBiomassStockHerb.MaskInput = "{double:6.3}";
            this.uneBiomassStockHerb.MaxValue = 100000;
            this.uneBiomassStockHerb.MinValue = 0;
            this.uneBiomassStockHerb.Name = "uneBiomassStockHerb";
            this.uneBiomassStockHerb.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStockHerb.PromptChar = ' ';
            this.uneBiomassStockHerb.Size = new System.Drawing.Size(106, 21);
            this.uneBiomassStockHerb.TabIndex = 97;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockHerb).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockHerb).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uneBiomassStockHerb).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneBiomassStockHerb.ValueChanged += new System.EventHandler(this.uneBiomassStockHerb_ValueChanged);
            this.uneBiomassStockHerb.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassStockHerb_BeforeEnterEditMode);
            // 
            // lblBiomassStockWoody
            // 
            this.lblBiomassStockWoody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStockWoody.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStockWoody.Location = new System.Drawing.Point(17, 177);
            this.lblBiomassStockWoody.Name = "lblBiomassStockWoody";
            this.lblBiomassStockWoody.Size = new System.Drawing.Size(588, 20);
            this.lblBiomassStockWoody.TabIndex = 96;
            this.lblBiomassStockWoody.Text = "Default woody biomass stocks before conversion to other land use";
            this.lblBiomassStockWoody.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneAnnualEF
            // 
            this.uneAnnualEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton4.Control = this.uddDataList;
            dropDownEditorButton4.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneAnnualEF.ButtonsRight.Add(dropDownEditorButton4);
            this.uneAnnualEF.Location = new System.Drawing.Point(611, 324);
            this.uneAnnualEF.MaskInput = "{double:6.3}";
            this.uneAnnualEF.MaxValue = 100000;
            this.uneAnnualEF.MinValue = 0;
            this.uneAnnualEF.Name = "uneAnnualEF";
            this.uneAnnualEF.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneAnnualEF.PromptChar = ' ';
            this.uneAnnualEF.Size = new System.Drawing.Size(106, 21);
            this.uneAnnualEF.TabIndex = 95;
            this.uneAnnualEF.ValueChanged += new System.EventHandler(this.uneAnnualEF_ValueChanged);
            this.uneAnnualEF.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneAnnualEF_BeforeEnterEditMode);
            // 
            // lblAnnualEmissionFactor
            // 
            this.lblAnnualEmissionFactor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAnnualEmissionFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAnnualEmissionFactor.Location = new System.Drawing.Point(17, 328);
            this.lblAnnualEmissionFactor.Name = "lblAnnualEmissionFactor";
            this.lblAnnualEmissionFactor.Size = new System.Drawing.Size(588, 20);
            this.lblAnnualEmissionFactor.TabIndex = 94;
            this.lblAnnualEmissionFactor.Text = "Annual emission factor for drained grassland organic soils";
            this.lblAnnualEmissionFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLandUse
            // 
            this.lblLandUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLandUse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLandUse.Location = new System.Drawing.Point(429, 55);
            this.lblLandUse.Name = "lblLandUse";
            this.lblLandUse.Size = new System.Drawing.Size(176, 20);
            this.lblLandUse.TabIndex = 93;
            this.lblLandUse.Text = "Land use (FLU)";
            this.lblLandUse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneInput
            // 
            this.uneInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton5.Control = this.uddDataList;
            dropDownEditorButton5.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneInput.ButtonsRight.Add(dropDownEditorButton5);
            this.uneInput.Location = new System.Drawing.Point(611, 112);
            this.uneInput.MaskInput = "{double:6.3}";
            this.uneInput.MaxValue = 100000;
            this.uneInput.MinValue = 0;
            this.uneInput.Name = "uneInput";
            this.uneInput.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneInput.PromptChar = ' ';
            this.uneInput.Size = new System.Drawing.Size(106, 21);
            this.uneInput.TabIndex = 92;
            this.uneInput.ValueChanged += new System.EventHandler(this.uneInput_ValueChanged);
            this.uneInput.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneInput_BeforeEnterEditMode);
            // 
            // uneTillage
            // 
            this.uneTillage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton6.Control = this.uddDataList;
            dropDownEditorButton6.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneTillage.ButtonsRight.Add(dropDownEditorButton6);
            this.uneTillage.Location = new System.Drawing.Point(611, 82);
            this.uneTillage.MaskInput = "{double:6.3}";
            this.uneTillage.MaxValue = 100000;
            this.uneTillage.MinValue = 0;
            this.uneTillage.Name = "uneTillage";
            this.uneTillage.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneTillage.PromptChar = ' ';
            this.uneTillage.Size = new System.Drawing.Size(106, 21);
            this.uneTillage.TabIndex = 91;
            this.uneTillage.ValueChanged += new System.EventHandler(this.uneTillage_ValueChanged);
            this.uneTillage.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneTillage_BeforeEnterEditMode);
            // 
            // lblManagement
            // 
            this.lblManagement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblManagement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblManagement.Location = new System.Drawing.Point(429, 86);
            this.lblManagement.Name = "lblManagement";
            this.lblManagement.Size = new System.Drawing.Size(176, 20);
            this.lblManagement.TabIndex = 90;
            this.lblManagement.Text = "Management (FMG)";
            this.lblManagement.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInput
            // 
            this.lblInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblInput.Location = new System.Drawing.Point(429, 116);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(176, 20);
            this.lblInput.TabIndex = 89;
            this.lblInput.Text = "Input (FI)";
            this.lblInput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneLandUse
            // 
            this.uneLandUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton7.Control = this.uddDataList;
            dropDownEditorButton7.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneLandUse.ButtonsRight.Add(dropDownEditorButton7);
            this.uneLandUse.Location = new System.Drawing.Point(611, 51);
            this.uneLandUse.MaskInput = "{double:6.3}";
            this.uneLandUse.MaxValue = 100000;
            this.uneLandUse.MinValue = 0;
            this.uneLandUse.Name = "uneLandUse";
            this.uneLandUse.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneLandUse.PromptChar = ' ';
            this.uneLandUse.Size = new System.Drawing.Size(106, 21);
            this.uneLandUse.TabIndex = 88;
            this.uneLandUse.ValueChanged += new System.EventHandler(this.uneLandUse_ValueChanged);
            this.uneLandUse.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneLandUse_BeforeEnterEditMode);
            // 
            // lblRelativeStockChangeFactor
            // 
            this.lblRelativeStockChangeFactor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRelativeStockChangeFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblRelativeStockChangeFactor.Location = new System.Drawing.Point(475, 24);
            this.lblRelativeStockChangeFactor.Name = "lblRelativeStockChangeFactor";
            this.lblRelativeStockChangeFactor.Size = new System.Drawing.Size(242, 20);
            this.lblRelativeStockChangeFactor.TabIndex = 87;
            this.lblRelativeStockChangeFactor.Text = "Relative stock change factor";
            this.lblRelativeStockChangeFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uneReferenceCarbonStock
            // 
            dropDownEditorButton8.Control = this.uddDataList;
            dropDownEditorButton8.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneReferenceCarbonStock.ButtonsRight.Add(dropDownEditorButton8);
            this.uneReferenceCarbonStock.Location = new System.Drawing.Point(296, 82);
            this.uneReferenceCarbonStock.MaskInput = "{double:6.3}";
            this.uneReferenceCarbonStock.MaxValue = 100000;
            this.uneReferenceCarbonStock.MinValue = 0;
            this.uneReferenceCarbonStock.Name = "uneReferenceCarbonStock";
            this.uneReferenceCarbonStock.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneReferenceCarbonStock.PromptChar = ' ';
            this.uneReferenceCarbonStock.Size = new System.Drawing.Size(106, 21);
            this.uneReferenceCarbonStock.TabIndex = 86;
            this.uneReferenceCarbonStock.ValueChanged += new System.EventHandler(this.uneReferenceCarbonStock_ValueChanged);
            this.uneReferenceCarbonStock.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneReferenceCarbonStock_BeforeEnterEditMode);
            // 
            // lblReferenceCarbonStock
            // 
            this.lblReferenceCarbonStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblReferenceCarbonStock.Location = new System.Drawing.Point(6, 86);
            this.lblReferenceCarbonStock.Name = "lblReferenceCarbonStock";
            this.lblReferenceCarbonStock.Size = new System.Drawing.Size(284, 20);
            this.lblReferenceCarbonStock.TabIndex = 85;
            this.lblReferenceCarbonStock.Text = "Reference soil organic carbon (SOC) stock";
            this.lblReferenceCarbonStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneExpansionFactor
            // 
            dropDownEditorButton9.Control = this.uddDataList;
            dropDownEditorButton9.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneExpansionFactor.ButtonsRight.Add(dropDownEditorButton9);
            this.uneExpansionFactor.Location = new System.Drawing.Point(112, 335);
            this.uneExpansionFactor.MaskInput = "{double:6.3}";
            this.uneExpansionFactor.MaxValue = 100000;
            this.uneExpansionFactor.MinValue = 0;
            this.uneExpansionFactor.Name = "uneExpansionFactor";
            this.uneExpansionFactor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneExpansionFactor.PromptChar = ' ';
            this.uneExpansionFactor.Size = new System.Drawing.Size(106, 21);
            this.uneExpansionFactor.TabIndex = 67;
            this.uvGrassland.GetValidationSettings(this.uneExpansionFactor).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrDBNullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uneExpansionFactor).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uneExpansionFactor).ValidationGroupKey = "vgCropland";
            this.uvGrassland.GetValidationSettings(this.uneExpansionFactor).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uneExpansionFactor.Visible = false;
            this.uneExpansionFactor.ValueChanged += new System.EventHandler(this.uneExpansionFactor_ValueChanged);
            this.uneExpansionFactor.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneExpansionFactor_BeforeEnterEditMode);
            // 
            // lblExpansionFactor
            // 
            this.lblExpansionFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblExpansionFactor.Location = new System.Drawing.Point(6, 339);
            this.lblExpansionFactor.Name = "lblExpansionFactor";
            this.lblExpansionFactor.Size = new System.Drawing.Size(100, 20);
            this.lblExpansionFactor.TabIndex = 66;
            this.lblExpansionFactor.Text = "Expansion factor";
            this.lblExpansionFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpansionFactor.Visible = false;
            // 
            // uCbxVegetationType
            // 
            this.uCbxVegetationType.CheckedListSettings.CheckStateMember = "";
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.uCbxVegetationType.DisplayLayout.Appearance = appearance7;
            this.uCbxVegetationType.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.uCbxVegetationType.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance8.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxVegetationType.DisplayLayout.GroupByBox.Appearance = appearance8;
            appearance9.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxVegetationType.DisplayLayout.GroupByBox.BandLabelAppearance = appearance9;
            this.uCbxVegetationType.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance10.BackColor2 = System.Drawing.SystemColors.Control;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uCbxVegetationType.DisplayLayout.GroupByBox.PromptAppearance = appearance10;
            this.uCbxVegetationType.DisplayLayout.MaxColScrollRegions = 1;
            this.uCbxVegetationType.DisplayLayout.MaxRowScrollRegions = 1;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uCbxVegetationType.DisplayLayout.Override.ActiveCellAppearance = appearance11;
            appearance12.BackColor = System.Drawing.SystemColors.Highlight;
            appearance12.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.uCbxVegetationType.DisplayLayout.Override.ActiveRowAppearance = appearance12;
            this.uCbxVegetationType.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.uCbxVegetationType.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            this.uCbxVegetationType.DisplayLayout.Override.CardAreaAppearance = appearance13;
            appearance14.BorderColor = System.Drawing.Color.Silver;
            appearance14.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.uCbxVegetationType.DisplayLayout.Override.CellAppearance = appearance14;
            this.uCbxVegetationType.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.uCbxVegetationType.DisplayLayout.Override.CellPadding = 0;
            appearance15.BackColor = System.Drawing.SystemColors.Control;
            appearance15.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance15.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance15.BorderColor = System.Drawing.SystemColors.Window;
            this.uCbxVegetationType.DisplayLayout.Override.GroupByRowAppearance = appearance15;
            appearance16.TextHAlignAsString = "Left";
            this.uCbxVegetationType.DisplayLayout.Override.HeaderAppearance = appearance16;
            this.uCbxVegetationType.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.uCbxVegetationType.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.BorderColor = System.Drawing.Color.Silver;
            this.uCbxVegetationType.DisplayLayout.Override.RowAppearance = appearance17;
            this.uCbxVegetationType.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance18.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uCbxVegetationType.DisplayLayout.Override.TemplateAddRowAppearance = appearance18;
            this.uCbxVegetationType.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.uCbxVegetationType.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.uCbxVegetationType.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.uCbxVegetationType.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCbxVegetationType.Location = new System.Drawing.Point(296, 19);
            this.uCbxVegetationType.Name = "uCbxVegetationType";
            this.uCbxVegetationType.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uCbxVegetationType.Size = new System.Drawing.Size(106, 22);
            this.uCbxVegetationType.TabIndex = 58;
            this.uvGrassland.GetValidationSettings(this.uCbxVegetationType).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
            this.uvGrassland.GetValidationSettings(this.uCbxVegetationType).IsRequired = true;
            this.uvGrassland.GetValidationSettings(this.uCbxVegetationType).ValidationGroupKey = "vgCropland";
            this.uvGrassland.GetValidationSettings(this.uCbxVegetationType).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            this.uCbxVegetationType.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uVegetationType_InitializeLayout);
            this.uCbxVegetationType.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.uCbxVegetationType_BeforeDropDown);
            this.uCbxVegetationType.ValueChanged += new System.EventHandler(this.uCbxVegetationType_ValueChanged);
            // 
            // lblVegetationType
            // 
            this.lblVegetationType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblVegetationType.Location = new System.Drawing.Point(6, 24);
            this.lblVegetationType.Name = "lblVegetationType";
            this.lblVegetationType.Size = new System.Drawing.Size(284, 20);
            this.lblVegetationType.TabIndex = 55;
            this.lblVegetationType.Text = "Vegetation type";
            this.lblVegetationType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkImprovedGrassland
            // 
            this.chkImprovedGrassland.AutoSize = true;
            this.chkImprovedGrassland.Location = new System.Drawing.Point(296, 54);
            this.chkImprovedGrassland.Name = "chkImprovedGrassland";
            this.chkImprovedGrassland.Size = new System.Drawing.Size(15, 14);
            this.chkImprovedGrassland.TabIndex = 39;
            this.chkImprovedGrassland.UseVisualStyleBackColor = true;
            this.chkImprovedGrassland.CheckedChanged += new System.EventHandler(this.chkImprovedGrassland_CheckedChanged);
            // 
            // lblImprovedGrassland
            // 
            this.lblImprovedGrassland.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblImprovedGrassland.Location = new System.Drawing.Point(6, 55);
            this.lblImprovedGrassland.Name = "lblImprovedGrassland";
            this.lblImprovedGrassland.Size = new System.Drawing.Size(284, 20);
            this.lblImprovedGrassland.TabIndex = 38;
            this.lblImprovedGrassland.Text = "Improved grassland";
            this.lblImprovedGrassland.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uvGrassland
            // 
            this.uvGrassland.ErrorImagePadding = 3;
            this.uvGrassland.ErrorImageSize = new System.Drawing.Size(15, 15);
            validationGroup1.Key = "vgCropland";
            this.uvGrassland.ValidationGroups.Add(validationGroup1);
            this.uvGrassland.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
            // 
            // ucLandTypeGrassland
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gbxLandTypeData);
            this.Name = "ucLandTypeGrassland";
            this.Size = new System.Drawing.Size(738, 413);
            this.VisibleChanged += new System.EventHandler(this.ucLandTypeGrassland_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).EndInit();
            this.gbxLandTypeData.ResumeLayout(false);
            this.gbxLandTypeData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockWoodyAfter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockHerbAfter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockWoody)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionWoody)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFractionHerb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStockHerb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAnnualEF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneExpansionFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCbxVegetationType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvGrassland)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxLandTypeData;
        private System.Windows.Forms.Label lblImprovedGrassland;
        private System.Windows.Forms.CheckBox chkImprovedGrassland;
        private System.Windows.Forms.Label lblVegetationType;
        private Infragistics.Win.UltraWinGrid.UltraCombo uCbxVegetationType;
        private Infragistics.Win.UltraWinGrid.UltraGrid uddDataList;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneExpansionFactor;
        private System.Windows.Forms.Label lblExpansionFactor;
        private Infragistics.Win.Misc.UltraValidator uvGrassland;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneReferenceCarbonStock;
        private System.Windows.Forms.Label lblReferenceCarbonStock;
        private System.Windows.Forms.Label lblLandUse;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneInput;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneTillage;
        private System.Windows.Forms.Label lblManagement;
        private System.Windows.Forms.Label lblInput;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneLandUse;
        private System.Windows.Forms.Label lblRelativeStockChangeFactor;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneAnnualEF;
        private System.Windows.Forms.Label lblAnnualEmissionFactor;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStockHerb;
        private System.Windows.Forms.Label lblBiomassStockWoody;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFractionHerb;
        private System.Windows.Forms.Label lblCarbonFractionHerb;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFractionWoody;
        private System.Windows.Forms.Label lblCarbonFractionWoody;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStockWoody;
        private System.Windows.Forms.Label lblBiomassStockHerb;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStockHerbAfter;
        private System.Windows.Forms.Label lblBiomassStockHerbAfter;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStockWoodyAfter;
        private System.Windows.Forms.Label lblBiomassStockWoodyAfter;
    }
}
