using Game.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Scripts.UI
{
    /// <summary>
    /// The buttons of a standalone scene (one without a MultiSceneManager) that change the scene,
    /// to Scene with BackScene to come back to, or go back.
    /// </summary>
    public class SceneSwitcher : MonoBehaviour
    {
        public Scene Scene = Scene.Home;
        public Scene BackScene = Scene.None;

        [UsedImplicitly]
        public void ChangeScene()
        {
            Services.Current.SceneManager.ChangeScene(Scene, BackScene);
        }

        [UsedImplicitly]
        public void GoBack()
        {
            Services.Current.SceneManager.GoBack();
        }
    }
}
