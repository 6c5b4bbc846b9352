namespace MimeVex.Common.Events
{
    #region Using Directives

    using System;
    using global::PRILANIX;
    using MimeVex.Common.Events.Args;

    #endregion Using Directives


    /// <summary>
    /// Passes the application's events on to the worksheet views that subscribed to them; the
    /// worksheets window owns one and hands it to every view it creates.
    /// </summary>
    public class EventDistributor : IEventDistributor
    {
    #region Events

        /// <summary>
        /// Gets raised when the grid preferences (colours, fonts, preset) have been changed.
        /// </summary>
        public event EventHandler<AppPreferencesChangedEventArgs> ColorSchemeChanged;

        /// <summary>
        /// Gets raised when the language has been changed.
        /// </summary>
        public event EventHandler<LanguageArgs> LanguageChanged;

    #endregion Events

    #region Methods

        /// <summary>
        /// Handler of FormPreferences.AppPreferencesChanged: raises ColorSchemeChanged.
        /// </summary>
        public void OnAppPreferencesChanged(object sender, AppPreferencesChangedEventArgs args)
        {
            EventHandler<AppPreferencesChangedEventArgs> handler = ColorSchemeChanged;
            if (handler != null)
                handler(sender, args);
        }

        /// <summary>
        /// Raises LanguageChanged with the newly selected language.
        /// </summary>
        public void OnLanguageChanged(object sender, LanguageArgs args)
        {
            EventHandler<LanguageArgs> handler = LanguageChanged;
            if (handler != null)
                handler(sender, args);
        }

    #endregion Methods
    }
}
