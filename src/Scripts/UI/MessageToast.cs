/*
 * Shows a text message for a given number of seconds and then hides itself, with one tracked
 * coroutine acting as the timer.
 */
using System.Collections;
using Commons.Unity;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class MessageToast : MonoBehaviour
    {
        [Header("Prefab Bindings")]
        public Text MessageText;
        private float duration;
        private Coroutine coroutine;

        public void Show(string message, float duration)
        {
            this.duration = duration;
            SetText(message);
            gameObject.SetActive(true);
            // A Show while a toast is still up stops the old timer, so the new duration counts
            // from this call.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(HideWithDelay());
        }

        public void Hide()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = null;
            gameObject.SetActive(false);
        }

        public void SetText(string messageText)
        {
            MessageText.text = messageText;
        }

        private IEnumerator HideWithDelay()
        {
            yield return Cached.WaitForSeconds(duration);
            // Cleared first so that Hide does not try to stop the coroutine that is running it.
            coroutine = null;
            Hide();
        }
    }
}
