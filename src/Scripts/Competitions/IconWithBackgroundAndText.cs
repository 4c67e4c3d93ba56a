/*
 * Holds inspector-assigned UI references: an icon, its background, a label, and an optional
 * caption with its own text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Competitions
{
    public class IconWithBackgroundAndText : MonoBehaviour
    {
        public Image Icon;
        public Image Background;
        public Text Text;
        public GameObject Caption;
        public Text CaptionText;
    }
}
