/*
 * Activates the tutorial nickname popup while a tutorial is running (TutorialScript.Current is
 * set), and the settings popup otherwise.
 */
using UnityEngine;
using static Scripts.Tutorial.TutorialScript;

namespace Scripts {
    public class NicknameSettings : MonoBehaviour {
        public GameObject TutorialPopup;
        public GameObject SettingsPopup;

        private void Start() {
            if (Current != null) {
                TutorialPopup.SetActive(true);
            }
            else {
                SettingsPopup.SetActive(true);
            }
        }
    }
}
