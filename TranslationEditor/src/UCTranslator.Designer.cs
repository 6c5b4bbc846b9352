namespace TranslationEditor
{
    partial class UCTranslator
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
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
            this.ugbOptions = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbxLang = new System.Windows.Forms.ComboBox();
            this.uBtnAddLang = new Infragistics.Win.Misc.UltraButton();
            this.ulblLangLegend = new Infragistics.Win.Misc.UltraLabel();
            this.ugbxTranslations = new Infragistics.Win.Misc.UltraGroupBox();
            this.uBtnStorno = new Infragistics.Win.Misc.UltraButton();
            this.uBtnSave = new Infragistics.Win.Misc.UltraButton();
            this.ugTranslations = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ugbOptions)).BeginInit();
            this.ugbOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugbxTranslations)).BeginInit();
            this.ugbxTranslations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugTranslations)).BeginInit();
            this.SuspendLayout();
            // 
            // ugbOptions
            // 
            this.ugbOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ugbOptions.Controls.Add(this.cbxLang);
            this.ugbOptions.Controls.Add(this.uBtnAddLang);
            this.ugbOptions.Controls.Add(this.ulblLangLegend);
            this.ugbOptions.Location = new System.Drawing.Point(0, 0);
            this.ugbOptions.Name = "ugbOptions";
            this.ugbOptions.Size = new System.Drawing.Size(800, 44);
            this.ugbOptions.TabIndex = 0;
            this.ugbOptions.Text = "Options";
            // 
            // cbxLang
            // 
            this.cbxLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLang.FormattingEnabled = true;
            this.cbxLang.Location = new System.Drawing.Point(73, 16);
            this.cbxLang.Name = "cbxLang";
            this.cbxLang.Size = new System.Drawing.Size(121, 21);
            this.cbxLang.TabIndex = 3;
            this.cbxLang.SelectionChangeCommitted += new System.EventHandler(this.cbxLang_SelectionChangeCommitted);
            this.cbxLang.SelectedValueChanged += new System.EventHandler(this.cbxLang_SelectedValueChanged);
            // 
            // uBtnAddLang
            // 
            this.uBtnAddLang.Location = new System.Drawing.Point(210, 14);
            this.uBtnAddLang.Name = "uBtnAddLang";
            this.uBtnAddLang.Size = new System.Drawing.Size(42, 23);
            this.uBtnAddLang.TabIndex = 2;
            this.uBtnAddLang.Text = "Add";
            this.uBtnAddLang.Click += new System.EventHandler(this.uBtnAddLang_Click);
            // 
            // ulblLangLegend
            // 
            this.ulblLangLegend.Location = new System.Drawing.Point(6, 19);
            this.ulblLangLegend.Name = "ulblLangLegend";
            this.ulblLangLegend.Size = new System.Drawing.Size(61, 14);
            this.ulblLangLegend.TabIndex = 0;
            this.ulblLangLegend.Text = "Language:";
            // 
            // ugbxTranslations
            // 
            this.ugbxTranslations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugbxTranslations.Controls.Add(this.uBtnStorno);
            this.ugbxTranslations.Controls.Add(this.uBtnSave);
            this.ugbxTranslations.Controls.Add(this.ugTranslations);
            this.ugbxTranslations.Location = new System.Drawing.Point(0, 50);
            this.ugbxTranslations.Name = "ugbxTranslations";
            this.ugbxTranslations.Size = new System.Drawing.Size(800, 550);
            this.ugbxTranslations.TabIndex = 1;
            this.ugbxTranslations.Text = "Translations";
            // 
            // uBtnStorno
            // 
            this.uBtnStorno.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnStorno.Location = new System.Drawing.Point(697, 519);
            this.uBtnStorno.Name = "uBtnStorno";
            this.uBtnStorno.Size = new System.Drawing.Size(97, 23);
            this.uBtnStorno.TabIndex = 2;
            this.uBtnStorno.Text = "Storno changes";
            this.uBtnStorno.Click += new System.EventHandler(this.uBtnStorno_Click);
            // 
            // uBtnSave
            // 
            this.uBtnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uBtnSave.Location = new System.Drawing.Point(594, 519);
            this.uBtnSave.Name = "uBtnSave";
            this.uBtnSave.Size = new System.Drawing.Size(97, 23);
            this.uBtnSave.TabIndex = 1;
            this.uBtnSave.Text = "Save changes";
            this.uBtnSave.Click += new System.EventHandler(this.uBtnSave_Click);
            // 
            // ugTranslations
            // 
            this.ugTranslations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugTranslations.DisplayLayout.Appearance = appearance1;
            this.ugTranslations.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugTranslations.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ugTranslations.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugTranslations.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugTranslations.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugTranslations.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugTranslations.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugTranslations.DisplayLayout.MaxColScrollRegions = 1;
            this.ugTranslations.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugTranslations.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugTranslations.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ugTranslations.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugTranslations.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ugTranslations.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugTranslations.DisplayLayout.Override.CellAppearance = appearance8;
            this.ugTranslations.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugTranslations.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ugTranslations.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.ugTranslations.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ugTranslations.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugTranslations.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ugTranslations.DisplayLayout.Override.RowAppearance = appearance11;
            this.ugTranslations.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugTranslations.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ugTranslations.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugTranslations.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugTranslations.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugTranslations.Location = new System.Drawing.Point(3, 16);
            this.ugTranslations.Name = "ugTranslations";
            this.ugTranslations.Size = new System.Drawing.Size(794, 497);
            this.ugTranslations.TabIndex = 0;
            this.ugTranslations.Text = "ultraGrid1";
            this.ugTranslations.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Initialize_Layout);
            // 
            // UCTranslator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ugbxTranslations);
            this.Controls.Add(this.ugbOptions);
            this.Name = "UCTranslator";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.ugbOptions)).EndInit();
            this.ugbOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugbxTranslations)).EndInit();
            this.ugbxTranslations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugTranslations)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox ugbOptions;
        private Infragistics.Win.Misc.UltraLabel ulblLangLegend;
        private Infragistics.Win.Misc.UltraGroupBox ugbxTranslations;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugTranslations;
        private Infragistics.Win.Misc.UltraButton uBtnAddLang;
        private System.Windows.Forms.ComboBox cbxLang;
        private Infragistics.Win.Misc.UltraButton uBtnStorno;
        private Infragistics.Win.Misc.UltraButton uBtnSave;        
    }
}
