using Game.Localization;
using Game.Settings;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    /// <summary>
    /// One row of the Settings screen: the bound setting's name, and its value on the row's
    /// button. A press goes to the setting and the row shows what it holds afterwards.
    /// </summary>
    public class SettingItem : MonoBehaviour
    {
        [Header("Prefab Bindings")]
        public Text NameText;
        public Text ButtonText;

        private ISetting setting;

        public void BindSetting(ISetting setting)
        {
            this.setting = setting;
            UpdateLocalizations();
        }

        public void UpdateLocalizations()
        {
            NameText.text = setting.NameLocalization.Get();
            ButtonText.text = setting.ValueLocalization.Get();
        }

        public void SetValueLocalization(LocalizedString value)
        {
            setting.ValueLocalization = value;
            ButtonText.text = value.Get();
        }

        [UsedImplicitly]
        public void OnButtonPressed()
        {
            setting.OnButtonPressed();
            UpdateLocalizations();
        }
    }
}
