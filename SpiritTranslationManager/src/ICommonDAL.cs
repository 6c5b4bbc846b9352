using System;
using System.Collections.Generic;

namespace Spirit.TranslationManager
{
  /// <summary>
  /// Interface for DAL layer.
  /// </summary>
  public interface ICommonDAL
  {
    /// <summary>
    /// Event emited whenever there are changes in the DB
    /// </summary>
    event Action<DALChangeArgs> DALChange;

    /// <summary>
    /// Method to grep default language
    /// </summary>
    /// <returns>Object of default language</returns>
    Language getDefaultLanguage();

    /// <summary>
    /// Method to add (insert into) new language intor DB
    /// </summary>
    /// <param name="lang">Language object to be inserted.</param>
    /// <returns>True in case that all went smootly, false otherwise.</returns>
    bool AddLanguage(Language lang);

    /// <summary>
    /// Method to add Neutral text into DB
    /// </summary>
    /// <param name="neutralText">Text to be inserted</param>
    /// <returns>True in case that all went smootly, false otherwise.</returns>
    bool AddNeutralText(NeutralText neutralText);

    /// <summary>
    /// Method to add User Control into DB
    /// </summary>
    /// <param name="usrCtrl">Control ot be inserted into DB</param>
    /// <returns>True in case that all went smootly, false otherwise.</returns>
    bool AddControl(UsrCtrl usrCtrl);

    /// <summary>
    /// Method to add Translation into DB
    /// </summary>
    /// <param name="translation">Text to be inserted</param>
    /// <returns>True in case that all went smootly, false otherwise.</returns>
    bool AddTranslation(Translation translation);

    /// <summary>
    /// Method to get translation from DB to DataTable
    /// </summary>
    /// <param name="lang">Language that is gonna be updated</param>
    /// <returns>TranslationTable, stracture of DataTable that contains
    ///   data from DB</returns>
    TranslationTable getTranslationTable(Language lang);

    /// <summary>
    /// Method to Update DB according to input TranslationTable
    /// </summary>
    /// <param name="tt">Table containing data to be udated into DB</param>
    void UpdateTranslationTable(TranslationTable tt);

    /// <summary>
    /// Method to add new language into DB as defined in Lang object and
    /// it add for every neutral text in the Languge new
    /// Translated_text with empty string - to be translated by a translator
    /// </summary>
    /// <param name="lng">Language that is gonna added into DB</param>
    void AddNewLanguage(Language lng);

    /// <summary>
    /// Method to get IList of all languages from DB
    /// </summary>
    /// <returns>IList containing all languages from DB</returns>
    IList<Language> getLanguages();

    /// <summary>
    /// Method to get NeutralTable from DB with all neutral texts
    /// </summary>
    /// <returns>NeutralTable contains all neutral texts</returns>
    NeutralTable getNeutralTable();

    /// <summary>
    /// Getter of all Controls in DB
    /// </summary>
    /// <returns></returns>
    CtrlTable GetControlTable();

    /// <summary>
    /// Getter of Controls that associates with a Neutral Text
    /// </summary>
    /// <param name="ID_Neutral_Text">Neutral text to which the controls are associates</param>
    /// <returns>Sub table from DB where are all correspondent Controls</returns>
    CtrlTable GetControlTable(int ID_Neutral_Text);

    /// <summary>
    /// Update all tables: Neutral Table and Control Table whole at once
    /// </summary>
    /// <param name="nt"></param>
    /// <param name="ct"></param>
    void UpdateNeutralAndControlTable(NeutralTable nt, CtrlTable ct);
  }
}
