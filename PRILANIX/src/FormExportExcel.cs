/*
 * Lets the user choose an .xls file and saves the workbook that the exporter builds into it, with
 * progress and messages shown in a log box. Browse enables Export. An Export click hooks this form
 * to the exporter's events for a single ExportExcelWorkbook call, saves a non-null result and then
 * disables Export until another file is chosen. From construction until the form closes, a
 * language change retranslates the captions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Excel;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Exports an Excel workbook built by an IExcelWorkbookExporter to a file the user chooses.
    /// </summary>
    public class FormExportExcel : Form, ITranslatable
    {
        private Label lblFile;
        private TextBox txtFile;
        private Button btnBrowse;
        private Button btnExport;
        private ProgressBar pBar;
        private TextBox txtEvents;
        private Button btnClose;

        /// <summary>
        /// Kept for the form's lifetime. Its events are hooked only during an Export click.
        /// </summary>
        private IExcelWorkbookExporter exporter;

        public FormExportExcel(IExcelWorkbookExporter exporter)
        {
            this.exporter = exporter;
            InitializeComponent();

            // The subscription is undone in FormClosed. Otherwise the manager's delegate would
            // keep the closed form alive and keep calling translateTexts on it.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        private void FormExportExcel_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Excel files (*.xls)|*.xls";
                // The start folder is read from settings. The chosen folder is not written back.
                dlg.InitialDirectory = Properties.Settings.Default.InitialSaveFileDialogDirectory;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dlg.FileName;
                    // Export starts disabled in the designer, so an export always has a file name
                    // from this dialog.
                    btnExport.Enabled = true;
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Handlers are attached here and removed in finally. A second click therefore never
            // attaches them twice, and each event is logged once.
            exporter.ExportBeforeBegin += exporter_ExportBeforeBegin;
            exporter.ExportBegin += exporter_ExportBegin;
            exporter.ExportProgressUpdate += exporter_ExportProgressUpdate;
            exporter.ExportError += exporter_ExportError;
            exporter.ExportCancel += exporter_ExportCancel;
            exporter.ExportFinish += exporter_ExportFinish;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Workbook workbook = exporter.ExportExcelWorkbook();
                // A null workbook leaves the file unwritten and Export still enabled.
                if (workbook != null)
                {
                    workbook.Save(txtFile.Text);
                    log(string.Format("{0} '{1}'", getText(1421), txtFile.Text));
                    // After a save, Export stays off until Browse picks a file again.
                    btnExport.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Errors from the export or the save are logged and shown. The finally block still
                // unhooks the handlers.
                log(ex.Message);
                MessageBox.Show(this, ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                exporter.ExportBeforeBegin -= exporter_ExportBeforeBegin;
                exporter.ExportBegin -= exporter_ExportBegin;
                exporter.ExportProgressUpdate -= exporter_ExportProgressUpdate;
                exporter.ExportError -= exporter_ExportError;
                exporter.ExportCancel -= exporter_ExportCancel;
                exporter.ExportFinish -= exporter_ExportFinish;
            }
        }

        #region Exporter events

        private void exporter_ExportBeforeBegin(object sender, ExcelWorkbookExportBeforeBeginEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Prompt))
            {
                // The flag on the export arguments is named CancelImport. Any answer other than
                // Yes, such as No, sets it to true.
                e.CancelImport = MessageBox.Show(this, e.Prompt, getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
            }
        }

        private void exporter_ExportBegin(object sender, ExcelWorkbookExportBeginEventArgs e)
        {
            pBar.Value = 0;
            // A count of 0 still gives Maximum 1, so ExportFinish can fill the bar.
            pBar.Maximum = Math.Max(e.ItemCount, 1);
        }

        private void exporter_ExportProgressUpdate(object sender, ExcelWorkbookExportProgressEventArgs e)
        {
            // Keeps Value inside the bar's range. For example, with Maximum 10, a Progress of 12
            // gives 10 and -3 gives 0.
            pBar.Value = Math.Min(Math.Max(e.Progress, 0), pBar.Maximum);
            if (!string.IsNullOrEmpty(e.CurrentItemInfo))
            {
                log(e.CurrentItemInfo);
            }
        }

        private void exporter_ExportError(object sender, ExcelWorkbookExportErrorEventArgs e)
        {
            log(e.Description);
            MessageBox.Show(this, e.Description, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void exporter_ExportCancel(object sender, ExcelWorkbookExportCancelEventArgs e)
        {
            log(e.Message);
        }

        private void exporter_ExportFinish(object sender, ExcelWorkbookExportFinishEventArgs e)
        {
            pBar.Value = pBar.Maximum;
            log(e.Message);
        }

        #endregion

        /// <summary>
        /// Each entry goes on its own line prefixed by "- ". Refresh repaints the box at once,
        /// while the export is still running inside the click handler.
        /// </summary>
        private void log(string text)
        {
            txtEvents.AppendText("- " + text + Environment.NewLine);
            txtEvents.Refresh();
        }

        #region TRANSLATION METHODS

        /// <summary>
        /// If an id has no text, the exception's message is returned in its place. A missing
        /// translation then appears as text instead of stopping the form.
        /// </summary>
        private string getText(int id)
        {
            try
            {
                return Program.Translator.getTextByID(id);
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        private void translateTexts()
        {
            Text = getText(1239);
            lblFile.Text = getText(3060);
            btnBrowse.Text = getText(3061);
            btnExport.Text = getText(3063);
            btnClose.Text = getText(398);
        }

        /// <summary>
        /// The argument is unused; translateTexts fetches every caption anew.
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
        }

        #endregion TRANSLATION METHODS

        #region DESIGNER

        /// <summary>
        /// Close carries DialogResult.Cancel and is the CancelButton, so when the form is shown as
        /// a dialog, Close or Escape ends it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFile = new Label();
            this.txtFile = new TextBox();
            this.btnBrowse = new Button();
            this.btnExport = new Button();
            this.pBar = new ProgressBar();
            this.txtEvents = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lblFile
            // 
            this.lblFile.Location = new Point(12, 15);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new Size(80, 20);
            this.lblFile.Text = "Excel file:";
            // 
            // txtFile
            // 
            this.txtFile.Location = new Point(95, 12);
            this.txtFile.Name = "txtFile";
            this.txtFile.ReadOnly = true;
            this.txtFile.Size = new Size(290, 20);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(391, 10);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(81, 24);
            this.btnBrowse.TabIndex = 0;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // pBar
            // 
            this.pBar.Location = new Point(12, 42);
            this.pBar.Name = "pBar";
            this.pBar.Size = new Size(460, 18);
            // 
            // txtEvents
            // 
            this.txtEvents.Location = new Point(12, 68);
            this.txtEvents.Multiline = true;
            this.txtEvents.Name = "txtEvents";
            this.txtEvents.ReadOnly = true;
            this.txtEvents.ScrollBars = ScrollBars.Vertical;
            this.txtEvents.Size = new Size(460, 150);
            // 
            // btnExport
            // 
            this.btnExport.Enabled = false;
            this.btnExport.Location = new Point(310, 228);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(81, 25);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(397, 228);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            // 
            // FormExportExcel
            // 
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(484, 265);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.pBar);
            this.Controls.Add(this.txtEvents);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExportExcel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.FormExportExcel_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DESIGNER
    }
}
