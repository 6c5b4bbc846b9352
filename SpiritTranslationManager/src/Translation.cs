/*
 * Holds one translation record with the same fields as a TranslationTable row: the translation's
 * ID, its language ID, the neutral text's ID and text with its remark, and the translated text
 * with its remark. Every property is a plain get/set with no checks, and new instances start with
 * 0 IDs and null strings.
 */
namespace Spirit.TranslationManager
{
    public class Translation
    {
        #region members

        private int id;
        private int idLang;
        private int idNeutralText;
        private string neutralText;
        private string ntRemark;
        private string translatedText;
        private string ttRemark;

        #endregion

        #region properties

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int IDLang
        {
            get { return idLang; }
            set { idLang = value; }
        }

        public int IDNeutralText
        {
            get { return idNeutralText; }
            set { idNeutralText = value; }
        }

        public string NeutralText
        {
            get { return neutralText; }
            set { neutralText = value; }
        }

        /// <summary>
        /// The remark on the neutral text, which matches the RemarkNT column; TTRemark matches
        /// RemarkTT.
        /// </summary>
        public string NTRemark
        {
            get { return ntRemark; }
            set { ntRemark = value; }
        }

        public string TranslatedText
        {
            get { return translatedText; }
            set { translatedText = value; }
        }

        public string TTRemark
        {
            get { return ttRemark; }
            set { ttRemark = value; }
        }

        #endregion

        #region constructors

        public Translation()
        { }

        #endregion
    }
}
