/*
 * Holds one neutral text: its ID, a language ID, the text and a remark, with unchecked get/set
 * properties. A new instance has 0 IDs and null strings.
 */
namespace Spirit.TranslationManager
{
    public class NeutralText
    {
        #region members

        private int id;
        private int langID;
        private string text;
        private string remark;

        #endregion

        #region properties

        public int IDNeutralText
        {
            get { return id; }
            set { id = value; }
        }

        public int LangID
        {
            get { return langID; }
            set { langID = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }

        #endregion

        #region constructors

        public NeutralText()
        { }

        #endregion
    }
}
