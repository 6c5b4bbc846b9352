using System;

namespace PRILANIX
{
    /// <summary>
    /// Names the translation file of a worksheet class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class LanguageFileNameAttribute : Attribute
    {
        public LanguageFileNameAttribute(string fileName)
        {
            this.FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
