// The stand-in's own frame loop and scene registry: NOT part of Unity's API. The engine is not here; the player
// program and the tests register scenes and run frames through this class.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class SceneSpec
        {
            public Type[] Roots;
            public Action<Component> Configure;
        }

        private static readonly Dictionary<string, SceneSpec> scenes = new Dictionary<string, SceneSpec>();
        private static readonly List<(string Name, LoadSceneMode Mode, AsyncOperation Operation)> pendingLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static readonly Stopwatch frameClock = new Stopwatch();

        /// <summary>Counts frames begun; a coroutine waits for a later frame than the one it yielded in.</summary>
        internal static long Tick { get; private set; }

        /// <summary>
        /// A scene load creates one root GameObject per type (named after it), adds the component without messages,
        /// calls configure with it, fills its unset serialized references with placeholders, then sends Awake/OnEnable
        /// to all the scene's components; Start follows before their first Update.
        /// </summary>
        public static void RegisterScene(string sceneName, Type[] rootComponents, Action<Component> configure = null)
        {
            scenes[sceneName] = new SceneSpec { Roots = rootComponents, Configure = configure };
        }

        /// <summary>Builds one root object the way a scene load does, at once.</summary>
        public static Component CreateSceneObject(Type type, Action<Component> configure = null)
        {
            return Build(new[] { type }, configure)[0];
        }

        /// <summary>Builds one root object of a registered scene the way its load does, at once.</summary>
        public static Component CreateSceneObject(string sceneName, Type type)
        {
            return Build(new[] { type }, scenes[sceneName].Configure)[0];
        }

        /// <summary>
        /// Loads an asset as the engine loads one from the build: a new instance filled from its JSON, its unset
        /// references (sprites, clips, prefabs), and those of the assets and entries it holds, blank placeholders.
        /// Prefabs hang under an inactive root that outlives scene loads, so they get no messages; their copies do.
        /// </summary>
        public static T LoadAsset<T>(string json) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(json, asset);
            var prefabs = new GameObject(typeof(T).Name + " prefabs");
            prefabs.SetActive(false);
            Object.DontDestroyOnLoad(prefabs);
            Placeholders.FillAsset(asset, prefabs);
            return asset;
        }

        /// <summary>One frame, its delta the real time since the previous frame (at most 0.1 s).</summary>
        public static void RunFrame()
        {
            float elapsed = frameClock.IsRunning ? (float)frameClock.Elapsed.TotalSeconds : 1f / 60f;
            RunFrame(Math.Min(elapsed, 0.1f));
        }

        /// <summary>One frame: time, scene loads, Start, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, destroys.</summary>
        public static void RunFrame(float deltaTime)
        {
            frameClock.Restart();
            Tick++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            LoadPendingScenes();
            Engine.SendStart();
            Engine.SendToAll("Update");
            Coroutines.Resume(false);
            Engine.SendToAll("LateUpdate");
            Engine.SendToAll("OnGUI");
            Coroutines.Resume(true);
            Engine.FlushDestroys();
            Time.frameCount++;
        }

        /// <summary>Runs frames about 60 times a second in real time until done() or the timeout; returns done().</summary>
        public static bool RunUntil(Func<bool> done, double timeoutSeconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < timeoutSeconds)
            {
                double frameStart = clock.Elapsed.TotalMilliseconds;
                RunFrame();
                int sleep = (int)(1000.0 / 60 - (clock.Elapsed.TotalMilliseconds - frameStart));
                if (sleep > 0)
                {
                    Thread.Sleep(sleep);
                }
            }
            return done();
        }

        /// <summary>Destroys every object (with OnDisable/OnDestroy), forgets the scenes, coroutines and time. PlayerPrefs stay.</summary>
        public static void Reset()
        {
            Engine.Clear();
            Coroutines.Clear();
            scenes.Clear();
            pendingLoads.Clear();
            frameClock.Reset();
            Tick = 0;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Time.Clock.Restart();
        }

        /// <summary>Queues a scene load for the start of the next frame; null (and an error) for an unknown scene.</summary>
        internal static AsyncOperation QueueLoad(string sceneName, LoadSceneMode mode)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation();
            pendingLoads.Add((sceneName, mode, operation));
            return operation;
        }

        private static void LoadPendingScenes()
        {
            foreach (var load in pendingLoads.ToArray())
            {
                if (!load.Operation.allowSceneActivation)
                {
                    continue;
                }
                pendingLoads.Remove(load);
                if (load.Mode == LoadSceneMode.Single)
                {
                    Engine.DestroyRoots(true);
                }
                SceneSpec spec = scenes[load.Name];
                try
                {
                    Build(spec.Roots, spec.Configure);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                load.Operation.Complete();
            }
        }

        private static List<Component> Build(Type[] roots, Action<Component> configure)
        {
            var created = new List<Component>();
            Engine.Suspended++;
            try
            {
                foreach (Type type in roots)
                {
                    Component component = new GameObject(type.Name).AddComponentSilently(type);
                    configure?.Invoke(component);
                    created.Add(component);
                }
                foreach (Component component in created)
                {
                    foreach (Component onRoot in component.gameObject.Components.ToArray())
                    {
                        Placeholders.Fill(onRoot);
                    }
                }
            }
            finally
            {
                Engine.Suspended--;
            }
            foreach (Component component in created)
            {
                Engine.RefreshHierarchy(component.gameObject);
            }
            return created;
        }
    }
}
