/*
 * Keeps a Text component showing the localized string named by localizedStringKey. The text
 * reloads on enable and when the key is edited in the inspector, in edit mode too. SetText assigns
 * a value directly.
 */
using System;
using Game.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    public sealed class LocalizedText : MonoBehaviour
    {
        public string localizedStringKey;

        private LocalizedString localizedString;
        private Text localizedText;

        public void SetText(LocalizedString localizedString)
        {
            this.localizedString = localizedString;
            localizedText.text = localizedString.Get();
        }

        #region

        private void Awake()
        {
            localizedText = GetComponent<Text>();
        }

        private void OnEnable()
        {
            LoadText();
        }

        private void OnValidate()
        {
            if (isActiveAndEnabled)
            {
                LoadText();
            }
        }

        private void LoadText()
        {
            if (string.IsNullOrEmpty(localizedStringKey))
            {
                return;
            }

            // The key must exactly match a LocalizedString member name, or Enum.Parse throws; an
            // empty key leaves the current text untouched.
            localizedString = (LocalizedString)Enum.Parse(typeof(LocalizedString), localizedStringKey);
            localizedText.text = localizedString.Get();
        }

        #endregion
    }
}
