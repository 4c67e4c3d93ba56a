/*
 * When a shared main camera exists, this scene camera hands it its background color, points the
 * canvas at it and deactivates its own object; otherwise the scene camera stays in use.
 */
using Game.Services;
using UnityEngine;

namespace Scripts
{
    public class LoadMainCamera : MonoBehaviour
    {
        public Canvas canvas;

        private void Awake()
        {
            if (!Application.isPlaying) return;
            
            var sceneCamera = GetComponent<Camera>();
          
            if (Services.Current.UnityServices != null)
            {
                var mainCamera = Services.Current.UnityServices.MainCamera;
                mainCamera.backgroundColor = sceneCamera.backgroundColor;
                canvas.worldCamera = mainCamera;
                gameObject.SetActive(false);
            }
        }
    }
}
