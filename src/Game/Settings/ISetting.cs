using Game.Localization;


namespace Game.Settings
{
    /// <summary>
    /// This is the contract for one row in the settings screen: a localized name and value plus a
    /// press action.
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Name of the settings option
        /// </summary>
        LocalizedString NameLocalization { get; }

        /// <summary>
        /// Value of the settings option
        /// </summary>
        LocalizedString ValueLocalization { get; set; }

        /// <summary>
        /// Called when a settings button is pressed
        /// </summary>
        void OnButtonPressed();
    }
}
