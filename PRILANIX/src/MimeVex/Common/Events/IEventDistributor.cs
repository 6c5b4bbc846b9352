namespace MimeVex.Common.Events
{
    #region Using Directives

    using System;
    using global::PRILANIX;
    using MimeVex.Common.Events;
    using MimeVex.Common.Events.Args;

    #endregion Using Directives


    /// <summary>
    /// Provides an interface for the central event distribution class
    /// that distributes events to all interested parties.
    /// </summary>
    public interface IEventDistributor
    {
    #region Events

        /// <summary>
        /// Gets raaised when the color scheme has been changed.
        /// </summary>
        event EventHandler<AppPreferencesChangedEventArgs> ColorSchemeChanged;

        /// <summary>
        /// Gets raised when the language has been changed.
        /// </summary>
        event EventHandler<LanguageArgs> LanguageChanged;

    #endregion Events
    }


}
