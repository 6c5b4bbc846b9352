/*
 * Zips one file with an external archiver, tests the new archive, then deletes the source file,
 * and logs every step into a read-only text box. Compression starts from the Shown handler, so the
 * caller must set FileName before showing the form. StartCompress runs three stages in order, and
 * a failure in the first two stops the sequence before the source file is touched. Form texts
 * follow the language manager: the constructor subscribes and FormClosed unsubscribes.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class FormCompress : Form, ITranslatable
    {
        /// <summary>
        /// Path of the file to compress; the archive is written beside it, at the same path with
        /// ".zip" appended.
        /// </summary>
        private string fileName;

        public FormCompress()
        {
            fileName = "";
            InitializeComponent();

            // FormCompress_FormClosed removes this subscription so the language manager does not
            // keep calling a closed form.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            this.translateTexts();
        }

        private void FormCompress_FormClosed(Object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

        /// <summary>
        /// Must be assigned before the form is shown, because the Shown event starts compression
        /// with whatever value is held here.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Runs synchronously on the UI thread: pack, test, delete. For each external run, output
        /// is read until the stream ends and then the exit code is checked. A nonzero code becomes
        /// an exception whose message is that code, so the catch block logs it and returns with the
        /// cursor and the Close button restored.
        /// </summary>
        private void StartCompress()
        {
            string line;
            // Tells the first catch block whether a process exists to wait for; if Start itself
            // throws, reading HasExited on the unstarted process would throw again.
            bool started = false;
            Process proc = new Process();

            Cursor.Current = Cursors.WaitCursor;
            // Disabled so the dialog cannot be closed while the archiver runs; every exit path
            // re-enables it.
            btnOK.Enabled = false;

            try
            {
                proc.StartInfo.FileName = System.Windows.Forms.Application.StartupPath + @"\7za.exe";
                // Example: for FileName C:\data\inv.mdb the arguments are a -tzip
                // "C:\data\inv.mdb.zip" "C:\data\inv.mdb"; the quotes keep paths with spaces as
                // single arguments.
                proc.StartInfo.Arguments = "a -tzip " + "\"" + this.fileName + ".zip" + "\"" + " " +
                                  "\"" +  this.fileName + "\"";

                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.CreateNoWindow = true;

                proc.Start();
                started = true;

                txtCompress.Text += String.Format("{0}{1}", getText(1499), Environment.NewLine);

                while (!proc.StandardOutput.EndOfStream)
                {
                    line = proc.StandardOutput.ReadLine();
                    if (!(line.Contains("Copyright")) && (line != ""))
                    {
                        txtCompress.Text += "- " + line + "\r\n";
                        // The UI thread is blocked in this loop, so the box is repainted
                        // explicitly to show each line as it arrives.
                        txtCompress.Update();
                    }
                }
                // Output is read to the end before WaitForExit so the child never stalls on a full
                // output pipe.
                proc.WaitForExit();
                if (proc.ExitCode != 0)
                {
                    throw new Exception(proc.ExitCode.ToString());
                }
            }
            catch (Exception ex)
            {
                txtCompress.Text += "- " + getText(1500) + " " + ex.Message;
                if (started && !proc.HasExited)
                {
                    proc.WaitForExit();
                }
                Cursor.Current = Cursors.Default;
                btnOK.Enabled = true;
                return;
            }

            try
            {
                // The same Process object and StartInfo are reused, so only the arguments change;
                // the "t" command tests the archive just created.
                proc.StartInfo.Arguments = "t " + "\"" + this.fileName + ".zip" + "\"";
                proc.Start();

                txtCompress.Text += "------------------------------------------------------------------------------------------------------------\r\n";
                
                txtCompress.Text += String.Format("{0}{1}", getText(1501), Environment.NewLine);	


                while (!proc.StandardOutput.EndOfStream)
                {
                    line = proc.StandardOutput.ReadLine();
                    if (!(line.Contains("Copyright")) && (line != ""))
                    {
                        txtCompress.Text += "- " + line +"\r\n";
                        txtCompress.Update();
                    }
                }
                proc.WaitForExit();
                if (proc.ExitCode != 0)
                {
                    throw new Exception(proc.ExitCode.ToString());
                }
            }
            catch (Exception ex)
            {
                txtCompress.Text += "- " + getText(1502) + " " + ex.Message;
                if (!proc.HasExited)
                {
                    proc.WaitForExit();
                }
                Cursor.Current = Cursors.Default;
                btnOK.Enabled = true;
                return; 
            }

            // Reached only when archiving and testing both exited with code zero; a failed delete
            // is only logged and leaves the archive in place.
            try
            {
                txtCompress.Text += "-------------------------------------------------------------------------------------------------------------\r\n";
                txtCompress.Text +=  getText(1503) + " '" +
                                     this.fileName + "'\r\n";
                File.Delete(this.fileName);
                txtCompress.Text += "- " + getText(1504);
            }
            catch (Exception ex)
            {
                txtCompress.Text += "- " + getText(1505) +
                                    " " + ex.Message;
            }

            btnOK.Enabled = true;
            Cursor.Current = Cursors.Default;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormCompress_Shown(object sender, EventArgs e)
        {
            StartCompress(); 
        }

        private void FormCompress_Load(object sender, EventArgs e)
        {
            // Hides the title-bar close button, leaving the Close button as the only way out;
            // StartCompress keeps it disabled until it finishes.
            ControlBox = false;
        }

        /// <summary>
        /// Get text for controls from translation file
        /// </summary>
        /// <param name="id">text id</param>
        /// <returns>text</returns>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        /// <summary>
        /// Get text for controls from translation file
        /// </summary>
        /// <param name="ctrl">control</param>
        /// <returns>text</returns>
        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }

        /// <summary>
        /// Set form texts
        /// </summary>
        private void translateTexts()
        {
            // Text 1499 is both the window title and the first log line StartCompress writes.
            this.Text = getText(1499);
            this.btnOK.Text = getText(398);
        }

        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
        }
    }
}
