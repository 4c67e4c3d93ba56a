/*
 * A footer row with a message, a button label and a callback that OnButtonPressed calls; if no
 * callback is set, a press does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Leaderboards
{
    public class FooterRowScript : MonoBehaviour
    {
        // Prefab Bindings
        [Header("Prefab Bindings")]
        public Text MessageText;

        public Text ButtonText;

        public Action OnUserAction;

        public void Init(string messageText, string buttonText, Action onUserAction)
        {
            OnUserAction = onUserAction;

            MessageText.text = messageText;
            ButtonText.text = buttonText;
        }

        public void OnButtonPressed()
        {
            OnUserAction?.Invoke();
        }
    }
}
