/*
 * Moves the mentor's speech bubble between anchor points and mirrors it so it opens toward the
 * side opposite its anchor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Tutorial
{
    public class MentorSpeech : MonoBehaviour
    {
        public RectTransform Layout;
        public RectTransform SpeechBubble;
        public RectTransform SpeechTail;
        public Text SpeechText;

        public bool Visible
        {
            get => gameObject.activeInHierarchy;
            set => gameObject.SetActive(value);
        }

        public void SetText(string text)
        {
            SpeechText.text = text;
        }

        public void MoveTo(RectTransform target)
        {
            if (target == Layout.parent)
            {
                return;
            }

            Layout.SetParent(target, false);

            var anchoredPosition = SpeechBubble.anchoredPosition;
            // Mathf.Sign gives 1 for 0, so a target at x 200 or 0 gives -1 and puts the bubble at
            // -|x| with the tail flipped; a target at x -150 gives 1.
            var reflectionAxis = -1 * Mathf.Sign(target.anchoredPosition.x);
            SpeechBubble.anchoredPosition = new Vector2(reflectionAxis * Mathf.Abs(anchoredPosition.x), anchoredPosition.y);
            SpeechTail.localScale = new Vector3(reflectionAxis, 1, 1);
        }
    }
}
