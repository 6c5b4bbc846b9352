/*
 * Contract for editor user controls, which hold a translator and a user-data DAL and react to
 * database, language and DAL changes.
 */
using System;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace TranslationEditor
{
    public interface ITransEditorUC
    {
        ITranslator Translator { get; set; }
        ICommonDAL UsrDataDAL { get; set; }

        void OnOpenDB(EventArgs e);
        void OnCloseDB(EventArgs e);
        void OnChangeLanguage(Language lng);
        void OnChangeDAL(DALChangeArgs e);
    }
}
