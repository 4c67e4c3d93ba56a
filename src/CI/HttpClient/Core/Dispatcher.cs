// Replaces the CI.HttpClient library's missing part (only its content types were vendored): the
// main-thread dispatcher behind the vendored IDispatcher.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace CI.HttpClient.Core
{
    /// <summary>
    /// Runs queued actions on the engine's main thread, in its Update. One instance lives on a
    /// DontDestroyOnLoad GameObject, created on first use (from the main thread).
    /// </summary>
    public class Dispatcher : MonoBehaviour, IDispatcher
    {
        private static Dispatcher instance;

        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public static Dispatcher Instance
        {
            get
            {
                // A destroyed instance (e.g. after the engine was reset) compares equal to null.
                if (instance == null)
                {
                    var gameObject = new GameObject("CI.HttpClient.Dispatcher");
                    DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<Dispatcher>();
                }
                return instance;
            }
        }

        public void Enqueue(Action action)
        {
            queue.Enqueue(action);
        }

        private void Update()
        {
            // An action that throws leaves the rest for the next frame.
            while (queue.TryDequeue(out var action))
            {
                action();
            }
        }
    }
}
