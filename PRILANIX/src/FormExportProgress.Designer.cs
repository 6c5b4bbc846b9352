namespace PRILANIX
{
    partial class FormExportProgress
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
            this.lblStatus = new System.Windows.Forms.Label();
            this.pBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.gbxEvents = new System.Windows.Forms.GroupBox();
            this.txtEvents = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbxEvents.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(10, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(57, 13);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Progress...";
            // 
            // pBar
            // 
            this.pBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pBar.Location = new System.Drawing.Point(13, 25);
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(490, 22);
            this.pBar.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.SegmentedPartial;
            this.pBar.TabIndex = 1;
            this.pBar.Text = "[Formatted]";
            // 
            // gbxEvents
            // 
            this.gbxEvents.Controls.Add(this.txtEvents);
            this.gbxEvents.Location = new System.Drawing.Point(13, 53);
            this.gbxEvents.Name = "gbxEvents";
            this.gbxEvents.Size = new System.Drawing.Size(490, 229);
            this.gbxEvents.TabIndex = 2;
            this.gbxEvents.TabStop = false;
            this.gbxEvents.Text = "Events";
            // 
            // txtEvents
            // 
            this.txtEvents.Location = new System.Drawing.Point(6, 14);
            this.txtEvents.Multiline = true;
            this.txtEvents.Name = "txtEvents";
            this.txtEvents.ReadOnly = true;
            this.txtEvents.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtEvents.Size = new System.Drawing.Size(477, 208);
            this.txtEvents.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(422, 287);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 28);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormExportProgress
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(515, 327);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbxEvents);
            this.Controls.Add(this.pBar);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExportProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export progress";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormExportProgress_FormClosed);
            this.Load += new System.EventHandler(this.FormExportProgress_Load);
            this.gbxEvents.ResumeLayout(false);
            this.gbxEvents.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblStatus;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar pBar;
        private System.Windows.Forms.GroupBox gbxEvents;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox txtEvents;
    }
}
