using System;
using System.Collections.Generic;
using System.Linq;

using Scripts;

namespace Game.Services
{
    /// <summary>
    /// The game's screen navigator. A standalone screen is shown by loading its Unity scene; the
    /// screens of the ParentHome multi-scene are switched by the MultiSceneManager there, which
    /// registers itself as a back-navigation handler.
    /// </summary>
    public class SceneManager
    {
        /// <summary>
        /// Where a screen lives: SceneName is the Unity scene holding its content (loaded additively
        /// for a ParentHome screen), Holder the screen whose Unity scene is loaded to show it.
        /// </summary>
        public sealed class SceneInfo
        {
            public readonly string SceneName;
            public readonly Scene Holder;

            public SceneInfo(string sceneName, Scene holder)
            {
                SceneName = sceneName;
                Holder = holder;
            }
        }

        private static readonly Scene[] ParentHomeScreens =
            { Scene.Home, Scene.Shop, Scene.Museum, Scene.Powerups, Scene.Leaderboards, Scene.Results };

        private static string scenesFlag = string.Empty;

        private readonly List<IBackNavigationHandler> backHandlers = new List<IBackNavigationHandler>();
        private Scene backScene = Scene.None;
        private string loadedScene = Scene.Loading.ToString();

        /// <summary>
        /// Raised after every change, with the old and the new screen.
        /// </summary>
        public event Action<Scene, Scene> OnSceneChanged;

        /// <summary>
        /// A hint one screen leaves for the next (e.g. "ShowShopGems"); empty, never null.
        /// </summary>
        public static string ScenesFlag
        {
            get { return scenesFlag; }
            set { scenesFlag = value ?? string.Empty; }
        }

        /// <summary>
        /// Each screen's Unity scene is named as the screen is.
        /// </summary>
        public IDictionary<Scene, SceneInfo> Scenes { get; } = Enum.GetValues(typeof(Scene)).Cast<Scene>()
            .Where(scene => scene != Scene.None)
            .ToDictionary(scene => scene, scene => new SceneInfo(scene.ToString(), ParentHomeScreens.Contains(scene) ? Scene.ParentHome : scene));

        /// <summary>
        /// The app starts in the Loading scene.
        /// </summary>
        public Scene CurrentScene { get; private set; } = Scene.Loading;

        /// <summary>
        /// Shows scene, with backScene as the target of GoBack. The holding Unity scene is loaded
        /// unless it is already loaded and reload is false; then a ParentHome screen is only
        /// switched to.
        /// </summary>
        public void ChangeScene(Scene scene, Scene backScene, bool reload = true)
        {
            Scene oldScene = CurrentScene;
            Scene holder = Scenes[scene].Holder;
            CurrentScene = scene;
            this.backScene = backScene;

            if (reload || !Scenes.TryGetValue(oldScene, out SceneInfo old) || old.Holder != holder)
            {
                LoadUnityScene(Scenes[holder].SceneName);
            }
            else if (holder == Scene.ParentHome)
            {
                // The MultiSceneManager reports a switch it made by calling here again, which
                // asks it for the screen it already shows: it ignores that.
                backHandlers.OfType<ISwitcher<Scene>>().LastOrDefault()?.RequestSwitch(scene);
            }
            OnSceneChanged?.Invoke(oldScene, scene);
        }

        /// <summary>
        /// Loads a Unity scene that is no screen of the game (debug scenes).
        /// </summary>
        public void ChangeScene(string unityScene)
        {
            Scene oldScene = CurrentScene;
            CurrentScene = Scene.None;
            backScene = Scene.None;
            LoadUnityScene(unityScene);
            OnSceneChanged?.Invoke(oldScene, Scene.None);
        }

        public void ChangeSceneNoBack(Scene scene)
        {
            ChangeScene(scene, Scene.None);
        }

        /// <summary>
        /// Loads the current Unity scene again; the screen and its back target stay.
        /// </summary>
        public void RestartScene()
        {
            LoadUnityScene(loadedScene);
        }

        /// <summary>
        /// Asks the registered handlers, most recent first, then goes to the recorded back scene.
        /// False when there was nowhere to go back to.
        /// </summary>
        public bool GoBack()
        {
            for (int i = backHandlers.Count - 1; i >= 0; i--)
            {
                if (backHandlers[i].CanGoBack() && backHandlers[i].GoBack())
                {
                    return true;
                }
            }
            if (backScene == Scene.None || backScene == CurrentScene)
            {
                return false;
            }
            ChangeScene(backScene, Scene.None, false);
            return true;
        }

        public void RegisterBackNavigationHandler(IBackNavigationHandler handler)
        {
            backHandlers.Remove(handler);
            backHandlers.Add(handler);
        }

        public void UnregisterBackNavigationHandler(IBackNavigationHandler handler)
        {
            backHandlers.Remove(handler);
        }

        private void LoadUnityScene(string name)
        {
            loadedScene = name;
            UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        }
    }
}
