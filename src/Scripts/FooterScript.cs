/*
 * Unity component whose Start hook runs no code when the scene starts.
 */
using UnityEngine;

namespace Scripts {
    public sealed class FooterScript : MonoBehaviour {

        private static FooterScript instance = null; 
        
        void Start() {
        
        }

    }
}
