/*
 * Event data that passes one settable Language value to the handlers.
 */
using System;

using Spirit.TranslationManager;

namespace MimeVex.Common.Events.Args
{
	public class LanguageArgs : EventArgs
    {
        #region .Properties

        public Language Language { get; set; }

        #endregion
    }
}
