namespace PRILANIX
{
    partial class ucLandTypeOtherland
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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
            Infragistics.Win.Misc.ValidationGroup validationGroup1 = new Infragistics.Win.Misc.ValidationGroup("vgCropland");
            this.uddDataList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbxLandTypeData = new System.Windows.Forms.GroupBox();
            this.uneCarbonFraction = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCarbonFraction = new System.Windows.Forms.Label();
            this.uneBiomassStocks = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblBiomassStock = new System.Windows.Forms.Label();
            this.uneAnnualEF = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneBiomassCGrowth = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneBiomassCLoss = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneReferenceCarbonStock = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblReferenceCarbonStock = new System.Windows.Forms.Label();
            this.lblLandUse = new System.Windows.Forms.Label();
            this.uneInput = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneTillage = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblManagement = new System.Windows.Forms.Label();
            this.lblInput = new System.Windows.Forms.Label();
            this.lblAnnualEmissionFactor = new System.Windows.Forms.Label();
            this.lblBiomassCLoss = new System.Windows.Forms.Label();
            this.lblBiomassCarbonGrowth = new System.Windows.Forms.Label();
            this.uneLandUse = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblRelativeStockChangeFactor = new System.Windows.Forms.Label();
            this.uvCropland = new Infragistics.Win.Misc.UltraValidator(this.components);
            
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).BeginInit();
            this.gbxLandTypeData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAnnualEF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCGrowth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCLoss)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvCropland)).BeginInit();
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
            this.uddDataList.Location = new System.Drawing.Point(0, 14);
            this.uddDataList.Name = "uddDataList";
            this.uddDataList.Size = new System.Drawing.Size(643, 230);
            this.uddDataList.TabIndex = 62;
            this.uddDataList.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChangeOrLostFocus;
            this.uddDataList.Visible = false;
            this.uddDataList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddDataList_InitializeLayout);
            this.uddDataList.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.uddDataList_AfterSelectChange);
            // 
            // gbxLandTypeData
            // 
            this.gbxLandTypeData.Controls.Add(this.uneCarbonFraction);
            this.gbxLandTypeData.Controls.Add(this.lblCarbonFraction);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassStocks);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassStock);
            this.gbxLandTypeData.Controls.Add(this.uneAnnualEF);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassCGrowth);
            this.gbxLandTypeData.Controls.Add(this.uneBiomassCLoss);
            this.gbxLandTypeData.Controls.Add(this.uneReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.lblReferenceCarbonStock);
            this.gbxLandTypeData.Controls.Add(this.lblLandUse);
            this.gbxLandTypeData.Controls.Add(this.uneInput);
            this.gbxLandTypeData.Controls.Add(this.uneTillage);
            this.gbxLandTypeData.Controls.Add(this.lblManagement);
            this.gbxLandTypeData.Controls.Add(this.lblInput);
            this.gbxLandTypeData.Controls.Add(this.lblAnnualEmissionFactor);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassCLoss);
            this.gbxLandTypeData.Controls.Add(this.lblBiomassCarbonGrowth);
            this.gbxLandTypeData.Controls.Add(this.uneLandUse);
            this.gbxLandTypeData.Controls.Add(this.lblRelativeStockChangeFactor);
            this.gbxLandTypeData.Controls.Add(this.uddDataList);
            this.gbxLandTypeData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxLandTypeData.Location = new System.Drawing.Point(0, 0);
            this.gbxLandTypeData.Name = "gbxLandTypeData";
            this.gbxLandTypeData.Size = new System.Drawing.Size(790, 250);
            this.gbxLandTypeData.TabIndex = 37;
            this.gbxLandTypeData.TabStop = false;
            this.gbxLandTypeData.Text = "Other Land Data";
            // 
            // uneCarbonFraction
            // 
            this.uneCarbonFraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneCarbonFraction.Location = new System.Drawing.Point(678, 81);
            this.uneCarbonFraction.MaskInput = "{double:1.3}";
            this.uneCarbonFraction.MaxValue = 1;
            this.uneCarbonFraction.MinValue = 0;
            this.uneCarbonFraction.Name = "uneCarbonFraction";
            this.uneCarbonFraction.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCarbonFraction.PromptChar = ' ';
            this.uneCarbonFraction.Size = new System.Drawing.Size(87, 21);
            this.uneCarbonFraction.TabIndex = 104;
            this.uvCropland.GetValidationSettings(this.uneCarbonFraction).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NotConsideredAsEmpty;
            this.uvCropland.GetValidationSettings(this.uneCarbonFraction).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneCarbonFraction).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnExit;
            this.uneCarbonFraction.ValueChanged += new System.EventHandler(this.uneCarbonFraction_ValueChanged);
            // 
            // lblCarbonFraction
            // 
            this.lblCarbonFraction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCarbonFraction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCarbonFraction.Location = new System.Drawing.Point(304, 85);
            this.lblCarbonFraction.Name = "lblCarbonFraction";
            this.lblCarbonFraction.Size = new System.Drawing.Size(368, 20);
            this.lblCarbonFraction.TabIndex = 103;
            this.lblCarbonFraction.Text = "Carbon fraction of dry matter";
            this.lblCarbonFraction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneBiomassStocks
            // 
            this.uneBiomassStocks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassStocks.Location = new System.Drawing.Point(678, 19);
            this.uneBiomassStocks.MaskInput = "{double:6.3}";
            this.uneBiomassStocks.MaxValue = 100000;
            this.uneBiomassStocks.MinValue = 0;
            this.uneBiomassStocks.Name = "uneBiomassStocks";
            this.uneBiomassStocks.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassStocks.PromptChar = ' ';
            this.uneBiomassStocks.Size = new System.Drawing.Size(87, 21);
            this.uneBiomassStocks.TabIndex = 90;
            this.uneBiomassStocks.ValueChanged += new System.EventHandler(this.uneBiomassStocks_ValueChanged);
            this.uneBiomassStocks.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassStocks_BeforeEnterEditMode);
            // 
            // lblBiomassStock
            // 
            this.lblBiomassStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassStock.Location = new System.Drawing.Point(304, 23);
            this.lblBiomassStock.Name = "lblBiomassStock";
            this.lblBiomassStock.Size = new System.Drawing.Size(368, 20);
            this.lblBiomassStock.TabIndex = 89;
            this.lblBiomassStock.Text = "Default biomass stocks before the conversion";
            this.lblBiomassStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneAnnualEF
            // 
            this.uneAnnualEF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton1.Control = this.uddDataList;
            dropDownEditorButton1.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneAnnualEF.ButtonsRight.Add(dropDownEditorButton1);
            this.uneAnnualEF.Location = new System.Drawing.Point(678, 111);
            this.uneAnnualEF.MaskInput = "{double:6.3}";
            this.uneAnnualEF.MaxValue = 100000;
            this.uneAnnualEF.MinValue = 0;
            this.uneAnnualEF.Name = "uneAnnualEF";
            this.uneAnnualEF.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneAnnualEF.PromptChar = ' ';
            this.uneAnnualEF.Size = new System.Drawing.Size(87, 21);
            this.uneAnnualEF.TabIndex = 88;
            this.uneAnnualEF.ValueChanged += new System.EventHandler(this.uneAnnualEF_ValueChanged);
            this.uneAnnualEF.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneAnnualEF_BeforeEnterEditMode);
            // 
            // uneBiomassCGrowth
            // 
            this.uneBiomassCGrowth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassCGrowth.Location = new System.Drawing.Point(500, 188);
            this.uneBiomassCGrowth.MaskInput = "{double:6.3}";
            this.uneBiomassCGrowth.MaxValue = 100000;
            this.uneBiomassCGrowth.MinValue = 0;
            this.uneBiomassCGrowth.Name = "uneBiomassCGrowth";
            this.uneBiomassCGrowth.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassCGrowth.PromptChar = ' ';
            this.uneBiomassCGrowth.Size = new System.Drawing.Size(87, 21);
            this.uneBiomassCGrowth.TabIndex = 86;
            this.uneBiomassCGrowth.Visible = false;
            this.uneBiomassCGrowth.ValueChanged += new System.EventHandler(this.uneBiomassCGrowth_ValueChanged);
            this.uneBiomassCGrowth.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassCGrowth_BeforeEnterEditMode);
            // 
            // uneBiomassCLoss
            // 
            this.uneBiomassCLoss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uneBiomassCLoss.Location = new System.Drawing.Point(500, 168);
            this.uneBiomassCLoss.MaskInput = "{double:6.3}";
            this.uneBiomassCLoss.MaxValue = 100000;
            this.uneBiomassCLoss.MinValue = 0;
            this.uneBiomassCLoss.Name = "uneBiomassCLoss";
            this.uneBiomassCLoss.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneBiomassCLoss.PromptChar = ' ';
            this.uneBiomassCLoss.Size = new System.Drawing.Size(87, 21);
            this.uneBiomassCLoss.TabIndex = 85;
            this.uneBiomassCLoss.Visible = false;
            this.uneBiomassCLoss.ValueChanged += new System.EventHandler(this.uneBiomassCLoss_ValueChanged);
            this.uneBiomassCLoss.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneBiomassCLoss_BeforeEnterEditMode);
            // 
            // uneReferenceCarbonStock
            // 
            this.uneReferenceCarbonStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dropDownEditorButton2.Control = this.uddDataList;
            dropDownEditorButton2.PreferredDropDownSize = new System.Drawing.Size(0, 0);
            this.uneReferenceCarbonStock.ButtonsRight.Add(dropDownEditorButton2);
            this.uneReferenceCarbonStock.Location = new System.Drawing.Point(678, 49);
            this.uneReferenceCarbonStock.MaskInput = "{double:6.3}";
            this.uneReferenceCarbonStock.MaxValue = 100000;
            this.uneReferenceCarbonStock.MinValue = 0;
            this.uneReferenceCarbonStock.Name = "uneReferenceCarbonStock";
            this.uneReferenceCarbonStock.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneReferenceCarbonStock.PromptChar = ' ';
            this.uneReferenceCarbonStock.Size = new System.Drawing.Size(87, 21);
            this.uneReferenceCarbonStock.TabIndex = 84;
            this.uneReferenceCarbonStock.ValueChanged += new System.EventHandler(this.uneReferenceCarbonStock_ValueChanged);
            this.uneReferenceCarbonStock.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneReferenceCarbonStock_BeforeEnterEditMode);
            // 
            // lblReferenceCarbonStock
            // 
            this.lblReferenceCarbonStock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReferenceCarbonStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblReferenceCarbonStock.Location = new System.Drawing.Point(304, 53);
            this.lblReferenceCarbonStock.Name = "lblReferenceCarbonStock";
            this.lblReferenceCarbonStock.Size = new System.Drawing.Size(368, 20);
            this.lblReferenceCarbonStock.TabIndex = 83;
            this.lblReferenceCarbonStock.Text = "Reference soil organic carbon (SOC) stock";
            this.lblReferenceCarbonStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLandUse
            // 
            this.lblLandUse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLandUse.Location = new System.Drawing.Point(11, 54);
            this.lblLandUse.Name = "lblLandUse";
            this.lblLandUse.Size = new System.Drawing.Size(139, 20);
            this.lblLandUse.TabIndex = 82;
            this.lblLandUse.Text = "Land use (FLU)";
            this.lblLandUse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uneInput
            // 
            this.uneInput.Location = new System.Drawing.Point(156, 111);
            this.uneInput.MaskInput = "{double:6.3}";
            this.uneInput.MaxValue = 100000;
            this.uneInput.MinValue = 0;
            this.uneInput.Name = "uneInput";
            this.uneInput.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneInput.PromptChar = ' ';
            this.uneInput.Size = new System.Drawing.Size(81, 21);
            this.uneInput.TabIndex = 81;
            this.uvCropland.GetValidationSettings(this.uneInput).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmpty;
            this.uvCropland.GetValidationSettings(this.uneInput).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneInput).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings(this.uneInput).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnExit;
            this.uneInput.ValueChanged += new System.EventHandler(this.uneInput_ValueChanged);
            this.uneInput.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneInput_BeforeEnterEditMode);
            // 
            // uneTillage
            // 
            this.uneTillage.Location = new System.Drawing.Point(156, 81);
            this.uneTillage.MaskInput = "{double:6.3}";
            this.uneTillage.MaxValue = 100000;
            this.uneTillage.MinValue = 0;
            this.uneTillage.Name = "uneTillage";
            this.uneTillage.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneTillage.PromptChar = ' ';
            this.uneTillage.Size = new System.Drawing.Size(81, 21);
            this.uneTillage.TabIndex = 80;
            this.uvCropland.GetValidationSettings(this.uneTillage).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmpty;
            this.uvCropland.GetValidationSettings(this.uneTillage).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneTillage).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings(this.uneTillage).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnExit;
            this.uneTillage.ValueChanged += new System.EventHandler(this.uneTillage_ValueChanged);
            this.uneTillage.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneTillage_BeforeEnterEditMode);
            // 
            // lblManagement
            // 
            this.lblManagement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblManagement.Location = new System.Drawing.Point(11, 85);
            this.lblManagement.Name = "lblManagement";
            this.lblManagement.Size = new System.Drawing.Size(139, 20);
            this.lblManagement.TabIndex = 79;
            this.lblManagement.Text = "Management (FMG)";
            this.lblManagement.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInput
            // 
            this.lblInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblInput.Location = new System.Drawing.Point(11, 115);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(139, 20);
            this.lblInput.TabIndex = 78;
            this.lblInput.Text = "Input (FI)";
            this.lblInput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAnnualEmissionFactor
            // 
            this.lblAnnualEmissionFactor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAnnualEmissionFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblAnnualEmissionFactor.Location = new System.Drawing.Point(304, 116);
            this.lblAnnualEmissionFactor.Name = "lblAnnualEmissionFactor";
            this.lblAnnualEmissionFactor.Size = new System.Drawing.Size(368, 20);
            this.lblAnnualEmissionFactor.TabIndex = 74;
            this.lblAnnualEmissionFactor.Text = "Default emission factor";
            this.lblAnnualEmissionFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBiomassCLoss
            // 
            this.lblBiomassCLoss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassCLoss.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassCLoss.Location = new System.Drawing.Point(203, 172);
            this.lblBiomassCLoss.Name = "lblBiomassCLoss";
            this.lblBiomassCLoss.Size = new System.Drawing.Size(291, 20);
            this.lblBiomassCLoss.TabIndex = 72;
            this.lblBiomassCLoss.Text = "Default biomass carbon loss (L)";
            this.lblBiomassCLoss.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBiomassCLoss.Visible = false;
            // 
            // lblBiomassCarbonGrowth
            // 
            this.lblBiomassCarbonGrowth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiomassCarbonGrowth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBiomassCarbonGrowth.Location = new System.Drawing.Point(203, 192);
            this.lblBiomassCarbonGrowth.Name = "lblBiomassCarbonGrowth";
            this.lblBiomassCarbonGrowth.Size = new System.Drawing.Size(291, 20);
            this.lblBiomassCarbonGrowth.TabIndex = 70;
            this.lblBiomassCarbonGrowth.Text = "Biomass carbon growth";
            this.lblBiomassCarbonGrowth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBiomassCarbonGrowth.Visible = false;
            // 
            // uneLandUse
            // 
            this.uneLandUse.Location = new System.Drawing.Point(156, 50);
            this.uneLandUse.MaskInput = "{double:6.3}";
            this.uneLandUse.MaxValue = 100000;
            this.uneLandUse.MinValue = 0;
            this.uneLandUse.Name = "uneLandUse";
            this.uneLandUse.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneLandUse.PromptChar = ' ';
            this.uneLandUse.Size = new System.Drawing.Size(81, 21);
            this.uneLandUse.TabIndex = 69;
            this.uvCropland.GetValidationSettings(this.uneLandUse).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmpty;
            this.uvCropland.GetValidationSettings(this.uneLandUse).IsRequired = true;
            this.uvCropland.GetValidationSettings(this.uneLandUse).ValidationGroupKey = "vgCropland";
            this.uvCropland.GetValidationSettings(this.uneLandUse).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnExit;
            this.uneLandUse.ValueChanged += new System.EventHandler(this.uneLandUse_ValueChanged);
            this.uneLandUse.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.uneLandUse_BeforeEnterEditMode);
            // 
            // lblRelativeStockChangeFactor
            // 
            this.lblRelativeStockChangeFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblRelativeStockChangeFactor.Location = new System.Drawing.Point(11, 23);
            this.lblRelativeStockChangeFactor.Name = "lblRelativeStockChangeFactor";
            this.lblRelativeStockChangeFactor.Size = new System.Drawing.Size(226, 20);
            this.lblRelativeStockChangeFactor.TabIndex = 68;
            this.lblRelativeStockChangeFactor.Text = "Relative stock change factor";
            this.lblRelativeStockChangeFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uvCropland
            // 
            this.uvCropland.ErrorImagePadding = 3;
            this.uvCropland.ErrorImageSize = new System.Drawing.Size(15, 15);
            validationGroup1.Key = "vgCropland";
            this.uvCropland.ValidationGroups.Add(validationGroup1);
            this.uvCropland.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnExit;
            // 
            // ucLandTypeOtherland
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gbxLandTypeData);
            this.Name = "ucLandTypeOtherland";
            this.Size = new System.Drawing.Size(790, 250);
            this.VisibleChanged += new System.EventHandler(this.ucLandTypeOtherland_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.uddDataList)).EndInit();
            this.gbxLandTypeData.ResumeLayout(false);
            this.gbxLandTypeData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneCarbonFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassStocks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneAnnualEF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCGrowth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneBiomassCLoss)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneReferenceCarbonStock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneTillage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneLandUse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uvCropland)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxLandTypeData;
        private Infragistics.Win.UltraWinGrid.UltraGrid uddDataList;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneLandUse;
        private System.Windows.Forms.Label lblRelativeStockChangeFactor;
        private Infragistics.Win.Misc.UltraValidator uvCropland;
        private System.Windows.Forms.Label lblBiomassCLoss;
        private System.Windows.Forms.Label lblBiomassCarbonGrowth;
        private System.Windows.Forms.Label lblAnnualEmissionFactor;
        private System.Windows.Forms.Label lblInput;
        private System.Windows.Forms.Label lblManagement;
        private System.Windows.Forms.Label lblLandUse;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneInput;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneTillage;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneReferenceCarbonStock;
        private System.Windows.Forms.Label lblReferenceCarbonStock;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassCGrowth;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassCLoss;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneAnnualEF;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneBiomassStocks;
        private System.Windows.Forms.Label lblBiomassStock;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCarbonFraction;
        private System.Windows.Forms.Label lblCarbonFraction;
    }
}
