/*
 * Loads several scenes additively and shows one at a time. Awake starts loading the current scene
 * taken from the game's scene service. Start covers that load with the loading screen, tells the
 * current scene's switchables to show, then loads RequiredScenes in the background and sets
 * scenesLoaded. Each MultiScene registers itself through Register, and RequestSwitch hides the
 * current scene's switchables and shows the target's, first loading it if it is listed in
 * OnDemandScenes. Back navigation leads to BackToScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Localization;
using Commons.Unity.Logging;
using Scripts.UI;
using Game.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Scene = Game.Services.Scene;
using SceneManager = Game.Services.SceneManager;

namespace Scripts
{
    public class MultiSceneManager : MonoBehaviour, ISwitcher<Scene>, IBackNavigationHandler
    {
        private const string TAG = "MultiSceneManager";

        private readonly UnityDebugLogger Log = Services.Current.UnityDebugLogger;
        private readonly SceneManager SceneManager = Services.Current.SceneManager;

        /// <summary>
        /// Holds one AsyncOperation per scene ever requested, and entries are never removed, so it
        /// serves both as the set of loaded scenes and as what Start waits on.
        /// </summary>
        private readonly IDictionary<Scene, AsyncOperation> loadingScenes = new Dictionary<Scene, AsyncOperation>();
        /// <summary>
        /// Switchables per scene; a key is added on first Register and stays even after Unregister
        /// empties its list.
        /// </summary>
        private readonly IDictionary<Scene, List<ISwitchable>> listeners = new Dictionary<Scene, List<ISwitchable>>();

        private Scene current = Scene.None;
        private bool scenesLoaded;
        public GameObject LoadingScreen;
        public Graphic LoadingScreenGraphic;
        public Graphic Footer;
        public Scene[] RequiredScenes;
        public Scene[] OnDemandScenes;
        public Scene BackToScene;

        void Awake()
        {
            current = SceneManager.CurrentScene;
            LoadScene(current);

            Services.Current.SceneManager.RegisterBackNavigationHandler(this);
        }

        IEnumerator Start()
        {
            LoadingScreen.SetActive(true);

            // At this point only the scene loaded in Awake is pending, so the loading screen
            // covers just that load.
            yield return new WaitUntil(() => loadingScenes.All(scene => scene.Value.isDone));

            // Assumes the current scene registered at least one switchable while loading; the
            // dictionary indexer throws if its key is absent.
            foreach (ISwitchable switchable in listeners[current])
            {
                switchable.OnSwitchedTo();
            }

            LoadingScreen.SetActive(false);
            
			// Required scenes load after the loading screen is hidden; LoadScene skips any scene
			// already requested, including the current one.
			foreach (Scene scene in RequiredScenes)
            {
                LoadScene(scene);
            }
            yield return new WaitUntil(() => loadingScenes.All(scene => scene.Value.isDone));
            // Until this is set, RequestSwitch ignores every request.
            scenesLoaded = true;
        }

        void OnDestroy()
        {
            Services.Current.SceneManager.UnregisterBackNavigationHandler(this);
        }

        private void LoadScene(Scene scene, Action onComplete = null)
        {
            // Each scene is loaded at most once; a repeat call does nothing, and an onComplete
            // passed with it is never invoked.
            if (!loadingScenes.ContainsKey(scene))
            {
                string name = SceneManager.Scenes[scene].SceneName;
                AsyncOperation asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
                asyncOperation.allowSceneActivation = true;
                loadingScenes.Add(scene, asyncOperation);
                if (onComplete != null)
                {
                    // The wait coroutine starts only when a callback is given.
                    StartCoroutine(WaitUntilLoaded(asyncOperation, onComplete));
                }
            }
        }

        private IEnumerator WaitUntilLoaded(AsyncOperation asyncLoad, Action onComplete)
        {
            yield return new WaitUntil(() => asyncLoad.isDone);

            onComplete();
        }

        private void SwitchScene(Scene scene)
        {
            // Outgoing switchables are told first, then current and the scene service are updated,
            // then incoming switchables are shown.
            if (listeners.ContainsKey(current))
            {
                foreach (ISwitchable listener in listeners[current])
                {
                    listener.OnSwitchedFrom();
                }
            }

            current = scene;
            Services.Current.SceneManager.ChangeScene(scene, BackToScene, false);

            // Requires that the target scene has registered, which RequestSwitch checks or waits
            // for through the load callback.
            foreach (ISwitchable listener in listeners[scene])
            {
                listener.OnSwitchedTo();
            }
        }

        public void Register(Scene scene, ISwitchable switchable)
        {
            // Registering the same switchable twice for a scene keeps one entry.
            if (!listeners.ContainsKey(scene))
            {
                listeners[scene] = new List<ISwitchable>();
                listeners[scene].Add(switchable);
            }
            else if (!listeners[scene].Contains(switchable))
            {
                listeners[scene].Add(switchable);
            }
        }

        public void Unregister(Scene scene, ISwitchable switchable)
        {
            if (listeners.ContainsKey(scene))
            {
                listeners[scene].Remove(switchable);
            }
        }

        public void RequestSwitch(Scene scene)
        {
            if (!scenesLoaded)
            {
                return;
            }
            // Switching to the scene already shown is a no-op, so no hide-then-show happens.
            if (scene == current)
            {
                return;
            }
            if (listeners.ContainsKey(scene))
            {
                SwitchScene(scene);
            }
            else if (OnDemandScenes.Contains(scene))
            {
                // An on-demand scene not yet registered is loaded first and switched to when its
                // load reports done; a scene neither registered nor on-demand is ignored.
                LoadScene(scene, () => SwitchScene(scene));
            }
        }
        
        public bool AreScenesLoaded()
        {
            return scenesLoaded;
        }

        public void ShowFooter()
        {
            if (Footer != null)
            {
                Footer.gameObject.SetActive(true);
            }
        }

        public void HideFooter()
        {
            if (Footer != null)
            {
                Footer.gameObject.SetActive(false);
            }
        }

        public bool CanGoBack()
        {
            // False only while BackToScene is the scene shown.
            return (current != BackToScene);
        }

        public bool GoBack()
        {
            // Returning false at BackToScene leaves the back action to another handler.
            if (current == BackToScene)
            {
                return false;
            }

            RequestSwitch(BackToScene);
            // Reports true even when RequestSwitch ignores the request, for example before
            // scenesLoaded is set.
            return true;
        }
    }
}
