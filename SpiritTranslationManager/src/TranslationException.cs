using System;

namespace Spirit.TranslationManager
{
    /// <summary>
    /// Thrown when a text, a translation or a language cannot be found or added; the message
    /// names what was looked for.
    /// </summary>
    public class TranslationException : Exception
    {
        public TranslationException(string message)
            : base(message)
        {
        }
    }
}
