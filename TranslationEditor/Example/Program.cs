/*
 * Starts the translation editors on one database file. The path comes from the first argument or
 * the default file beside the executable. A missing file is built from translations.sql through
 * SQLite. The DAL then opens that file through an OLE DB connection and switches to the default
 * language. Two editor controls share a panel through UCManager, with one tool strip button per
 * control to show it. The form's Load and FormClosed events tell every editor that the database
 * was opened or closed.
 */
extern alias prilanix;

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using prilanix::Spirit.TranslationManager;
using TranslationEditor;
using OleDbConnection = prilanix::System.Data.OleDb.OleDbConnection;

namespace TranslationEditorExample
{
    /// <summary>
    /// Example host of the translation editor controls: opens the translations database beside the
    /// executable (or the file given as the first argument), hands it to the translator and the
    /// appender, and shows one of them at a time.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, for example for the
        /// clipboard and common dialogs.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // A relative argument is resolved against the current directory, not the executable's.
            string dbFile = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translations.db");
            if (!File.Exists(dbFile))
            {
                // The script is looked up beside the executable even when the database path came
                // from the argument.
                CreateDatabase(dbFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translations.sql"));
            }
            DAL dal = new DAL(new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbFile));
            // The default language is read once here and reused in form.Load for every editor.
            Language neutral = dal.getDefaultLanguage();
            dal.ChangeLanguage(neutral);

            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "Translation Editor - " + dbFile;
            form.Size = new Size(900, 700);
            // The panel is added before the tool strip. Windows Forms docks controls in reverse
            // order of addition, so the strip, docked to the top by default, takes its space first
            // and the panel fills the rest.
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            ToolStrip toolStrip = new ToolStrip();
            form.Controls.Add(panel);
            form.Controls.Add(toolStrip);

            UCManager.Instance.ParentControl = panel;
            ITransEditorUC[] editors = { new UCTranslator(), new UCAppender() };
            foreach (ITransEditorUC editor in editors)
            {
                UserControl uc = (UserControl)editor;
                uc.Dock = DockStyle.Fill;
                UCManager.Instance.addUC(uc);
                // uc is declared inside the loop, so each lambda shows its own control. The button
                // text is the control's Name, the same string passed to UCManager.show.
                toolStrip.Items.Add(uc.Name, null, (sender, e) => UCManager.Instance.show(uc.Name));
                // Data source and DALChange handler are set before the form loads, so OnOpenDB
                // reaches editors that already have their DAL.
                editor.Translator = dal;
                editor.UsrDataDAL = dal;
                dal.DALChange += editor.OnChangeDAL;
            }
            form.Load += (sender, e) =>
            {
                foreach (ITransEditorUC editor in editors)
                {
                    editor.OnOpenDB(EventArgs.Empty);
                    editor.OnChangeLanguage(neutral);
                }
                // The first control in the array, UCTranslator, is the one shown at start.
                UCManager.Instance.show(((Control)editors[0]).Name);
            };
            form.FormClosed += (sender, e) =>
            {
                foreach (ITransEditorUC editor in editors)
                {
                    editor.OnCloseDB(EventArgs.Empty);
                }
            };
            Application.Run(form);
        }

        /// <summary>
        /// Runs the SQL file of the translations database in one transaction on a new database file.
        /// </summary>
        private static void CreateDatabase(string dbFile, string scriptFile)
        {
            // Opening the connection creates the file, and the whole script goes out as one
            // command. If it fails, disposing the uncommitted transaction rolls it back. The file
            // stays, though, so the next start finds it and skips this step.
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + dbFile))
            {
                conn.Open();
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.Transaction = transaction;
                    cmd.CommandText = File.ReadAllText(scriptFile);
                    cmd.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }
    }
}
