namespace PRILANIX
{
    partial class FormLandType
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

        #region Windows Form Designer generated code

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
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("cdda80c0-191a-4fe2-916d-80e5eb7b062e"));
            Infragistics.Win.UltraWinDock.DockableControlPane landTypeTreePane = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("a53dae7a-8eaf-4d3a-a622-85b6094864b6"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cdda80c0-191a-4fe2-916d-80e5eb7b062e"), -1);
            this.uPnlLandTypes = new Infragistics.Win.Misc.UltraPanel();
            this.uBtnDel = new Infragistics.Win.Misc.UltraButton();
            this.uBtnCopy = new Infragistics.Win.Misc.UltraButton();
            this.uBtnAdd = new Infragistics.Win.Misc.UltraButton();
            this.uTreeLandTypes = new Infragistics.Win.UltraWinTree.UltraTree();
            this.udmAFOLU = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FormLandTypeUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormLandTypeUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormLandTypeUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormLandTypeUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FormLandTypeAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.pnlBottomToolbar = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnUndo = new System.Windows.Forms.Button();
            this.pnlCommon = new System.Windows.Forms.Panel();
            this.pnlCustomLandTypeDetail = new System.Windows.Forms.Panel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.pnlCustomLandType = new System.Windows.Forms.Panel();
            this.uPnlLandTypes.ClientArea.SuspendLayout();
            this.uPnlLandTypes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTreeLandTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udmAFOLU)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.pnlBottomToolbar.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlCustomLandType.SuspendLayout();
            this.SuspendLayout();
            // 
            // uPnlLandTypes
            // 
            // 
            // uPnlLandTypes.ClientArea
            // 
            this.uPnlLandTypes.ClientArea.Controls.Add(this.uBtnDel);
            this.uPnlLandTypes.ClientArea.Controls.Add(this.uBtnCopy);
            this.uPnlLandTypes.ClientArea.Controls.Add(this.uBtnAdd);
            this.uPnlLandTypes.ClientArea.Controls.Add(this.uTreeLandTypes);
            this.uPnlLandTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uPnlLandTypes.Location = new System.Drawing.Point(0, 20);
            this.uPnlLandTypes.Name = "uPnlLandTypes";
            this.uPnlLandTypes.Size = new System.Drawing.Size(165, 658);
            this.uPnlLandTypes.TabIndex = 30;
            // 
            // uBtnDel
            // 
            this.uBtnDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uBtnDel.Location = new System.Drawing.Point(101, 629);
            this.uBtnDel.Name = "uBtnDel";
            this.uBtnDel.Size = new System.Drawing.Size(60, 23);
            this.uBtnDel.TabIndex = 33;
            this.uBtnDel.Text = "Delete";
            this.uBtnDel.Visible = false;
            this.uBtnDel.Click += new System.EventHandler(this.uBtnDel_Click);
            // 
            // uBtnCopy
            // 
            this.uBtnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uBtnCopy.Location = new System.Drawing.Point(52, 629);
            this.uBtnCopy.Name = "uBtnCopy";
            this.uBtnCopy.Size = new System.Drawing.Size(45, 23);
            this.uBtnCopy.TabIndex = 32;
            this.uBtnCopy.Text = "Copy";
            this.uBtnCopy.Visible = false;
            this.uBtnCopy.Click += new System.EventHandler(this.uBtnCopy_Click);
            // 
            // uBtnAdd
            // 
            this.uBtnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uBtnAdd.Location = new System.Drawing.Point(4, 629);
            this.uBtnAdd.Name = "uBtnAdd";
            this.uBtnAdd.Size = new System.Drawing.Size(45, 23);
            this.uBtnAdd.TabIndex = 30;
            this.uBtnAdd.Text = "Add";
            this.uBtnAdd.Visible = false;
            this.uBtnAdd.Click += new System.EventHandler(this.uBtnAdd_Click);
            // 
            // uTreeLandTypes
            // 
            this.uTreeLandTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uTreeLandTypes.HideSelection = false;
            this.uTreeLandTypes.Location = new System.Drawing.Point(4, 3);
            this.uTreeLandTypes.Name = "uTreeLandTypes";
            this.uTreeLandTypes.Size = new System.Drawing.Size(159, 620);
            this.uTreeLandTypes.TabIndex = 29;
            this.uTreeLandTypes.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.uTreeLandTypes_AfterSelect);
            this.uTreeLandTypes.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.uTreeLandTypes_BeforeSelect);
            // 
            // udmAFOLU
            // 
            this.udmAFOLU.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Solid;
            this.udmAFOLU.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.udmAFOLU.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.Large;
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmAFOLU.DefaultPaneSettings.ActiveCaptionAppearance = appearance1;
            this.udmAFOLU.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.udmAFOLU.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.udmAFOLU.DefaultPaneSettings.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.udmAFOLU.DefaultPaneSettings.TabAppearance = appearance3;
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            landTypeTreePane.Control = this.uPnlLandTypes;
            landTypeTreePane.FlyoutSize = new System.Drawing.Size(165, -1);
            landTypeTreePane.Key = "landTypeTreePane";
            landTypeTreePane.OriginalControlBounds = new System.Drawing.Rectangle(266, 103, 200, 296);
            landTypeTreePane.Size = new System.Drawing.Size(100, 100);
            landTypeTreePane.Text = "Land Types";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            landTypeTreePane});
            dockAreaPane1.Size = new System.Drawing.Size(165, 678);
            this.udmAFOLU.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.udmAFOLU.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LightweightFloating;
            this.udmAFOLU.HostControl = this;
            this.udmAFOLU.SaveSettings = true;
            this.udmAFOLU.SettingsKey = "FormLandType.udmAFOLU";
            this.udmAFOLU.ShowCloseButton = false;
            this.udmAFOLU.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            this.udmAFOLU.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Flat;
            // 
            // _FormLandTypeUnpinnedTabAreaLeft
            // 
            this._FormLandTypeUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._FormLandTypeUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormLandTypeUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._FormLandTypeUnpinnedTabAreaLeft.Name = "_FormLandTypeUnpinnedTabAreaLeft";
            this._FormLandTypeUnpinnedTabAreaLeft.Owner = this.udmAFOLU;
            this._FormLandTypeUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 678);
            this._FormLandTypeUnpinnedTabAreaLeft.TabIndex = 24;
            // 
            // _FormLandTypeUnpinnedTabAreaRight
            // 
            this._FormLandTypeUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._FormLandTypeUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormLandTypeUnpinnedTabAreaRight.Location = new System.Drawing.Point(902, 0);
            this._FormLandTypeUnpinnedTabAreaRight.Name = "_FormLandTypeUnpinnedTabAreaRight";
            this._FormLandTypeUnpinnedTabAreaRight.Owner = this.udmAFOLU;
            this._FormLandTypeUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 678);
            this._FormLandTypeUnpinnedTabAreaRight.TabIndex = 25;
            // 
            // _FormLandTypeUnpinnedTabAreaTop
            // 
            this._FormLandTypeUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._FormLandTypeUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormLandTypeUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._FormLandTypeUnpinnedTabAreaTop.Name = "_FormLandTypeUnpinnedTabAreaTop";
            this._FormLandTypeUnpinnedTabAreaTop.Owner = this.udmAFOLU;
            this._FormLandTypeUnpinnedTabAreaTop.Size = new System.Drawing.Size(902, 0);
            this._FormLandTypeUnpinnedTabAreaTop.TabIndex = 26;
            // 
            // _FormLandTypeUnpinnedTabAreaBottom
            // 
            this._FormLandTypeUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._FormLandTypeUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormLandTypeUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 678);
            this._FormLandTypeUnpinnedTabAreaBottom.Name = "_FormLandTypeUnpinnedTabAreaBottom";
            this._FormLandTypeUnpinnedTabAreaBottom.Owner = this.udmAFOLU;
            this._FormLandTypeUnpinnedTabAreaBottom.Size = new System.Drawing.Size(902, 0);
            this._FormLandTypeUnpinnedTabAreaBottom.TabIndex = 27;
            // 
            // _FormLandTypeAutoHideControl
            // 
            this._FormLandTypeAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._FormLandTypeAutoHideControl.Location = new System.Drawing.Point(25, 0);
            this._FormLandTypeAutoHideControl.Name = "_FormLandTypeAutoHideControl";
            this._FormLandTypeAutoHideControl.Owner = this.udmAFOLU;
            this._FormLandTypeAutoHideControl.Size = new System.Drawing.Size(170, 544);
            this._FormLandTypeAutoHideControl.TabIndex = 28;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Left;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 0);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.udmAFOLU;
            this.windowDockingArea1.Size = new System.Drawing.Size(170, 678);
            this.windowDockingArea1.TabIndex = 31;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.uPnlLandTypes);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.udmAFOLU;
            this.dockableWindow1.Size = new System.Drawing.Size(165, 678);
            this.dockableWindow1.TabIndex = 40;
            // 
            // pnlBottomToolbar
            // 
            this.pnlBottomToolbar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.pnlBottomToolbar.Controls.Add(this.btnClose);
            this.pnlBottomToolbar.Controls.Add(this.btnSave);
            this.pnlBottomToolbar.Controls.Add(this.btnUndo);
            this.pnlBottomToolbar.Location = new System.Drawing.Point(0, 645);
            this.pnlBottomToolbar.Name = "pnlBottomToolbar";
            this.pnlBottomToolbar.Size = new System.Drawing.Size(732, 34);
            this.pnlBottomToolbar.TabIndex = 38;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(648, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 28);
            this.btnClose.TabIndex = 24;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(476, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 28);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnUndo
            // 
            this.btnUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUndo.Location = new System.Drawing.Point(561, 3);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(80, 28);
            this.btnUndo.TabIndex = 23;
            this.btnUndo.Text = "&Undo";
            this.btnUndo.UseVisualStyleBackColor = true;
            this.btnUndo.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // pnlCommon
            // 
            this.pnlCommon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCommon.Location = new System.Drawing.Point(0, 0);
            this.pnlCommon.Name = "pnlCommon";
            this.pnlCommon.Size = new System.Drawing.Size(732, 136);
            this.pnlCommon.TabIndex = 0;
            // 
            // pnlCustomLandTypeDetail
            // 
            this.pnlCustomLandTypeDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCustomLandTypeDetail.Location = new System.Drawing.Point(0, 136);
            this.pnlCustomLandTypeDetail.Name = "pnlCustomLandTypeDetail";
            this.pnlCustomLandTypeDetail.Size = new System.Drawing.Size(732, 509);
            this.pnlCustomLandTypeDetail.TabIndex = 0;
            // 
            // pnlContent
            // 
            this.pnlContent.BackColor = System.Drawing.SystemColors.Control;
            this.pnlContent.Controls.Add(this.pnlCustomLandType);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(170, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(732, 678);
            this.pnlContent.TabIndex = 39;
            // 
            // pnlCustomLandType
            // 
            this.pnlCustomLandType.Controls.Add(this.pnlCustomLandTypeDetail);
            this.pnlCustomLandType.Controls.Add(this.pnlCommon);
            this.pnlCustomLandType.Controls.Add(this.pnlBottomToolbar);
            this.pnlCustomLandType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCustomLandType.Location = new System.Drawing.Point(0, 0);
            this.pnlCustomLandType.Name = "pnlCustomLandType";
            this.pnlCustomLandType.Size = new System.Drawing.Size(732, 678);
            this.pnlCustomLandType.TabIndex = 0;
            // 
            // FormLandType
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(902, 678);
            this.Controls.Add(this._FormLandTypeAutoHideControl);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FormLandTypeUnpinnedTabAreaTop);
            this.Controls.Add(this._FormLandTypeUnpinnedTabAreaBottom);
            this.Controls.Add(this._FormLandTypeUnpinnedTabAreaRight);
            this.Controls.Add(this._FormLandTypeUnpinnedTabAreaLeft);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLandType";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AFOLU Land Types";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLandType_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormLandType_FormClosed);
            this.Load += new System.EventHandler(this.FormLandType_Load);
            this.Shown += new System.EventHandler(this.FormLandType_Shown);
            this.uPnlLandTypes.ClientArea.ResumeLayout(false);
            this.uPnlLandTypes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uTreeLandTypes)).EndInit();
            this.udmAFOLU.LoadComponentSettings();
            ((System.ComponentModel.ISupportInitialize)(this.udmAFOLU)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.pnlBottomToolbar.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlCustomLandType.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinDock.UltraDockManager udmAFOLU;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FormLandTypeAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormLandTypeUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormLandTypeUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormLandTypeUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FormLandTypeUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinTree.UltraTree uTreeLandTypes;
        private Infragistics.Win.Misc.UltraPanel uPnlLandTypes;
        private Infragistics.Win.Misc.UltraButton uBtnAdd;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.Misc.UltraButton uBtnCopy;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Panel pnlCustomLandTypeDetail;
        private System.Windows.Forms.Panel pnlCommon;
        private System.Windows.Forms.Panel pnlBottomToolbar;
        private System.Windows.Forms.Button btnUndo;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Panel pnlCustomLandType;
        private System.Windows.Forms.Button btnClose;
        private Infragistics.Win.Misc.UltraButton uBtnDel;
    }
}
