/*
 * Shows upgrade progress to the user in one small window. OnUpgradeBegin builds the window on its
 * first call and reuses it for every later script, so a chain of upgrades appears in a single
 * dialog whose caption, label and bar are reset per script. OnUpgradeProgress and
 * OnUpgradeFinished use the controls that OnUpgradeBegin creates, so a script's begin call must
 * come before its other calls. Dispose closes the window and clears the reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRILANIX
{
    /// <summary>
    /// Shows which upgrade script runs and how far it is, in a small window that stays open until
    /// the listener is disposed.
    /// </summary>
    public class DbUpgradeListener : IDbUpgradeListener, IDisposable
    {
        #region Variables

        /// <summary>
        /// Null until the first OnUpgradeBegin, and null again after Dispose.
        /// </summary>
        private Form form;
        private Label lblScript;
        private ProgressBar pBar;

        #endregion

        #region IDbUpgradeListener Members

        public void OnUpgradeBegin(IDbUpgradeScript script)
        {
            // Later scripts skip this block and only relabel and reset the existing controls.
            if (form == null)
            {
                form = new Form();
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                // With the control box hidden, the dialog has no close button while scripts run.
                form.ControlBox = false;
                form.ClientSize = new Size(400, 70);
                lblScript = new Label { Location = new Point(10, 10), Size = new Size(380, 20) };
                pBar = new ProgressBar { Location = new Point(10, 35), Size = new Size(380, 20) };
                form.Controls.Add(lblScript);
                form.Controls.Add(pBar);
                // Show returns at once, unlike ShowDialog, so the upgrade keeps running in the
                // caller.
                form.Show();
            }

            form.Text = script.Description;
            lblScript.Text = script.Description;
            // The bar is rescaled per script. For example, a script with 40 operations sets
            // Maximum to 40 and Value back to 0.
            pBar.Maximum = script.OperationCount;
            pBar.Value = 0;
            // Forces a repaint now, so the new description is visible before the script starts its
            // work.
            form.Refresh();
        }

        public void OnUpgradeProgress(IDbUpgradeScript script)
        {
            // A ProgressBar throws when Value is above Maximum, so the count is capped. For
            // example, Maximum 40 and CurrentOperation 43 give 40.
            pBar.Value = Math.Min(script.CurrentOperation, pBar.Maximum);
            pBar.Update();
        }

        public void OnUpgradeFinished(IDbUpgradeScript script)
        {
            // Fills the bar whatever the last reported operation was.
            pBar.Value = pBar.Maximum;
            form.Refresh();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// A second call does nothing, because form is null after the first.
        /// </summary>
        public void Dispose()
        {
            if (form != null)
            {
                form.Close();
                form.Dispose();
                form = null;
            }
        }

        #endregion
    }
}
