/*
 * Wraps a referenced Text component: the Text property reads and writes its string, and
 * CopyToClipboard passes that string to a shared clipboard helper.
 */
using Commons.Unity;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class TextWithCopy : MonoBehaviour
    {
        public Text TextToCopy;

        public string Text
        {
            get { return TextToCopy.text; }
            set { TextToCopy.text = value; }
        }

        [UsedImplicitly]
        public void CopyToClipboard()
        {
            Extensions.CopyToClipboard(TextToCopy.text);
        }
    }
}
