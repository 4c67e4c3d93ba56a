/*
 * Try Again reloads the current scene, and Cancel changes to Home while passing the current scene
 * along. Both hide the popup afterwards.
 */
using Game.Services;
using UnityEngine;

namespace Scripts.UI
{
    public class ConnectionErrorPopup : MonoBehaviour
    {
        public void OnTryAgain()
        {
            var sceneMan = Game.Services.Services.Current.SceneManager;
            sceneMan.RestartScene();
            gameObject.SetActive(false);
        }

        public void OnCancel()
        {
            var sceneMan = Game.Services.Services.Current.SceneManager;
            sceneMan.ChangeScene(Scene.Home, sceneMan.CurrentScene);
            gameObject.SetActive(false);
        }
    }
}
