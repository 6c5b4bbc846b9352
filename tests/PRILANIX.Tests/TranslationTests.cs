using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;
using Spirit.TranslationManager;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// The editing calls the translation editor controls make on DAL, read back through the calls
    /// the program translates with.
    /// </summary>
    public class TranslationTests
    {
        [Fact]
        public void NewLanguageTranslationsAndNeutralTextWithControlAreReadBack()
        {
            string file = NewDatabase("translations");
            DAL dal = new DAL(NewConnection(DatabaseManager.Instance.Connection, file));
            bool changed = false;
            dal.DALChange += e => changed = true;

            // UCTranslator: a new language, refused when the list already has it.
            Language german = new Language("de", "German", false);
            dal.AddNewLanguage(german);
            Assert.Contains(new Language("de", "German", false), dal.getLanguages());

            // UCTranslator: two texts translated and saved.
            TranslationTable tt = dal.getTranslationTable(german);
            foreach (DataRow row in tt.Select("IDNeutralText = 24 OR IDNeutralText = 45"))
                row["TranslatedText"] = (int)row["IDNeutralText"] == 24 ? "Oeffnen..." : "Exportieren";
            dal.UpdateTranslationTable(tt);
            Assert.Null(tt.GetChanges());

            // UCAppender: a new neutral text and a control on it, both with temporary ids.
            NeutralTable nt = dal.getNeutralTable();
            CtrlTable ct = dal.GetControlTable();
            nt.addRow(-1, "Example text", string.Empty);
            ct.addRow(-1, "FormExample.lblExample", -1);
            dal.UpdateNeutralAndControlTable(nt, ct);
            Assert.True(changed);

            // The program on its next start.
            DAL translator = new DAL(NewConnection(DatabaseManager.Instance.Connection, file));
            translator.ChangeLanguage(translator.getLanguages()[translator.getLanguages().IndexOf(german)]);
            Assert.Equal("Oeffnen...", translator.getTextByID(24));
            Assert.Equal("Exportieren", translator.getTextByID(45));
            Assert.Equal("!!! not translated !!!", translator.getTextByCtrlName("FormExample.lblExample"));
            translator.ChangeLanguage(translator.getDefaultLanguage());
            Assert.Equal("Export", translator.getTextByID(45));
            Assert.Equal("Example text", translator.getTextByCtrlName("FormExample.lblExample"));
        }

        [Fact]
        public void AnEditedTextAndADeletedTextWithItsDeletedControlAreSaved()
        {
            DAL dal = new DAL(NewConnection(DatabaseManager.Instance.Connection, NewDatabase("edits")));
            NeutralTable nt = dal.getNeutralTable();
            CtrlTable ct = dal.GetControlTable();

            // UCAppender: the text of Save edited; the control of Close deleted, then Close itself.
            DataRow save = nt.Select("ID = 10002")[0];
            save["NeutralText"] = "&Save all";
            ct.Select("IDNeutralText = 10001")[0].Delete();
            nt.Select("ID = 10001")[0].Delete();
            dal.UpdateNeutralAndControlTable(nt, ct);

            Assert.False(save.HasErrors);
            Assert.Equal("&Save all", dal.getNeutralText(10002));
            Assert.Null(dal.getNeutralText(10001));
            Assert.Empty(dal.GetControlTable(10001).Rows);
        }

        /// <summary>
        /// A new translations database file made from translations.sql, as the program makes it.
        /// </summary>
        private static string NewDatabase(string name)
        {
            string file = Path.Combine(Path.GetTempPath(), "prilanix-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-" + name + ".db");
            File.Delete(file);
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
            {
                conn.Open();
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.Transaction = transaction;
                    cmd.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translations.sql"));
                    cmd.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
            return file;
        }

        /// <summary>
        /// A connection of the program's OleDb type (the stand-in, whose names System.Data also has)
        /// to the file.
        /// </summary>
        private static T NewConnection<T>(T sample, string file) where T : DbConnection, new()
        {
            T connection = new T();
            connection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file;
            return connection;
        }
    }
}
