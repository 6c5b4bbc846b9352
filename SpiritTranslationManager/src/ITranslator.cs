using System.Collections.Generic;

namespace Spirit.TranslationManager
{
  /// <summary>
  /// Runtime lookup side. ChangeLanguage must be called before getTextByID or getTextByCtrlName,
  /// since those read only the cached texts.
  /// </summary>
  public interface ITranslator
  {
    /// <summary>
    /// Method to get IList of all Languages that are in DB
    /// </summary>
    /// <returns>IList of Languages - names of available languages</returns>
    IList<Language> getLanguages();

    /// <summary>
    /// Method that changes currently used language
    /// </summary>
    /// <param name="lng">Current language</param>
    void ChangeLanguage(Language lng);

    /// <summary>
    /// Method that gets translated text
    /// </summary>
    /// <param name="id">ID of neutral text</param>
    /// <returns>Translated text according to predefined currently used language</returns>
    string getTextByID(int id);

    /// <summary>
    /// Method that gets translated text
    /// </summary>
    /// <param name="ctrlName">Name of control otherwise called ctrlIdentifier in the DB</param>
    /// <returns>Translated text according to predefined currently used language and control name</returns>
    string getTextByCtrlName(string ctrlName);
  }
}
