using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Debugging
{
    [RequireComponent(typeof(Text))]
    public sealed class DebugDefines : MonoBehaviour
    {
        private Text text;

        private void Start()
        {
            text = GetComponent<Text>();
            text.text = DumpDefines();
        }

        private string DumpDefines()
        {
            var sb = new StringBuilder();
            const string format = "{0}: {1}\n";

            var deviceUID = SystemInfo.deviceUniqueIdentifier;

            var uidSupported = !string.Equals(deviceUID, "n/a");

            sb.AppendFormat(format, "Device UID supported", uidSupported);
            sb.AppendFormat(format, "Device UID", SystemInfo.deviceUniqueIdentifier);
#if DEBUG
            sb.AppendFormat(format, "DEBUG", true);
#else
            sb.AppendFormat(format, "DEBUG", false);
#endif
#if DEVELOPMENT_BUILD
            sb.AppendFormat(format, "DEVELOPMENT_BUILD", true);
#else
            sb.AppendFormat(format, "DEVELOPMENT_BUILD", false);
#endif
#if UNITY_EDITOR
            sb.AppendFormat(format, "UNITY_EDITOR", true);
#else
            sb.AppendFormat(format, "UNITY_EDITOR", false);
#endif
#if UNITY_STANDALONE
            sb.AppendFormat(format, "UNITY_STANDALONE", true);
#else
            sb.AppendFormat(format, "UNITY_STANDALONE", false);
#endif
#if UNITY_ANDROID
            sb.AppendFormat(format, "UNITY_ANDROID", true);
#else
            sb.AppendFormat(format, "UNITY_ANDROID", false);
#endif
#if UNITY_IOS
            sb.AppendFormat(format, "UNITY_IOS", true);
#else
            sb.AppendFormat(format, "UNITY_IOS", false);
#endif
#if UNITY_5_5_OR_NEWER
            sb.AppendFormat(format, "UNITY_5_5_OR_NEWER", true);
#else
            sb.AppendFormat(format, "UNITY_5_5_OR_NEWER", false);
#endif
#if UNITY_5_5_0
            sb.AppendFormat(format, "UNITY_5_5_0", true);
#else
            sb.AppendFormat(format, "UNITY_5_5_0", false);
#endif
#if UNITY_5_5_1
            sb.AppendFormat(format, "UNITY_5_5_1", true);
#else
            sb.AppendFormat(format, "UNITY_5_5_1", false);
#endif
#if UNITY_5_5_2
            sb.AppendFormat(format, "UNITY_5_5_2", true);
#else
            sb.AppendFormat(format, "UNITY_5_5_2", false);
#endif

            return sb.ToString();
        }
    }
}
