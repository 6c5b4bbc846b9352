/*
 * Holds a language's ID, abbreviation, display name and neutral flag, with display and equality
 * built from the name and abbreviation only.
 */
using System;

namespace Spirit.TranslationManager
{
    public class Language
    {
        private int id;

        private string abbreviation;
        private string name;
        private bool neutral;

        #region constructors

        /// <summary>
        /// No ID is supplied, so IDLang is set to -1 rather than the default 0.
        /// </summary>
        public Language(string langAbbr, string langName, bool langNeutral)
        {
            this.IDLang = -1;
            this.Abbreviation = langAbbr;
            this.Name = langName;
            this.Neutral = langNeutral;
        }

        public Language(int langID, string langAbbr, string langName, bool langNeutral)
        {
            this.IDLang = langID;
            this.Abbreviation = langAbbr;
            this.Name = langName;
            this.Neutral = langNeutral;
        }

        #endregion constructors

        #region properties

        public int IDLang
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Abbreviation
        {
            get { return this.abbreviation; }
            set { this.abbreviation = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public bool Neutral
        {
            get { return this.neutral; }
            set { this.neutral = value; }
        }

        #endregion properties

        #region methods

        public override string ToString()
        {
            // For example, Name "German" and Abbreviation "de" give "German - de".
            return string.Format("{0} - {1}", this.Name, this.Abbreviation);
        }

        /// <summary>
        /// Equality lowercases and compares Name first, then Abbreviation; IDLang and Neutral are
        /// ignored, so (1,"de","German",true) equals ("DE","german",false).
        /// </summary>
        public override bool Equals(object obj)
        {
            Language other = obj as Language;
            if (other == null)
                return false;

            // A null Name on either side throws NullReferenceException here rather than returning
            // false.
            int comparresult = this.Name.ToLower().CompareTo(other.Name.ToLower());
            if (comparresult != 0)
                return false;

            comparresult = this.Abbreviation.ToLower().CompareTo(other.Abbreviation.ToLower());
            return (comparresult == 0);
        }

        #endregion methods
    }
}
