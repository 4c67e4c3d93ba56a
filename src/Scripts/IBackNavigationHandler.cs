namespace Scripts
{
    /// <summary>
    /// This handles the Android back button for one screen or panel.
    /// </summary>
    public interface IBackNavigationHandler
    {
        bool CanGoBack();

        /// <summary>
        /// Allows android back-button to go back for this handler.
        /// </summary>
        /// <returns>true if back-navigation was successfull and therefore back-navigation has no side-effects on the application state</returns>
        bool GoBack();
    }
}
