/*
 * Reads and writes a translation database over OLE DB: languages, neutral texts, their
 * per-language translations, and the controls that point at a neutral text. Each query opens the
 * one shared connection, runs, and closes it in a finally block. So the connection must be closed
 * before any call, and calls cannot be nested. The editing methods take DataTable subclasses that
 * were loaded with AcceptChanges and write back only rows whose state has changed, storing new
 * database IDs in those rows. DALChange is raised when neutral texts change. For runtime lookup,
 * two in-memory dictionaries map control identifiers to neutral-text IDs and those IDs to the
 * texts of the current language, so getTextByID and getTextByCtrlName need no query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Spirit.TranslationManager
{
  public class DAL : ICommonDAL, ITranslator
  {
    /// <summary>
    /// Opened and closed again by every query method. It is left closed between calls, because
    /// OleDbConnection.Open throws on a connection that is already open.
    /// </summary>
    private OleDbConnection connection;
    /// <summary>
    /// The language whose rows have Neutral = true. Translation lookups compare abbreviations
    /// against it, so it must be non-null before any getTranslation or getControlTranslation call.
    /// </summary>
    private Language neutralLang;
    /// <summary>
    /// Null until ChangeLanguage runs. It is reset to null on each connection change, so the next
    /// ChangeLanguage always reloads dictTexts.
    /// </summary>
    private Language usedLang;
    /// <summary>
    /// Neutral-text ID mapped to the text in usedLang. It is empty until ChangeLanguage fills it,
    /// and it stays null if the connection was null at construction.
    /// </summary>
    private Dictionary<int, string> dictTexts;
    /// <summary>
    /// Maps control identifier to neutral text id. It is filled in the constructor and by
    /// ChangeConnection, and is not reloaded after controls are edited.
    /// </summary>
    private Dictionary<string, int> dictCtrls;

    /// <summary>
    /// Raised by UpdateNeutralAndControlTable at most once per call, and only when at least one
    /// neutral text was added, deleted or modified.
    /// </summary>
    public event Action<DALChangeArgs> DALChange;

    /// <summary>
    /// Raising the event with no subscribers is a no-op rather than a NullReferenceException.
    /// </summary>
    private void raiseDALChange(DALChangeArgs e)
    {
      if (this.DALChange == null)
        return;
      this.DALChange(e);
    }

    private OleDbConnection Connection
    {
      get
      {
        return this.connection;
      }
      set
      {
        this.connection = value;
      }
    }

    /// <summary>
    /// The property returns currently used language by translator
    /// </summary>
    public Language UsedLanguage
    {
      get
      {
        return this.usedLang;
      }
      private set
      {
        this.usedLang = value;
      }
    }

    /// <summary>
    /// CTOR
    /// </summary>
    /// <param name="conn"></param>
    public DAL(OleDbConnection conn)
    {
      this.Connection = conn;
      // With a null connection no dictionaries are created, so the cached lookups fail until
      // ChangeConnection supplies a connection. The neutral language is read before fillDictCtrls
      // because both queries open and close the same connection one after the other.
      if (Connection != null)
      {
        this.neutralLang = this.getDefaultLanguage();
        this.dictCtrls = new Dictionary<string, int>();
        this.dictTexts = new Dictionary<int, string>();
        this.fillDictCtrls();
      }
      else
        this.neutralLang = null;
      // A null used language makes the first ChangeLanguage call load texts, whatever language it
      // is given.
      this.usedLang = null;
    }

    /// <summary>
    /// Change connection used by DAL instance
    /// </summary>
    /// <param name="conn">Input parameter with new connection to db</param>
    public void ChangeConnection(OleDbConnection conn)
    {
      // The old connection is closed but not disposed. The neutral language and the cached
      // dictionaries are reloaded from the new database.
      if (this.connection != null && this.connection.State != ConnectionState.Closed)
        this.connection.Close();
      this.connection = conn;
      if (this.connection != null)
      {
        this.neutralLang = this.getDefaultLanguage();
        this.dictCtrls = new Dictionary<string, int>();
        this.dictTexts = new Dictionary<int, string>();
        this.fillDictCtrls();
      }
      else
        this.neutralLang = null;
      // The new dictTexts is empty, so getTextByID throws until ChangeLanguage is called again.
      this.usedLang = null;
    }

    /// <summary>
    /// Add positional parameters to an OLEDB command
    /// </summary>
    /// <param name="cmd">Command the parameters are added to</param>
    /// <param name="parameters">Values in the order of the ? marks in the command text</param>
    private void addParameters(OleDbCommand cmd, params object[] parameters)
    {
      // OLE DB parameters are positional: each value binds to the next ? in the command text, so
      // the argument order must match the SQL. A null value is sent as an empty string, not as
      // DBNull.
      if (parameters == null)
        return;
      foreach (object parameter in parameters)
        cmd.Parameters.AddWithValue("?", parameter ?? string.Empty);
    }

    /// <summary>
    /// Get text from DB by speciffic SQL command what is suppoused to return ONE text
    /// </summary>
    /// <param name="cmdText">SQL command that should return one text. For e.g. getTranslationTemplate
    ///   or getNeutralText</param>
    /// <param name="parameters">Values for the ? marks in the command</param>
    /// <returns>Text result or NULL if nothing found</returns>
    private string getTranslationTemplate(string cmdText, params object[] parameters)
    {
      // The "as string" cast turns both "no row" and a DBNull column into null, so callers test
      // one null or empty result for both cases.
      try
      {
        this.Connection.Open();
        OleDbCommand oleDbCommand = new OleDbCommand(cmdText, this.Connection);
        this.addParameters(oleDbCommand, parameters);
        return oleDbCommand.ExecuteScalar() as string;
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// Fill DT according to cmdText and dlg
    /// </summary>
    /// <param name="dt">Table that is gonna be filled</param>
    /// <param name="cmdText">SQL command that should return all DB rows needed for the dt being filled</param>
    /// <param name="data2DataRow">Delegate that takes OLEDB reader data
    ///   and converts the data to dt.NewRow().</param>
    private void fillTableTemplate(DataTable dt, string cmdText, dlgData2DataRow data2DataRow)
    {
      // Each reader row is copied into a fresh object array and turned into a row by the table's
      // own converter. AcceptChanges at the end marks every loaded row Unchanged, so later edits
      // show up as Added, Modified or Deleted.
      try
      {
        this.Connection.Open();
        OleDbDataReader dataReader = new OleDbCommand(cmdText, this.Connection).ExecuteReader();
        if (dataReader != null)
        {
          object[] values = null;
          while (dataReader.Read())
          {
            if (dataReader.FieldCount > 0)
            {
              values = new object[dataReader.FieldCount];
              dataReader.GetValues(values);
              if (values != null)
                dt.Rows.Add(data2DataRow(values));
            }
          }
        }
        dt.AcceptChanges();
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// Returns(geater) an dafault language of the tranlated application
    /// </summary>
    /// <returns>Default language in program</returns>
    public Language getDefaultLanguage()
    {
      // Only the first matching row is used. If no language has Neutral = true, the result is
      // null.
      string cmdText = "SELECT ID, Abbreviation, Lang, Neutral\r\n                               FROM Lang\r\n                               WHERE Neutral = true";
      try
      {
        this.Connection.Open();
        OleDbDataReader dataReader = new OleDbCommand(cmdText, this.Connection).ExecuteReader();
        Language language = null;
        if (dataReader != null && dataReader.Read())
          language = new Language(dataReader.GetInt32(0), dataReader.GetString(1), dataReader.GetString(2), dataReader.GetBoolean(3));
        return language;
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// Getter of IList of Language object. The collection contains all languages in DB
    /// </summary>
    /// <returns>IList of all languages in DB</returns>
    public IList<Language> getLanguages()
    {
      // Sorted by language name. The neutral language is included in the list.
      IList<Language> languageList = new List<Language>();
      try
      {
        this.Connection.Open();
        string cmdText = string.Format("SELECT ID, Abbreviation, Lang, Neutral\r\n                                                 FROM Lang\r\n                                                 ORDER BY Lang");
        OleDbDataReader dataReader = new OleDbCommand(cmdText, this.Connection).ExecuteReader();
        if (dataReader != null)
        {
          Language language = null;
          while (dataReader.Read())
          {
            language = new Language(dataReader.GetInt32(0), dataReader.GetString(1), dataReader.GetString(2), dataReader.GetBoolean(3));
            languageList.Add(language);
          }
        }
        return languageList;
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// For the neutral abbreviation, the control's neutral text is read directly. For any other
    /// language, the chain Control → Neutral_Text → Translated_Text → Lang is followed. A missing
    /// row and an empty translation both raise TranslationException.
    /// </summary>
    public string getControlTranslation(string ctrlIdentifier, string langAbbr)
    {
      string translationTemplate;
      if (langAbbr.CompareTo(this.neutralLang.Abbreviation) == 0)
        translationTemplate = this.getTranslationTemplate("SELECT n.Neutral_Text\r\n                                          FROM Control c ,Neutral_Text n\r\n                                          WHERE c.ID_Neutral_text = n.ID\r\n                                          AND c.Ctrl_Identifier = ?", ctrlIdentifier);
      else
        translationTemplate = this.getTranslationTemplate("SELECT t.Trans_Text\r\n                                          FROM Control c ,Neutral_Text n, \r\n                                               Translated_Text t, Lang l\r\n                                          WHERE c.ID_Neutral_text = n.ID\r\n                                            AND t.ID_Neutral_Text = n.ID\r\n                                            AND l.ID = t.ID_Lang\r\n                                            AND c.Ctrl_Identifier = ?\r\n                                            AND l.Abbreviation = ?", ctrlIdentifier, langAbbr);
      if (string.IsNullOrEmpty(translationTemplate))
        throw new TranslationException(string.Format("Unable to find text in language {0} for control: {1}", langAbbr, ctrlIdentifier));
      return translationTemplate;
    }

    public string getControlTranslation(string ctrlIdentifier, Language lng)
    {
      return this.getControlTranslation(ctrlIdentifier, lng.Abbreviation);
    }

    /// <summary>
    /// A text in the neutral language is returned as given, with no query. For other languages the
    /// neutral text is matched by its exact stored value, so a text saved with ' replaced by ` must
    /// be looked up in that form.
    /// </summary>
    public string getTranslation(string neutralText, string langAbbr)
    {
      if (langAbbr.CompareTo(this.neutralLang.Abbreviation) == 0)
        return neutralText;
      string cmdText = "SELECT t.Trans_Text\r\n                                          FROM Neutral_Text n, \r\n                                               Translated_Text t, Lang l\r\n                                          WHERE t.ID_Neutral_Text = n.ID\r\n                                            AND l.ID = t.ID_Lang\r\n                                            AND n.Neutral_Text = ?\r\n                                            AND l.Abbreviation = ?";
      string translationTemplate = this.getTranslationTemplate(cmdText, neutralText, langAbbr);
      if (string.IsNullOrEmpty(translationTemplate))
        throw new TranslationException(string.Format("Unable to find translation to {0} of text: {1}", langAbbr, neutralText));
      return translationTemplate;
    }

    /// <summary>
    /// The ID is an int, so it is formatted into the SQL directly. Only the language abbreviation
    /// goes through a parameter.
    /// </summary>
    public string getTranslation(int neutralTextID, string langAbbr)
    {
      string translationTemplate;
      if (langAbbr.CompareTo(this.neutralLang.Abbreviation) == 0)
        translationTemplate = this.getTranslationTemplate(string.Format("SELECT Neutral_Text\r\n                                          FROM Neutral_Text\r\n                                          WHERE ID = {0}", neutralTextID));
      else
        translationTemplate = this.getTranslationTemplate(string.Format("SELECT t.Trans_Text\r\n                                          FROM Neutral_Text n, \r\n                                               Translated_Text t, Lang l\r\n                                          WHERE t.ID_Neutral_Text = n.ID\r\n                                            AND l.ID = t.ID_Lang\r\n                                            AND n.ID = {0}\r\n                                            AND l.Abbreviation = ?", neutralTextID), langAbbr);
      if (string.IsNullOrEmpty(translationTemplate))
        throw new TranslationException(string.Format("Unable to find text with ID {0} for language: {1}", neutralTextID, langAbbr));
      return translationTemplate;
    }

    public string getTranslation(int neutralTextID, Language lng)
    {
      return this.getTranslation(neutralTextID, lng.Abbreviation);
    }

    public string getTranslation(string neutralText, Language lng)
    {
      return this.getTranslation(neutralText, lng.Abbreviation);
    }

    /// <summary>
    /// Unlike getTranslation, a missing ID returns null instead of throwing.
    /// </summary>
    public string getNeutralText(int neutralTextID)
    {
      string cmdText = string.Format("SELECT Neutral_Text\r\n                                             FROM Neutral_Text\r\n                                             WHERE ID = {0}", neutralTextID);
      return this.getTranslationTemplate(cmdText);
    }

    public bool AddLanguage(Language lang)
    {
      throw new NotSupportedException();
    }

    public bool AddNeutralText(NeutralText neutralText)
    {
      throw new NotSupportedException();
    }

    public bool AddControl(UsrCtrl usrCtrl)
    {
      throw new NotSupportedException();
    }

    public bool AddTranslation(Translation translation)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Get translations for a given language
    /// </summary>
    /// <param name="lang"></param>
    /// <returns></returns>
    public TranslationTable getTranslationTable(Language lang)
    {
      // Loads every Translated_Text row of one language together with its neutral text.
      // AcceptChanges leaves all rows Unchanged, so UpdateTranslationTable later saves only what
      // the user edited.
      try
      {
        TranslationTable translationTable = new TranslationTable();
        this.Connection.Open();
        string cmdText = "SELECT tt.ID, tt.ID_Lang, tt.Trans_Text, tt.Remark AS Remark_TT,\r\n                                                        nt.ID AS ID_NT, nt.Neutral_Text, nt.Remark AS Remark_NT\r\n                                                 FROM Neutral_Text nt, Translated_Text tt, Lang ln\r\n                                                 WHERE tt.ID_Neutral_Text = nt.ID\r\n                                                   AND tt.ID_Lang = ln.ID\r\n                                                   AND ln.Abbreviation = ?";
        OleDbCommand oleDbCommand = new OleDbCommand(cmdText, this.Connection);
        this.addParameters(oleDbCommand, lang.Abbreviation);
        OleDbDataReader dataReader = oleDbCommand.ExecuteReader();
        if (dataReader != null)
        {
          while (dataReader.Read())
            translationTable.addRow(dataReader.GetInt32(0), dataReader.GetInt32(1), dataReader[5] is DBNull ? string.Empty : dataReader.GetString(5), dataReader[6] is DBNull ? string.Empty : dataReader.GetString(6), dataReader.GetInt32(4), dataReader[2] is DBNull ? string.Empty : dataReader.GetString(2), dataReader[3] is DBNull ? string.Empty : dataReader.GetString(3));
        }
        translationTable.AcceptChanges();
        return translationTable;
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    public void AddNewLanguage(Language lng)
    {
      try
      {
        this.Connection.Open();
        // Values are embedded in the SQL as literals, with each ' turned into `, so "it's" is
        // stored as "it`s". lng.Neutral is formatted as True or False.
        string cmdText = string.Format("INSERT INTO Lang (Abbreviation, Lang, Neutral)\r\n                                                    VALUES ('{0}', '{1}', {2})", this.replaceQuotationMark(lng.Abbreviation), this.replaceQuotationMark(lng.Name), lng.Neutral);
        OleDbCommand oleDbCommand = new OleDbCommand(cmdText, this.Connection);
        if (oleDbCommand.ExecuteNonQuery() != 1)
          throw new TranslationException(string.Format("Error during adding new language: ({0} ({1}))", lng.Name, lng.Abbreviation));
        oleDbCommand.CommandText = "Select @@Identity";
        // Must run before the connection closes, because @@Identity reports the last insert on
        // this connection.
        int newLangId = (int) oleDbCommand.ExecuteScalar();
        lng.IDLang = newLangId;
        oleDbCommand.CommandText = string.Format("INSERT INTO Translated_Text (ID_Neutral_Text, ID_Lang)\r\n                                                   SELECT nt.ID, {0}\r\n                                                   FROM Neutral_Text nt", newLangId);
        oleDbCommand.ExecuteNonQuery();
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// Update translation in DB
    /// </summary>
    /// <param name="ID">ID of translation to be updated</param>
    /// <param name="transText">New translation text</param>
    /// <param name="remark">New remark of translation</param>
    /// <returns>number of aplied changes</returns>
    public int UpdateTranslation(int ID, string transText, string remark)
    {
      try
      {
        this.Connection.Open();
        // Returns the number of rows changed. UpdateTranslationTable treats exactly 1 as success.
        string cmdText = string.Format("UPDATE Translated_Text\r\n                                                 SET Trans_Text = ?,\r\n                                                     Remark = ?\r\n                                                 WHERE ID = {0}", ID);
        OleDbCommand oleDbCommand = new OleDbCommand(cmdText, this.Connection);
        this.addParameters(oleDbCommand, transText, remark);
        return oleDbCommand.ExecuteNonQuery();
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// Update translations from TT to DB
    /// </summary>
    /// <param name="tt"></param>
    public void UpdateTranslationTable(TranslationTable tt)
    {
      // Only Modified rows are written; Added and Deleted rows are ignored. A failed row keeps its
      // Modified state and gets a RowError, so a later call retries it.
      foreach (DataRow row in tt.Rows)
      {
        if (row.RowState == DataRowState.Modified)
        {
          if (this.UpdateTranslation((int) row["ID"], (string) row["TranslatedText"], (string) row["RemarkTT"]) == 1)
            row.AcceptChanges();
          else
            row.RowError = "Unable to save changes to the DB";
        }
      }
    }

    /// <summary>
    /// Replaces ' with `. Single quotes would otherwise end the SQL string literals these values
    /// are embedded in. A null input throws, which is why callers pass an empty string for a DBNull
    /// remark.
    /// </summary>
    private string replaceQuotationMark(string input)
    {
      return input.Replace('\'', '`');
    }

    private int addNeutralText(string neutralText, string remark)
    {
      try
      {
        this.Connection.Open();
        string cmdText = string.Format("INSERT INTO Neutral_Text (Neutral_Text, Remark)\r\n                                                    VALUES ('{0}', '{1}')", this.replaceQuotationMark(neutralText), this.replaceQuotationMark(remark));
        OleDbCommand oleDbCommand = new OleDbCommand(cmdText, this.Connection);
        if (oleDbCommand.ExecuteNonQuery() != 1)
          throw new TranslationException(string.Format("Error during adding new neutral text: ({0})", neutralText));
        oleDbCommand.CommandText = "Select @@Identity";
        int newTextId = (int) oleDbCommand.ExecuteScalar();
        oleDbCommand.CommandText = string.Format("INSERT INTO Translated_Text (ID_Neutral_Text, ID_Lang)\r\n                                                   SELECT {0}, ln.ID\r\n                                                   FROM Lang ln\r\n                                                   WHERE Neutral = False", newTextId);
        oleDbCommand.ExecuteNonQuery();
        return newTextId;
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    private int updateNeutralText(int ID, string neutralText, string remark)
    {
      string cmdText = string.Format("UPDATE Neutral_Text\r\n                                             SET Neutral_Text = '{1}',\r\n                                                 Remark = '{2}'\r\n                                             WHERE ID = {0}", ID, this.replaceQuotationMark(neutralText), this.replaceQuotationMark(remark));
      // Returns the affected row count, which UpdateNeutralAndControlTable compares with 1.
      try
      {
        this.Connection.Open();
        return new OleDbCommand(cmdText, this.Connection).ExecuteNonQuery();
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    private int deleteNeutralText(int ID)
    {
      string cmdText = string.Format("DELETE FROM Neutral_Text\r\n                                             WHERE ID = {0}", ID);
      return this.execQuery(cmdText);
    }

    /// <summary>
    /// Get NeutralTable from DB with all neutral texts
    /// </summary>
    /// <returns>NeutralTable contains all neutral texts</returns>
    public NeutralTable getNeutralTable()
    {
      // Rows come back Unchanged, which UpdateNeutralAndControlTable relies on to tell edits
      // apart.
      NeutralTable nt = new NeutralTable();
      string cmdText = string.Format("SELECT nt.ID , nt.Neutral_Text, nt.Remark\r\n                                                 FROM Neutral_Text nt");
      this.fillTableTemplate(nt, cmdText, new dlgData2DataRow(nt.Data2DataRow));
      return nt;
    }

    /// <summary>
    /// Update all tables: Neutral Table and Control Table whole at once
    /// </summary>
    /// <param name="nt"></param>
    /// <param name="ct"></param>
    public void UpdateNeutralAndControlTable(NeutralTable nt, CtrlTable ct)
    {
      // Tracks whether any neutral text changed, so that the event fires once after the whole loop
      // rather than per row.
      bool neutralTextChanged = false;
      foreach (DataRow row in nt.Rows)
      {
        int ntIDNew;
        switch (row.RowState)
        {
          case DataRowState.Added:
            // An added row with no text is skipped and stays Added in the table.
            if (!(row["NeutralText"] is DBNull))
            {
              ntIDNew = this.addNeutralText((string) row["NeutralText"], row["Remark"] is DBNull ? string.Empty : (string) row["Remark"]);
              // Controls are matched on the row's table ID before that ID is overwritten. For
              // example, a row with ID -1 saved as 57 gives every control row whose IDNeutralText
              // is -1 a new Control record pointing at 57. The row's ID then becomes 57.
              this.updateAssociatedControls((int) row["ID"], ntIDNew, ct, row.RowState);
              row["ID"] = ntIDNew;
              row.AcceptChanges();
              neutralTextChanged = true;
            }
            break;
          case DataRowState.Deleted:
            // Controls are deleted before their neutral text, so no Control row is left pointing
            // at a removed text. The Original version is read because a deleted row's current
            // values cannot be accessed.
            this.updateAssociatedControls((int) row["ID", DataRowVersion.Original], (int) row["ID", DataRowVersion.Original], ct, row.RowState);
            this.deleteNeutralText((int) row["ID", DataRowVersion.Original]);
            neutralTextChanged = true;
            break;
          case DataRowState.Modified:
            if (this.updateNeutralText((int) row["ID"], (string) row["NeutralText"], row["Remark"] is DBNull ? string.Empty : (string) row["Remark"]) == 1)
              row.AcceptChanges();
            else
              row.RowError = "Unable to save changes to the DB";
            // Controls are processed even if the text update failed. neutralTextChanged is set in
            // either case.
            this.updateAssociatedControls((int) row["ID"], (int) row["ID"], ct, row.RowState);
            neutralTextChanged = true;
            break;
          case DataRowState.Unchanged:
            // Unchanged neutral texts are still visited, because their controls may have been
            // added, edited or deleted on their own.
            this.updateAssociatedControls((int) row["ID"], (int) row["ID"], ct, row.RowState);
            row.AcceptChanges();
            break;
        }
      }
      // Edits that touch only controls raise no event.
      if (!neutralTextChanged)
        return;
      this.raiseDALChange(new DALChangeArgs(ChangeType.update, "NeutralTable"));
    }

    /// <summary>
    /// Method to execute a SQL command that returns Identity of inserted row
    /// </summary>
    /// <param name="cmdText">SQl command</param>
    /// <returns>ID of the inserted row</returns>
    private int execQuery(string cmdText)
    {
      // Runs a non-query and then reads @@Identity on the same open connection. For an insert this
      // is the new row's ID.
      try
      {
        this.Connection.Open();
        OleDbCommand oleDbCommand = new OleDbCommand(cmdText, this.Connection);
        oleDbCommand.ExecuteNonQuery();
        oleDbCommand.CommandText = "Select @@Identity";
        // @@Identity reflects the last insert on this connection, not on the statement that just
        // ran.
        return (int) oleDbCommand.ExecuteScalar();
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    private int addControl(string ctrlIdentifier, int ntID)
    {
      string cmdText = string.Format("INSERT INTO Control (Ctrl_Identifier, ID_Neutral_Text)\r\n                                                VALUES ('{0}', {1})", this.replaceQuotationMark(ctrlIdentifier), ntID);
      return this.execQuery(cmdText);
    }

    private void deleteControl(int ID)
    {
      string cmdText = string.Format("DELETE FROM Control\r\n                                                    WHERE ID = {0}", ID);
      this.execQuery(cmdText);
    }

    /// <summary>
    /// Receives the control row's own IDNeutralText, so a control moved to another text is saved
    /// with its new target.
    /// </summary>
    private void updateControl(int ID, string ctrlIdent, int ntID)
    {
      string cmdText = string.Format("UPDATE Control\r\n                                                 SET Ctrl_Identifier = '{1}',\r\n                                                     ID_Neutral_Text = {2}\r\n                                                 WHERE ID = {0}", ID, this.replaceQuotationMark(ctrlIdent), ntID);
      this.execQuery(cmdText);
    }

    /// <summary>
    /// Pushes the control rows of one neutral text to the database. ntIDOld finds the rows in dt;
    /// ntIDNew is written into newly inserted controls.
    /// </summary>
    private void updateAssociatedControls(int ntIDOld, int ntIDNew, DataTable dt, DataRowState rs)
    {
      IList<DataRow> rows = null;
      switch (rs)
      {
        case DataRowState.Unchanged:
        case DataRowState.Added:
        case DataRowState.Modified:
          // getRows returns a separate list, so AcceptChanges can remove deleted rows from dt
          // without breaking this loop.
          rows = this.getRows(dt, ntIDOld, "IDNeutralText");
          foreach (DataRow current in rows)
          {
            switch (current.RowState)
            {
              case DataRowState.Added:
                // The database ID from the insert replaces the row's table ID.
                current["ID"] = this.addControl(Convert.ToString(current["CtrlIdentifier"]), ntIDNew);
                current.AcceptChanges();
                break;
              case DataRowState.Deleted:
                this.deleteControl(Convert.ToInt32(current["ID", DataRowVersion.Original]));
                // On a Deleted row, AcceptChanges removes it from dt.
                current.AcceptChanges();
                break;
              case DataRowState.Modified:
                this.updateControl(Convert.ToInt32(current["ID"]), Convert.ToString(current["CtrlIdentifier"]), Convert.ToInt32(current["IDNeutralText"]));
                current.AcceptChanges();
                break;
            }
          }
          break;
        case DataRowState.Deleted:
          // The neutral text is going away, so every matching control is deleted whatever its row
          // state. Rows with a negative ID are skipped, and these rows are not accepted.
          rows = this.getRows(dt, ntIDOld, "IDNeutralText");
          foreach (DataRow current in rows)
          {
            int ID = Convert.ToInt32(current.RowState == DataRowState.Deleted ? current["ID", DataRowVersion.Original] : current["ID"]);
            if (ID >= 0)
              this.deleteControl(ID);
          }
          break;
      }
    }

    /// <summary>
    /// Matches on the Original value for Deleted rows, because their current values throw when
    /// read. Rows are copied into a new list.
    /// </summary>
    private IList<DataRow> getRows(DataTable dt, int ntID, string ntIDColumnName)
    {
      IList<DataRow> rowList = new List<DataRow>();
      foreach (DataRow row in dt.Rows)
      {
        if ((row.RowState != DataRowState.Deleted ? Convert.ToInt32(row[ntIDColumnName]) : Convert.ToInt32(row[ntIDColumnName, DataRowVersion.Original])) == ntID)
          rowList.Add(row);
      }
      return rowList;
    }

    /// <summary>
    /// Getter of all Controls in DB
    /// </summary>
    /// <returns></returns>
    public CtrlTable GetControlTable()
    {
      CtrlTable ct = new CtrlTable();
      string cmdText = string.Format("SELECT ct.ID , ct.Ctrl_Identifier, ct.ID_Neutral_Text\r\n                                             FROM Control ct");
      this.fillTableTemplate(ct, cmdText, new dlgData2DataRow(ct.Data2DataRow));
      return ct;
    }

    /// <summary>
    /// Getter of Controls that associates with a Neutral Text
    /// </summary>
    /// <param name="ID_Neutral_Text">Neutral text to which the controls are associates</param>
    /// <returns>Sub table from DB where are all correspondent Controls</returns>
    public CtrlTable GetControlTable(int ID_Neutral_Text)
    {
      // The ID is an int formatted into the SQL. An ID with no controls yields an empty table.
      CtrlTable ct = new CtrlTable();
      string cmdText = string.Format("SELECT ct.ID , ct.Ctrl_Identifier, ct.ID_Neutral_Text\r\n                                             FROM Control ct\r\n                                             WHERE ct.ID_Neutral_Text = {0}", ID_Neutral_Text);
      this.fillTableTemplate(ct, cmdText, new dlgData2DataRow(ct.Data2DataRow));
      return ct;
    }

    /// <summary>
    /// The neutral language reads Neutral_Text; any other language reads its Translated_Text rows
    /// by lng.IDLang, which must already be set. The dictionary is cleared first. A null or empty
    /// translation is cached as a visible marker string, so gaps appear in the UI instead of
    /// throwing.
    /// </summary>
    private void fillDictTexts(Language lng)
    {
      try
      {
        this.Connection.Open();
        string cmdText;
        if (lng.Neutral)
          cmdText = "SELECT ID, Neutral_Text AS [TEXT]\r\n                                FROM Neutral_Text";
        else
          cmdText = string.Format("SELECT ID_Neutral_Text, Trans_Text AS [TEXT]\r\n                                              FROM Translated_Text\r\n                                              WHERE ID_Lang = {0}", lng.IDLang);
        OleDbDataReader dataReader = new OleDbCommand(cmdText, this.Connection).ExecuteReader();
        if (dataReader == null)
          return;
        this.dictTexts.Clear();
        while (dataReader.Read())
        {
          // Dictionary.Add throws on a duplicate neutral-text ID, for example two Translated_Text
          // rows for the same text and language.
          if (dataReader.FieldCount > 0)
            this.dictTexts.Add((int) dataReader[0], dataReader[1] is DBNull || string.IsNullOrEmpty((string) dataReader[1]) ? "!!! not translated !!!" : (string) dataReader[1]);
        }
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// Built from every Control row, mapping the identifier string to its neutral-text ID. A
    /// repeated identifier makes Dictionary.Add throw.
    /// </summary>
    private void fillDictCtrls()
    {
      try
      {
        this.Connection.Open();
        string cmdText = string.Format("SELECT Ctrl_Identifier, ID_Neutral_Text\r\n                                                 FROM Control");
        OleDbDataReader dataReader = new OleDbCommand(cmdText, this.Connection).ExecuteReader();
        if (dataReader == null)
          return;
        this.dictCtrls.Clear();
        while (dataReader.Read())
        {
          if (dataReader.FieldCount > 0)
            this.dictCtrls.Add((string) dataReader[0], (int) dataReader[1]);
        }
      }
      finally
      {
        if (this.Connection != null)
          this.Connection.Close();
      }
    }

    /// <summary>
    /// Method that changes currently used language
    /// </summary>
    /// <param name="lng">Current language</param>
    public void ChangeLanguage(Language lng)
    {
      // Passing the current language again skips the reload. UsedLanguage is set before the fill,
      // so it has already changed if the query then fails.
      if (lng == this.UsedLanguage)
        return;
      this.UsedLanguage = lng;
      this.fillDictTexts(lng);
    }

    /// <summary>
    /// Method that gets translated text
    /// </summary>
    /// <param name="id">ID of neutral text</param>
    /// <returns>Translated text according to predefined currently used language</returns>
    public string getTextByID(int id)
    {
      // Before any ChangeLanguage, the dictionary is empty and every ID throws.
      if (this.dictTexts.ContainsKey(id))
        return this.dictTexts[id];
      throw new TranslationException(string.Format("Unable to find text with ID {0} for language: {1}", id, this.UsedLanguage));
    }

    /// <summary>
    /// Method that gets the translated text according to predefined currently used language and control name
    /// </summary>
    /// <param name="ctrlName">Name of the control</param>
    /// <returns>Translated text according to predefined currently used language and control name</returns>
    public string getTextByCtrlName(string ctrlName)
    {
      // Two lookups: the control maps to a neutral-text ID, and that ID maps to the cached text.
      // Each missing step raises its own TranslationException.
      if (this.dictCtrls.ContainsKey(ctrlName))
      {
        if (this.dictTexts.ContainsKey(this.dictCtrls[ctrlName]))
          return this.dictTexts[this.dictCtrls[ctrlName]];
        throw new TranslationException(string.Format("Unable to find text with ID: {0} for control: {1} and language: {2}", this.dictCtrls[ctrlName], ctrlName, this.UsedLanguage.Abbreviation));
      }
      throw new TranslationException(string.Format("Unable to find for control: {0}", ctrlName));
    }
  }
}
