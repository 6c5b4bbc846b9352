namespace PRILANIX
{
	partial class ucLandTypeCommon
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
			Infragistics.Win.Misc.ValidationGroup validationGroup1 = new Infragistics.Win.Misc.ValidationGroup("vgAll");
			this.txtCountry = new System.Windows.Forms.TextBox();
			this.lblCountry = new System.Windows.Forms.Label();
			this.lblContinent = new System.Windows.Forms.Label();
			this.txtContinent = new System.Windows.Forms.TextBox();
			this.lblLandTypeName = new System.Windows.Forms.Label();
			this.chkManaged = new System.Windows.Forms.CheckBox();
			this.lblClimateRegion = new System.Windows.Forms.Label();
			this.lblSoilType = new System.Windows.Forms.Label();
			this.lblManaged = new System.Windows.Forms.Label();
			this.txtLandTypeName = new System.Windows.Forms.TextBox();
			this.gbxCommonLandTypeData = new System.Windows.Forms.GroupBox();
			this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
			this.uCbxClimateRegion = new Infragistics.Win.UltraWinGrid.UltraCombo();
			this.uCbxSoilType = new Infragistics.Win.UltraWinGrid.UltraCombo();
			this.uvCommon = new Infragistics.Win.Misc.UltraValidator(this.components);
			this.gbxCommonLandTypeData.SuspendLayout();
			this.ultraPanel1.ClientArea.SuspendLayout();
			this.ultraPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uCbxClimateRegion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uCbxSoilType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uvCommon)).BeginInit();
			this.SuspendLayout();
			// 
			// txtCountry
			// 
			this.txtCountry.Location = new System.Drawing.Point(199, 11);
			this.txtCountry.Name = "txtCountry";
			this.txtCountry.ReadOnly = true;
			this.txtCountry.Size = new System.Drawing.Size(192, 20);
			this.txtCountry.TabIndex = 27;
			// 
			// lblCountry
			// 
			this.lblCountry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblCountry.Location = new System.Drawing.Point(3, 10);
			this.lblCountry.Name = "lblCountry";
			this.lblCountry.Size = new System.Drawing.Size(190, 22);
			this.lblCountry.TabIndex = 26;
			this.lblCountry.Text = "Country";
			this.lblCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblContinent
			// 
			this.lblContinent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblContinent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblContinent.Location = new System.Drawing.Point(398, 12);
			this.lblContinent.Name = "lblContinent";
			this.lblContinent.Size = new System.Drawing.Size(142, 22);
			this.lblContinent.TabIndex = 28;
			this.lblContinent.Text = "Continent";
			this.lblContinent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtContinent
			// 
			this.txtContinent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtContinent.Location = new System.Drawing.Point(545, 11);
			this.txtContinent.Name = "txtContinent";
			this.txtContinent.ReadOnly = true;
			this.txtContinent.Size = new System.Drawing.Size(186, 20);
			this.txtContinent.TabIndex = 29;
			// 
			// lblLandTypeName
			// 
			this.lblLandTypeName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLandTypeName.Location = new System.Drawing.Point(3, 34);
			this.lblLandTypeName.Name = "lblLandTypeName";
			this.lblLandTypeName.Size = new System.Drawing.Size(190, 22);
			this.lblLandTypeName.TabIndex = 30;
			this.lblLandTypeName.Text = "Land Use Subcategory";
			this.lblLandTypeName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkManaged
			// 
			this.chkManaged.AutoSize = true;
			this.chkManaged.Enabled = false;
			this.chkManaged.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.chkManaged.Location = new System.Drawing.Point(199, 62);
			this.chkManaged.Name = "chkManaged";
			this.chkManaged.Size = new System.Drawing.Size(15, 14);
			this.chkManaged.TabIndex = 32;
			this.chkManaged.UseVisualStyleBackColor = true;
			this.chkManaged.Visible = false;
			this.chkManaged.CheckedChanged += new System.EventHandler(this.chkManaged_CheckedChanged);
			// 
			// lblClimateRegion
			// 
			this.lblClimateRegion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblClimateRegion.Location = new System.Drawing.Point(3, 85);
			this.lblClimateRegion.Name = "lblClimateRegion";
			this.lblClimateRegion.Size = new System.Drawing.Size(190, 22);
			this.lblClimateRegion.TabIndex = 33;
			this.lblClimateRegion.Text = "Climate Region";
			this.lblClimateRegion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSoilType
			// 
			this.lblSoilType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSoilType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSoilType.Location = new System.Drawing.Point(398, 85);
			this.lblSoilType.Name = "lblSoilType";
			this.lblSoilType.Size = new System.Drawing.Size(142, 22);
			this.lblSoilType.TabIndex = 35;
			this.lblSoilType.Text = "Soil Type";
			this.lblSoilType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblManaged
			// 
			this.lblManaged.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblManaged.Location = new System.Drawing.Point(3, 58);
			this.lblManaged.Name = "lblManaged";
			this.lblManaged.Size = new System.Drawing.Size(190, 22);
			this.lblManaged.TabIndex = 37;
			this.lblManaged.Text = "Managed";
			this.lblManaged.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblManaged.Visible = false;
			// 
			// txtLandTypeName
			// 
			this.txtLandTypeName.Location = new System.Drawing.Point(199, 35);
			this.txtLandTypeName.MaxLength = 30;
			this.txtLandTypeName.Name = "txtLandTypeName";
			this.txtLandTypeName.Size = new System.Drawing.Size(192, 20);
			this.txtLandTypeName.TabIndex = 38;
			this.uvCommon.GetValidationSettings(this.txtLandTypeName).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrEmptyString;
			this.uvCommon.GetValidationSettings(this.txtLandTypeName).IsRequired = true;
			this.uvCommon.GetValidationSettings(this.txtLandTypeName).ValidationGroupKey = "vgAll";
			this.uvCommon.GetValidationSettings(this.txtLandTypeName).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
			// 
			// gbxCommonLandTypeData
			// 
			this.gbxCommonLandTypeData.Controls.Add(this.ultraPanel1);
			this.gbxCommonLandTypeData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbxCommonLandTypeData.Location = new System.Drawing.Point(0, 0);
			this.gbxCommonLandTypeData.Name = "gbxCommonLandTypeData";
			this.gbxCommonLandTypeData.Size = new System.Drawing.Size(765, 142);
			this.gbxCommonLandTypeData.TabIndex = 39;
			this.gbxCommonLandTypeData.TabStop = false;
			this.gbxCommonLandTypeData.Text = "Common Land Type Data";
			// 
			// ultraPanel1
			// 
			this.ultraPanel1.AutoScroll = true;
			// 
			// ultraPanel1.ClientArea
			// 
			this.ultraPanel1.ClientArea.Controls.Add(this.uCbxClimateRegion);
			this.ultraPanel1.ClientArea.Controls.Add(this.txtCountry);
			this.ultraPanel1.ClientArea.Controls.Add(this.lblClimateRegion);
			this.ultraPanel1.ClientArea.Controls.Add(this.txtLandTypeName);
			this.ultraPanel1.ClientArea.Controls.Add(this.chkManaged);
			this.ultraPanel1.ClientArea.Controls.Add(this.lblCountry);
			this.ultraPanel1.ClientArea.Controls.Add(this.lblManaged);
			this.ultraPanel1.ClientArea.Controls.Add(this.lblLandTypeName);
			this.ultraPanel1.ClientArea.Controls.Add(this.uCbxSoilType);
			this.ultraPanel1.ClientArea.Controls.Add(this.lblContinent);
			this.ultraPanel1.ClientArea.Controls.Add(this.lblSoilType);
			this.ultraPanel1.ClientArea.Controls.Add(this.txtContinent);
			this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraPanel1.Location = new System.Drawing.Point(3, 16);
			this.ultraPanel1.Name = "ultraPanel1";
			this.ultraPanel1.Size = new System.Drawing.Size(759, 123);
			this.ultraPanel1.TabIndex = 39;
			// 
			// uCbxClimateRegion
			// 
			this.uCbxClimateRegion.CheckedListSettings.CheckStateMember = "";
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.uCbxClimateRegion.DisplayLayout.Appearance = appearance1;
			this.uCbxClimateRegion.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.uCbxClimateRegion.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.uCbxClimateRegion.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uCbxClimateRegion.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.uCbxClimateRegion.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uCbxClimateRegion.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.uCbxClimateRegion.DisplayLayout.MaxColScrollRegions = 1;
			this.uCbxClimateRegion.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.uCbxClimateRegion.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.uCbxClimateRegion.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.uCbxClimateRegion.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.uCbxClimateRegion.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this.uCbxClimateRegion.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.uCbxClimateRegion.DisplayLayout.Override.CellAppearance = appearance8;
			this.uCbxClimateRegion.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.uCbxClimateRegion.DisplayLayout.Override.CellPadding = 0;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			this.uCbxClimateRegion.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			appearance10.TextHAlignAsString = "Left";
			this.uCbxClimateRegion.DisplayLayout.Override.HeaderAppearance = appearance10;
			this.uCbxClimateRegion.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.uCbxClimateRegion.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance11.BackColor = System.Drawing.SystemColors.Window;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			this.uCbxClimateRegion.DisplayLayout.Override.RowAppearance = appearance11;
			this.uCbxClimateRegion.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
			this.uCbxClimateRegion.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
			this.uCbxClimateRegion.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.uCbxClimateRegion.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.uCbxClimateRegion.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.uCbxClimateRegion.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
			this.uCbxClimateRegion.Location = new System.Drawing.Point(199, 82);
			this.uCbxClimateRegion.Name = "uCbxClimateRegion";
			this.uCbxClimateRegion.PreferredDropDownSize = new System.Drawing.Size(0, 0);
			this.uCbxClimateRegion.Size = new System.Drawing.Size(192, 22);
			this.uCbxClimateRegion.TabIndex = 39;
			this.uvCommon.GetValidationSettings(this.uCbxClimateRegion).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrDBNull;
			this.uvCommon.GetValidationSettings(this.uCbxClimateRegion).IsRequired = true;
			this.uvCommon.GetValidationSettings(this.uCbxClimateRegion).ValidationGroupKey = "vgAll";
			this.uvCommon.GetValidationSettings(this.uCbxClimateRegion).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
			this.uCbxClimateRegion.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uCbxClimateRegions_InitializeLayout);
			// 
			// uCbxSoilType
			// 
			this.uCbxSoilType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.uCbxSoilType.CheckedListSettings.CheckStateMember = "";
			appearance13.BackColor = System.Drawing.SystemColors.Window;
			appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.uCbxSoilType.DisplayLayout.Appearance = appearance13;
			this.uCbxSoilType.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.uCbxSoilType.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance14.BorderColor = System.Drawing.SystemColors.Window;
			this.uCbxSoilType.DisplayLayout.GroupByBox.Appearance = appearance14;
			appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uCbxSoilType.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
			this.uCbxSoilType.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance16.BackColor2 = System.Drawing.SystemColors.Control;
			appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
			appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uCbxSoilType.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
			this.uCbxSoilType.DisplayLayout.MaxColScrollRegions = 1;
			this.uCbxSoilType.DisplayLayout.MaxRowScrollRegions = 1;
			appearance17.BackColor = System.Drawing.SystemColors.Window;
			appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
			this.uCbxSoilType.DisplayLayout.Override.ActiveCellAppearance = appearance17;
			appearance18.BackColor = System.Drawing.SystemColors.Highlight;
			appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.uCbxSoilType.DisplayLayout.Override.ActiveRowAppearance = appearance18;
			this.uCbxSoilType.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.uCbxSoilType.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance19.BackColor = System.Drawing.SystemColors.Window;
			this.uCbxSoilType.DisplayLayout.Override.CardAreaAppearance = appearance19;
			appearance20.BorderColor = System.Drawing.Color.Silver;
			appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.uCbxSoilType.DisplayLayout.Override.CellAppearance = appearance20;
			this.uCbxSoilType.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.uCbxSoilType.DisplayLayout.Override.CellPadding = 0;
			appearance21.BackColor = System.Drawing.SystemColors.Control;
			appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
			appearance21.BorderColor = System.Drawing.SystemColors.Window;
			this.uCbxSoilType.DisplayLayout.Override.GroupByRowAppearance = appearance21;
			appearance22.TextHAlignAsString = "Left";
			this.uCbxSoilType.DisplayLayout.Override.HeaderAppearance = appearance22;
			this.uCbxSoilType.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.uCbxSoilType.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance23.BackColor = System.Drawing.SystemColors.Window;
			appearance23.BorderColor = System.Drawing.Color.Silver;
			this.uCbxSoilType.DisplayLayout.Override.RowAppearance = appearance23;
			this.uCbxSoilType.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
			this.uCbxSoilType.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
			this.uCbxSoilType.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.uCbxSoilType.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.uCbxSoilType.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.uCbxSoilType.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
			this.uCbxSoilType.Location = new System.Drawing.Point(545, 82);
			this.uCbxSoilType.Name = "uCbxSoilType";
			this.uCbxSoilType.PreferredDropDownSize = new System.Drawing.Size(0, 0);
			this.uCbxSoilType.Size = new System.Drawing.Size(186, 22);
			this.uCbxSoilType.TabIndex = 40;
			this.uvCommon.GetValidationSettings(this.uCbxSoilType).EmptyValueCriteria = Infragistics.Win.Misc.EmptyValueCriteria.NullOrDBNull;
			this.uvCommon.GetValidationSettings(this.uCbxSoilType).IsRequired = true;
			this.uvCommon.GetValidationSettings(this.uCbxSoilType).ValidationGroupKey = "vgAll";
			this.uvCommon.GetValidationSettings(this.uCbxSoilType).ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
			this.uCbxSoilType.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uCbxSoilType_InitializeLayout);
			// 
			// uvCommon
			// 
			this.uvCommon.ErrorImagePadding = 3;
			this.uvCommon.ErrorImageSize = new System.Drawing.Size(15, 15);
			validationGroup1.Key = "vgAll";
			this.uvCommon.ValidationGroups.Add(validationGroup1);
			this.uvCommon.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.OnPropertyValueChanged;
			// 
			// ucLandTypeCommon
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.gbxCommonLandTypeData);
			this.Name = "ucLandTypeCommon";
			this.Size = new System.Drawing.Size(765, 142);
			this.gbxCommonLandTypeData.ResumeLayout(false);
			this.ultraPanel1.ClientArea.ResumeLayout(false);
			this.ultraPanel1.ClientArea.PerformLayout();
			this.ultraPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uCbxClimateRegion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uCbxSoilType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uvCommon)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TextBox txtCountry;
		private System.Windows.Forms.Label lblCountry;
		private System.Windows.Forms.Label lblContinent;
		private System.Windows.Forms.TextBox txtContinent;
		private System.Windows.Forms.Label lblLandTypeName;
		private System.Windows.Forms.CheckBox chkManaged;
		private System.Windows.Forms.Label lblClimateRegion;
		private System.Windows.Forms.Label lblSoilType;
		private System.Windows.Forms.Label lblManaged;
		private System.Windows.Forms.TextBox txtLandTypeName;
		private System.Windows.Forms.GroupBox gbxCommonLandTypeData;
		private Infragistics.Win.Misc.UltraPanel ultraPanel1;
		private Infragistics.Win.UltraWinGrid.UltraCombo uCbxClimateRegion;
		private Infragistics.Win.UltraWinGrid.UltraCombo uCbxSoilType;
		private Infragistics.Win.Misc.UltraValidator uvCommon;
	}
}
