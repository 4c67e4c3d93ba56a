using System;
using Game.Localization;

namespace Game.Settings
{
    /// <summary>
    /// A settings row whose press only runs an action; its value text changes only when set.
    /// </summary>
    public class DelegatingSetting : ISetting
    {
        private readonly Action onPressed;

        public DelegatingSetting(LocalizedString name, LocalizedString value, Action onPressed)
        {
            NameLocalization = name;
            ValueLocalization = value;
            this.onPressed = onPressed;
        }

        public LocalizedString NameLocalization { get; private set; }

        public LocalizedString ValueLocalization { get; set; }

        public void OnButtonPressed()
        {
            onPressed();
        }
    }
}
