/*
 * A row showing a season label; its button calls the callback given to Init, and a press before
 * Init does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Leaderboards
{
    public class ArchiveTopRowScript : MonoBehaviour
    {
        // Prefab Bindings
        [Header("Prefab Bindings")]
        public Text SeasonText;

        public Action OnUserAction;

        public void Init(string seasonText, Action onUserAction)
        {
            SeasonText.text = seasonText;
            OnUserAction = onUserAction;
        }

        public void OnButtonPressed()
        {
            OnUserAction?.Invoke();
        }
    }
}
