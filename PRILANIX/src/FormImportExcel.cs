/*
 * Lets the user choose an .xls file, loads it and has the importer validate it. The importer then
 * imports it only if no validation report was invalid, and every event is logged. Handlers are
 * attached to the importer for one click only. The flags workbookValid and importFinished are
 * reset per click, set by those handlers, and read once the importer calls return. A finished
 * import disables Import and raises successfulExcelImport for the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Excel;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Imports an Excel workbook through an IExcelWorkbookImporter: the workbook is validated
    /// first and imported only when valid. successfulExcelImport follows a finished import.
    /// </summary>
    public class FormImportExcel : Form, ITranslatable
    {
        private Label lblFile;
        private TextBox txtFile;
        private Button btnBrowse;
        private Button btnImport;
        private ProgressBar pBar;
        private TextBox txtEvents;
        private Button btnClose;

        private IExcelWorkbookImporter importer;
        /// <summary>
        /// Starts each click as true and is ANDed with every WorkbookValidate report. One invalid
        /// report blocks the import, and a validation that sends no reports leaves it true.
        /// </summary>
        private bool workbookValid;
        /// <summary>
        /// Only importer_ImportFinish sets this. A cancelled or failed import leaves it false.
        /// </summary>
        private bool importFinished;

        /// <summary>
        /// Raised after the importer reported a finished import.
        /// </summary>
        public event EventHandler successfulExcelImport;

        public FormImportExcel(IExcelWorkbookImporter importer)
        {
            this.importer = importer;
            InitializeComponent();

            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }

        private void FormImportExcel_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Only .xls files are offered, the same format the export form writes.
                dlg.Filter = "Excel files (*.xls)|*.xls";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dlg.FileName;
                    btnImport.Enabled = true;
                }
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            Workbook workbook;
            try
            {
                // If loading fails, the error is logged and the method returns before any handler
                // is attached or flag changed.
                workbook = Workbook.Load(txtFile.Text);
            }
            catch (Exception ex)
            {
                log(string.Format("{0} {1}", getText(1444), ex.Message));
                return;
            }

            // Reset before the handlers are hooked, so a previous click's result cannot carry
            // over.
            workbookValid = true;
            importFinished = false;
            importer.WorkbookValidate += importer_WorkbookValidate;
            importer.ImportBeforeBegin += importer_ImportBeforeBegin;
            importer.ImportBegin += importer_ImportBegin;
            importer.ImportProgressUpdate += importer_ImportProgressUpdate;
            importer.ImportError += importer_ImportError;
            importer.ImportCancel += importer_ImportCancel;
            importer.ImportFinish += importer_ImportFinish;
            Cursor.Current = Cursors.WaitCursor;
            // There is no catch here. An exception from validation or import propagates, after
            // finally has restored the cursor and unhooked the handlers.
            try
            {
                importer.ValidateExcelWorkbook(workbook);
                if (workbookValid)
                {
                    importer.ImportExcelWorkbook(workbook);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                importer.WorkbookValidate -= importer_WorkbookValidate;
                importer.ImportBeforeBegin -= importer_ImportBeforeBegin;
                importer.ImportBegin -= importer_ImportBegin;
                importer.ImportProgressUpdate -= importer_ImportProgressUpdate;
                importer.ImportError -= importer_ImportError;
                importer.ImportCancel -= importer_ImportCancel;
                importer.ImportFinish -= importer_ImportFinish;
            }

            // Read after the handlers are removed. Without a finished import, Import stays enabled
            // for another try.
            if (importFinished)
            {
                btnImport.Enabled = false;
                if (successfulExcelImport != null)
                {
                    // Raised only after the cursor is restored and the importer is unhooked.
                    successfulExcelImport(this, EventArgs.Empty);
                }
            }
        }

        #region Importer events

        private void importer_WorkbookValidate(object sender, ExcelWorkbookValidateEventArgs e)
        {
            // For example, reports of true, false and true leave workbookValid false.
            workbookValid &= e.IsValid;
            if (!string.IsNullOrEmpty(e.Description))
            {
                log(e.Description);
            }
        }

        private void importer_ImportBeforeBegin(object sender, ExcelWorkbookImportBeforeBeginEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Prompt))
            {
                // The answer is handled as in export: anything other than Yes cancels.
                e.CancelImport = MessageBox.Show(this, e.Prompt, getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
            }
        }

        private void importer_ImportBegin(object sender, ExcelWorkbookImportBeginEventArgs e)
        {
            pBar.Value = 0;
            // A count of 0 still gives Maximum 1, so ImportFinish can fill the bar.
            pBar.Maximum = Math.Max(e.ItemCount, 1);
        }

        private void importer_ImportProgressUpdate(object sender, ExcelWorkbookImportProgressEventArgs e)
        {
            // Keeps Value inside the bar's range. For example, with Maximum 5, a Progress of 7
            // gives 5 and -1 gives 0.
            pBar.Value = Math.Min(Math.Max(e.Progress, 0), pBar.Maximum);
            if (!string.IsNullOrEmpty(e.CurrentItemInfo))
            {
                log(e.CurrentItemInfo);
            }
        }

        private void importer_ImportError(object sender, ExcelWorkbookImportErrorEventArgs e)
        {
            log(e.Description);
            MessageBox.Show(this, e.Description, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void importer_ImportCancel(object sender, ExcelWorkbookImportCancelEventArgs e)
        {
            log(e.Message);
        }

        private void importer_ImportFinish(object sender, ExcelWorkbookImportFinishEventArgs e)
        {
            // Set before the message box, so the flag is already recorded when btnImport_Click
            // reads it after the importer call returns.
            importFinished = true;
            pBar.Value = pBar.Maximum;
            log(e.Message);
            // The importer chooses the icon through MessageIcon, so the same finish path can show
            // information or warning styles.
            MessageBox.Show(this, e.Message, getText(122), MessageBoxButtons.OK, e.MessageIcon);
        }

        #endregion

        /// <summary>
        /// Each entry goes on its own line prefixed by "- ". Refresh repaints the box at once,
        /// while the import is still running inside the click handler.
        /// </summary>
        private void log(string text)
        {
            txtEvents.AppendText("- " + text + Environment.NewLine);
            txtEvents.Refresh();
        }

        #region TRANSLATION METHODS

        /// <summary>
        /// If an id has no text, the exception's message is returned in its place rather than
        /// thrown.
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
            Text = getText(1240);
            lblFile.Text = getText(3060);
            btnBrowse.Text = getText(3061);
            btnImport.Text = getText(3062);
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
        /// Import starts disabled until Browse sets a file. Close carries DialogResult.Cancel and
        /// is the CancelButton, so when the form is shown as a dialog, Escape ends it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFile = new Label();
            this.txtFile = new TextBox();
            this.btnBrowse = new Button();
            this.btnImport = new Button();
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
            // btnImport
            // 
            this.btnImport.Enabled = false;
            this.btnImport.Location = new Point(310, 228);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(81, 25);
            this.btnImport.TabIndex = 1;
            this.btnImport.Text = "Import";
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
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
            // FormImportExcel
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
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImportExcel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.FormImportExcel_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DESIGNER
    }
}
