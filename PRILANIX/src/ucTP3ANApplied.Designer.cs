namespace PRILANIX
{
    partial class ucTP3ANApplied
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.grid3ANApplied = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.uneManureConstruction = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneManureFuel = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneManureFeed = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneFractionOfN = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneOtherOrganicAmendments = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneSewageSludgeApplied = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.uneCompostApplied = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblFractionAppliedToSoil = new System.Windows.Forms.Label();
            this.lblFractionAppliedToSoilValue = new System.Windows.Forms.Label();
            this.lblManureConstruction = new System.Windows.Forms.Label();
            this.lblManureFuel = new System.Windows.Forms.Label();
            this.lblManureFeed = new System.Windows.Forms.Label();
            this.lblFractionOfN = new System.Windows.Forms.Label();
            this.lblNAppliedToSoils = new System.Windows.Forms.Label();
            this.lblNAppliedToSoilsValue = new System.Windows.Forms.Label();
            this.lblOtherOrganicAmendments = new System.Windows.Forms.Label();
            this.lblSewageSludgeApplied = new System.Windows.Forms.Label();
            this.lblCompostApplied = new System.Windows.Forms.Label();
            this.lblSumCPP = new System.Windows.Forms.Label();
            this.lblSumSO = new System.Windows.Forms.Label();
            this.lblSumAll = new System.Windows.Forms.Label();
            this.lblSumAllValue = new System.Windows.Forms.Label();
            this.lblSumSOValue = new System.Windows.Forms.Label();
            this.lblSumCPPValue = new System.Windows.Forms.Label();
            this.btnLivestock = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.uttCalc = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.gbxWorksheet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3ANApplied)).BeginInit();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneManureConstruction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneManureFuel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneManureFeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneFractionOfN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneOtherOrganicAmendments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneSewageSludgeApplied)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCompostApplied)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxWorksheet
            // 
            this.gbxWorksheet.Controls.Add(this.lblLegendSector);
            this.gbxWorksheet.Controls.Add(this.lblSector);
            this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
            this.gbxWorksheet.Controls.Add(this.grid3ANApplied);
            this.gbxWorksheet.Controls.Add(this.gbxData);
            this.gbxWorksheet.Controls.Add(this.lblSubCategory);
            this.gbxWorksheet.Controls.Add(this.lblCategory);
            this.gbxWorksheet.Controls.Add(this.lblSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
            this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new System.Drawing.Size(931, 313);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new System.Drawing.Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // grid3ANApplied
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid3ANApplied.DisplayLayout.Appearance = appearance1;
            this.grid3ANApplied.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid3ANApplied.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid3ANApplied.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3ANApplied.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3ANApplied.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid3ANApplied.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3ANApplied.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3ANApplied.Location = new System.Drawing.Point(333, 32);
            this.grid3ANApplied.Name = "grid3ANApplied";
            this.grid3ANApplied.Size = new System.Drawing.Size(480, 45);
            this.grid3ANApplied.TabIndex = 9;
            this.grid3ANApplied.Visible = false;
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.uneManureConstruction);
            this.gbxData.Controls.Add(this.uneManureFuel);
            this.gbxData.Controls.Add(this.uneManureFeed);
            this.gbxData.Controls.Add(this.uneFractionOfN);
            this.gbxData.Controls.Add(this.uneOtherOrganicAmendments);
            this.gbxData.Controls.Add(this.uneSewageSludgeApplied);
            this.gbxData.Controls.Add(this.uneCompostApplied);
            this.gbxData.Controls.Add(this.lblFractionAppliedToSoil);
            this.gbxData.Controls.Add(this.lblFractionAppliedToSoilValue);
            this.gbxData.Controls.Add(this.lblManureConstruction);
            this.gbxData.Controls.Add(this.lblManureFuel);
            this.gbxData.Controls.Add(this.lblManureFeed);
            this.gbxData.Controls.Add(this.lblFractionOfN);
            this.gbxData.Controls.Add(this.lblNAppliedToSoils);
            this.gbxData.Controls.Add(this.lblNAppliedToSoilsValue);
            this.gbxData.Controls.Add(this.lblOtherOrganicAmendments);
            this.gbxData.Controls.Add(this.lblSewageSludgeApplied);
            this.gbxData.Controls.Add(this.lblCompostApplied);
            this.gbxData.Controls.Add(this.lblSumCPP);
            this.gbxData.Controls.Add(this.lblSumSO);
            this.gbxData.Controls.Add(this.lblSumAll);
            this.gbxData.Controls.Add(this.lblSumAllValue);
            this.gbxData.Controls.Add(this.lblSumSOValue);
            this.gbxData.Controls.Add(this.lblSumCPPValue);
            this.gbxData.Controls.Add(this.btnLivestock);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(919, 226);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // uneManureConstruction
            // 
            this.uneManureConstruction.Location = new System.Drawing.Point(792, 72);
            this.uneManureConstruction.Margin = new System.Windows.Forms.Padding(0);
            this.uneManureConstruction.MaskInput = "{double:1.2}";
            this.uneManureConstruction.MaxValue = 1D;
            this.uneManureConstruction.MinValue = 0D;
            this.uneManureConstruction.Name = "uneManureConstruction";
            this.uneManureConstruction.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneManureConstruction.PromptChar = ' ';
            this.uneManureConstruction.Size = new System.Drawing.Size(117, 21);
            this.uneManureConstruction.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.uneManureConstruction.SpinIncrement = 0.1D;
            this.uneManureConstruction.TabIndex = 54;
            this.uneManureConstruction.ValueChanged += new System.EventHandler(this.une4Params_ValueChanged);
            // 
            // uneManureFuel
            // 
            this.uneManureFuel.Location = new System.Drawing.Point(792, 49);
            this.uneManureFuel.Margin = new System.Windows.Forms.Padding(0);
            this.uneManureFuel.MaskInput = "{double:1.2}";
            this.uneManureFuel.MaxValue = 1D;
            this.uneManureFuel.MinValue = 0D;
            this.uneManureFuel.Name = "uneManureFuel";
            this.uneManureFuel.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneManureFuel.PromptChar = ' ';
            this.uneManureFuel.Size = new System.Drawing.Size(117, 21);
            this.uneManureFuel.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.uneManureFuel.SpinIncrement = 0.1D;
            this.uneManureFuel.TabIndex = 53;
            this.uneManureFuel.ValueChanged += new System.EventHandler(this.une4Params_ValueChanged);
            // 
            // uneManureFeed
            // 
            this.uneManureFeed.Location = new System.Drawing.Point(792, 26);
            this.uneManureFeed.Margin = new System.Windows.Forms.Padding(0);
            this.uneManureFeed.MaskInput = "{double:1.2}";
            this.uneManureFeed.MaxValue = 1D;
            this.uneManureFeed.MinValue = 0D;
            this.uneManureFeed.Name = "uneManureFeed";
            this.uneManureFeed.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneManureFeed.PromptChar = ' ';
            this.uneManureFeed.Size = new System.Drawing.Size(117, 21);
            this.uneManureFeed.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.uneManureFeed.SpinIncrement = 0.1D;
            this.uneManureFeed.TabIndex = 52;
            this.uneManureFeed.ValueChanged += new System.EventHandler(this.une4Params_ValueChanged);
            // 
            // uneFractionOfN
            // 
            this.uneFractionOfN.Location = new System.Drawing.Point(792, 142);
            this.uneFractionOfN.Margin = new System.Windows.Forms.Padding(0);
            this.uneFractionOfN.MaskInput = "{double:1.2}";
            this.uneFractionOfN.MaxValue = 1D;
            this.uneFractionOfN.MinValue = 0D;
            this.uneFractionOfN.Name = "uneFractionOfN";
            this.uneFractionOfN.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneFractionOfN.PromptChar = ' ';
            this.uneFractionOfN.Size = new System.Drawing.Size(117, 21);
            this.uneFractionOfN.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.uneFractionOfN.SpinIncrement = 0.1D;
            this.uneFractionOfN.TabIndex = 51;
            this.uneFractionOfN.ValueChanged += new System.EventHandler(this.une4Params_ValueChanged);
            // 
            // uneOtherOrganicAmendments
            // 
            this.uneOtherOrganicAmendments.Location = new System.Drawing.Point(287, 142);
            this.uneOtherOrganicAmendments.Margin = new System.Windows.Forms.Padding(0);
            this.uneOtherOrganicAmendments.MaskInput = "{double:9.3}";
            this.uneOtherOrganicAmendments.MaxValue = 999999999999D;
            this.uneOtherOrganicAmendments.MinValue = 0D;
            this.uneOtherOrganicAmendments.Name = "uneOtherOrganicAmendments";
            this.uneOtherOrganicAmendments.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneOtherOrganicAmendments.PromptChar = ' ';
            this.uneOtherOrganicAmendments.Size = new System.Drawing.Size(117, 21);
            this.uneOtherOrganicAmendments.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.uneOtherOrganicAmendments.SpinIncrement = 0.5D;
            this.uneOtherOrganicAmendments.TabIndex = 50;
            this.uneOtherOrganicAmendments.ValueChanged += new System.EventHandler(this.une4Params_ValueChanged);
            // 
            // uneSewageSludgeApplied
            // 
            this.uneSewageSludgeApplied.Location = new System.Drawing.Point(287, 119);
            this.uneSewageSludgeApplied.Margin = new System.Windows.Forms.Padding(0);
            this.uneSewageSludgeApplied.MaskInput = "{double:9.3}";
            this.uneSewageSludgeApplied.MaxValue = 999999999999D;
            this.uneSewageSludgeApplied.MinValue = 0D;
            this.uneSewageSludgeApplied.Name = "uneSewageSludgeApplied";
            this.uneSewageSludgeApplied.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneSewageSludgeApplied.PromptChar = ' ';
            this.uneSewageSludgeApplied.Size = new System.Drawing.Size(117, 21);
            this.uneSewageSludgeApplied.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.uneSewageSludgeApplied.SpinIncrement = 0.5D;
            this.uneSewageSludgeApplied.TabIndex = 49;
            this.uneSewageSludgeApplied.ValueChanged += new System.EventHandler(this.une4Params_ValueChanged);
            // 
            // uneCompostApplied
            // 
            this.uneCompostApplied.Location = new System.Drawing.Point(287, 96);
            this.uneCompostApplied.Margin = new System.Windows.Forms.Padding(0);
            this.uneCompostApplied.MaskInput = "{double:9.3}";
            this.uneCompostApplied.MaxValue = 999999999999D;
            this.uneCompostApplied.MinValue = 0D;
            this.uneCompostApplied.Name = "uneCompostApplied";
            this.uneCompostApplied.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.uneCompostApplied.PromptChar = ' ';
            this.uneCompostApplied.Size = new System.Drawing.Size(117, 21);
            this.uneCompostApplied.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.uneCompostApplied.SpinIncrement = 0.5D;
            this.uneCompostApplied.TabIndex = 48;
            this.uneCompostApplied.ValueChanged += new System.EventHandler(this.une4Params_ValueChanged);
            // 
            // lblFractionAppliedToSoil
            // 
            this.lblFractionAppliedToSoil.Location = new System.Drawing.Point(407, 99);
            this.lblFractionAppliedToSoil.Name = "lblFractionAppliedToSoil";
            this.lblFractionAppliedToSoil.Size = new System.Drawing.Size(376, 13);
            this.lblFractionAppliedToSoil.TabIndex = 47;
            this.lblFractionAppliedToSoil.Text = "Fraction applied to Soils (1-R-S-T) = U";
            this.lblFractionAppliedToSoil.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFractionAppliedToSoilValue
            // 
            this.lblFractionAppliedToSoilValue.BackColor = System.Drawing.Color.White;
            this.lblFractionAppliedToSoilValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFractionAppliedToSoilValue.Location = new System.Drawing.Point(792, 95);
            this.lblFractionAppliedToSoilValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblFractionAppliedToSoilValue.Name = "lblFractionAppliedToSoilValue";
            this.lblFractionAppliedToSoilValue.Size = new System.Drawing.Size(100, 21);
            this.lblFractionAppliedToSoilValue.TabIndex = 46;
            this.lblFractionAppliedToSoilValue.Text = "0";
            this.lblFractionAppliedToSoilValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblManureConstruction
            // 
            this.lblManureConstruction.Location = new System.Drawing.Point(407, 76);
            this.lblManureConstruction.Name = "lblManureConstruction";
            this.lblManureConstruction.Size = new System.Drawing.Size(376, 13);
            this.lblManureConstruction.TabIndex = 45;
            this.lblManureConstruction.Text = "Fraction of managed manure used for construction (default 0) = T";
            this.lblManureConstruction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblManureFuel
            // 
            this.lblManureFuel.Location = new System.Drawing.Point(407, 53);
            this.lblManureFuel.Name = "lblManureFuel";
            this.lblManureFuel.Size = new System.Drawing.Size(376, 13);
            this.lblManureFuel.TabIndex = 44;
            this.lblManureFuel.Text = "Fraction of managed manure used for fuel (default 0) = S";
            this.lblManureFuel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblManureFeed
            // 
            this.lblManureFeed.Location = new System.Drawing.Point(407, 30);
            this.lblManureFeed.Name = "lblManureFeed";
            this.lblManureFeed.Size = new System.Drawing.Size(376, 13);
            this.lblManureFeed.TabIndex = 43;
            this.lblManureFeed.Text = "Fraction of managed manure used for feed (default 0) = R";
            this.lblManureFeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFractionOfN
            // 
            this.lblFractionOfN.Location = new System.Drawing.Point(407, 146);
            this.lblFractionOfN.Name = "lblFractionOfN";
            this.lblFractionOfN.Size = new System.Drawing.Size(376, 13);
            this.lblFractionOfN.TabIndex = 42;
            this.lblFractionOfN.Text = "Fraction of N from Organic additions, above, applied to flooded rice";
            this.lblFractionOfN.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNAppliedToSoils
            // 
            this.lblNAppliedToSoils.Location = new System.Drawing.Point(407, 123);
            this.lblNAppliedToSoils.Name = "lblNAppliedToSoils";
            this.lblNAppliedToSoils.Size = new System.Drawing.Size(376, 13);
            this.lblNAppliedToSoils.TabIndex = 41;
            this.lblNAppliedToSoils.Text = "N from Organic N additions applied to Soils (Fon) [kg N yr^-1] V*U+X+Y+Z";
            this.lblNAppliedToSoils.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNAppliedToSoilsValue
            // 
            this.lblNAppliedToSoilsValue.BackColor = System.Drawing.Color.White;
            this.lblNAppliedToSoilsValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNAppliedToSoilsValue.Location = new System.Drawing.Point(792, 119);
            this.lblNAppliedToSoilsValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblNAppliedToSoilsValue.Name = "lblNAppliedToSoilsValue";
            this.lblNAppliedToSoilsValue.Size = new System.Drawing.Size(100, 21);
            this.lblNAppliedToSoilsValue.TabIndex = 40;
            this.lblNAppliedToSoilsValue.Text = "0";
            this.lblNAppliedToSoilsValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblOtherOrganicAmendments
            // 
            this.lblOtherOrganicAmendments.Location = new System.Drawing.Point(15, 145);
            this.lblOtherOrganicAmendments.Name = "lblOtherOrganicAmendments";
            this.lblOtherOrganicAmendments.Size = new System.Drawing.Size(269, 13);
            this.lblOtherOrganicAmendments.TabIndex = 39;
            this.lblOtherOrganicAmendments.Text = "Other Organic amendments [kg N yr^-1] = Z";
            this.lblOtherOrganicAmendments.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSewageSludgeApplied
            // 
            this.lblSewageSludgeApplied.Location = new System.Drawing.Point(15, 122);
            this.lblSewageSludgeApplied.Name = "lblSewageSludgeApplied";
            this.lblSewageSludgeApplied.Size = new System.Drawing.Size(269, 13);
            this.lblSewageSludgeApplied.TabIndex = 38;
            this.lblSewageSludgeApplied.Text = "Sewage Sludge applied [kg N yr^-1] = Y";
            this.lblSewageSludgeApplied.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCompostApplied
            // 
            this.lblCompostApplied.Location = new System.Drawing.Point(15, 99);
            this.lblCompostApplied.Name = "lblCompostApplied";
            this.lblCompostApplied.Size = new System.Drawing.Size(269, 13);
            this.lblCompostApplied.TabIndex = 37;
            this.lblCompostApplied.Text = "Compost applied [kg N yr^-1] = X";
            this.lblCompostApplied.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSumCPP
            // 
            this.lblSumCPP.Location = new System.Drawing.Point(15, 76);
            this.lblSumCPP.Name = "lblSumCPP";
            this.lblSumCPP.Size = new System.Drawing.Size(269, 13);
            this.lblSumCPP.TabIndex = 36;
            this.lblSumCPP.Text = "Sum of N for PRP, Cattle Poultry and Pigs (CPP)";
            this.lblSumCPP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSumSO
            // 
            this.lblSumSO.Location = new System.Drawing.Point(15, 53);
            this.lblSumSO.Name = "lblSumSO";
            this.lblSumSO.Size = new System.Drawing.Size(269, 13);
            this.lblSumSO.TabIndex = 35;
            this.lblSumSO.Text = "Sum of N for PRP, Sheep and other animals (SO)";
            this.lblSumSO.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSumAll
            // 
            this.lblSumAll.Location = new System.Drawing.Point(15, 30);
            this.lblSumAll.Name = "lblSumAll";
            this.lblSumAll.Size = new System.Drawing.Size(269, 13);
            this.lblSumAll.TabIndex = 34;
            this.lblSumAll.Text = "Sum of N for all MMS except PRP = V";
            this.lblSumAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSumAllValue
            // 
            this.lblSumAllValue.BackColor = System.Drawing.Color.White;
            this.lblSumAllValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSumAllValue.Location = new System.Drawing.Point(287, 26);
            this.lblSumAllValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblSumAllValue.Name = "lblSumAllValue";
            this.lblSumAllValue.Size = new System.Drawing.Size(100, 21);
            this.lblSumAllValue.TabIndex = 33;
            this.lblSumAllValue.Text = "0";
            this.lblSumAllValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSumSOValue
            // 
            this.lblSumSOValue.BackColor = System.Drawing.Color.White;
            this.lblSumSOValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSumSOValue.Location = new System.Drawing.Point(287, 50);
            this.lblSumSOValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblSumSOValue.Name = "lblSumSOValue";
            this.lblSumSOValue.Size = new System.Drawing.Size(100, 21);
            this.lblSumSOValue.TabIndex = 32;
            this.lblSumSOValue.Text = "0";
            this.lblSumSOValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSumCPPValue
            // 
            this.lblSumCPPValue.BackColor = System.Drawing.Color.White;
            this.lblSumCPPValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSumCPPValue.Location = new System.Drawing.Point(287, 73);
            this.lblSumCPPValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblSumCPPValue.Name = "lblSumCPPValue";
            this.lblSumCPPValue.Size = new System.Drawing.Size(100, 21);
            this.lblSumCPPValue.TabIndex = 31;
            this.lblSumCPPValue.Text = "0";
            this.lblSumCPPValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnLivestock
            // 
            this.btnLivestock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLivestock.Location = new System.Drawing.Point(784, 198);
            this.btnLivestock.Name = "btnLivestock";
            this.btnLivestock.Size = new System.Drawing.Size(129, 23);
            this.btnLivestock.TabIndex = 27;
            this.btnLivestock.Text = "Livestock";
            this.btnLivestock.UseVisualStyleBackColor = true;
            this.btnLivestock.Click += new System.EventHandler(this.btnLivestock_Click);
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(382, 198);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(20, 23);
            this.btnDelSelRows.TabIndex = 27;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            this.btnDelSelRows.Visible = false;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(350, 197);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(26, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(26, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "3A2";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(53, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Livestock";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(177, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Organic N applied to Managed Soils";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // uttCalc
            // 
            this.uttCalc.ContainingControl = this;
            // 
            // ucTP3ANApplied
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3ANApplied";
            this.Size = new System.Drawing.Size(931, 313);
            this.Load += new System.EventHandler(this.ucTP3ACalculations_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid3ANApplied)).EndInit();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneManureConstruction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneManureFuel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneManureFeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneFractionOfN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneOtherOrganicAmendments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneSewageSludgeApplied)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneCompostApplied)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private Infragistics.Win.UltraWinGrid.UltraGrid grid3ANApplied;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttCalc;
        private System.Windows.Forms.GroupBox gbxData;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneManureConstruction;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneManureFuel;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneManureFeed;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneFractionOfN;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneOtherOrganicAmendments;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneSewageSludgeApplied;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor uneCompostApplied;
        private System.Windows.Forms.Label lblFractionAppliedToSoil;
        private System.Windows.Forms.Label lblFractionAppliedToSoilValue;
        private System.Windows.Forms.Label lblManureConstruction;
        private System.Windows.Forms.Label lblManureFuel;
        private System.Windows.Forms.Label lblManureFeed;
        private System.Windows.Forms.Label lblFractionOfN;
        private System.Windows.Forms.Label lblNAppliedToSoils;
        private System.Windows.Forms.Label lblNAppliedToSoilsValue;
        private System.Windows.Forms.Label lblOtherOrganicAmendments;
        private System.Windows.Forms.Label lblSewageSludgeApplied;
        private System.Windows.Forms.Label lblCompostApplied;
        private System.Windows.Forms.Label lblSumCPP;
        private System.Windows.Forms.Label lblSumSO;
        private System.Windows.Forms.Label lblSumAll;
        private System.Windows.Forms.Label lblSumAllValue;
        private System.Windows.Forms.Label lblSumSOValue;
        private System.Windows.Forms.Label lblSumCPPValue;
        private System.Windows.Forms.Button btnLivestock;
        private System.Windows.Forms.Button btnDelSelRows;
        private System.Windows.Forms.Button btnRowSave;
    }
}
