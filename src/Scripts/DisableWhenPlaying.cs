/*
 * Deactivates its GameObject as soon as it wakes in play mode.
 */
using UnityEngine;

namespace Scripts {
    public class DisableWhenPlaying : MonoBehaviour {

        public void Awake() {
            if (Application.isPlaying) {
                gameObject.SetActive(false);
            }
        }

    }
}
