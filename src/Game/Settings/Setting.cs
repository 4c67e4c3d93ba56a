using System;
using Game.Localization;

namespace Game.Settings
{
    /// <summary>
    /// A settings row with a value of its own: the row shows valueText(value), and a press replaces
    /// the value with onPressed(value).
    /// </summary>
    public class Setting<T> : ISetting
    {
        private T value;
        private Func<T, LocalizedString> valueText;
        private Func<T, T> onPressed;

        /// <summary>
        /// Init must follow, e.g. when onPressed needs the setting itself.
        /// </summary>
        public Setting()
        {
        }

        public Setting(T value, LocalizedString name, Func<T, LocalizedString> valueText, Func<T, T> onPressed)
        {
            Init(value, name, valueText, onPressed);
        }

        public LocalizedString NameLocalization { get; private set; }

        public LocalizedString ValueLocalization { get; set; }

        public void Init(T value, LocalizedString name, Func<T, LocalizedString> valueText, Func<T, T> onPressed)
        {
            NameLocalization = name;
            this.valueText = valueText;
            this.onPressed = onPressed;
            UpdateState(value);
        }

        /// <summary>
        /// Takes a value that changed elsewhere, e.g. once an asynchronous login has answered.
        /// </summary>
        public void UpdateState(T value)
        {
            this.value = value;
            ValueLocalization = valueText(value);
        }

        public void OnButtonPressed()
        {
            UpdateState(onPressed(value));
        }
    }
}
