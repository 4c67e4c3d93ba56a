// Stand-in for the engine's object bookkeeping (the engine is not here): which objects live, their messages, their destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Finds and sends Unity messages (Awake, Update...) by name, public or not, as Unity does.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && IsMessageSignature(m.GetParameters()));
                }
                cache[(type, name)] = method;
            }
            return method;
        }

        /// <summary>No parameter, or the one bool of OnApplicationPause/OnApplicationFocus.</summary>
        private static bool IsMessageSignature(ParameterInfo[] parameters)
        {
            // Messages with any other parameter, such as OnCollisionEnter(Collision), are never
            // found here, whereas Unity sends them with their argument.
            return parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType == typeof(bool));
        }

        /// <summary>Sends the message if the target has it; exceptions are logged. IEnumerator results run as coroutines.</summary>
        internal static void Send(Object target, string name, object argument = null)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new[] { argument } : null;
                if (method.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, target);
            }
        }
    }

    /// <summary>Tracks live objects, sends the enable/disable messages and destroys.</summary>
    internal static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
        private static readonly List<Object> destroyPending = new List<Object>();

        /// <summary>While above zero, new components get no Awake/OnEnable (a scene or a clone being built).</summary>
        internal static int Suspended;

        internal static void Track(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Track(Component component)
        {
            components.Add(component);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(o => !o.IsDestroyed).ToArray();
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return components.Where(c => !c.IsDestroyed).ToArray();
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (Component component in go.Components.ToArray())
            {
                Refresh(component);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        /// <summary>Brings a component's messages in line with its state: Awake once active, then OnEnable/OnDisable.</summary>
        internal static void Refresh(Component c)
        {
            if (c.IsDestroyed || c.gameObject == null)
            {
                return;
            }
            if (!c.Awoken)
            {
                if (Suspended > 0 || !c.gameObject.activeInHierarchy)
                {
                    return;
                }
                c.Awoken = true;
                Messages.Send(c, "Awake");
                if (c.IsDestroyed)
                {
                    return;
                }
            }
            bool active = c.gameObject.activeInHierarchy;
            bool shouldLive = active && c.IsEnabled;
            if (shouldLive && !c.Live)
            {
                c.Live = true;
                if (c is MonoBehaviour mb && !mb.Started)
                {
                    startPending.Add(mb);
                }
                Messages.Send(c, "OnEnable");
            }
            else if (!shouldLive && c.Live)
            {
                c.Live = false;
                Messages.Send(c, "OnDisable");
            }
            if (!active && c is MonoBehaviour behaviour)
            {
                Coroutines.StopAll(behaviour);
            }
        }

        internal static void SendStart()
        {
            MonoBehaviour[] pending = startPending.ToArray();
            startPending.Clear();
            foreach (MonoBehaviour mb in pending)
            {
                if (mb.Live && !mb.Started && !mb.IsDestroyed)
                {
                    mb.Started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        /// <summary>Update, LateUpdate, OnApplicationQuit...: to every started, enabled behaviour.</summary>
        internal static void SendToAll(string message, object argument = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.Live && mb.Started && !mb.IsDestroyed)
                {
                    Messages.Send(mb, message, argument);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyPending.Contains(obj))
            {
                destroyPending.Add(obj);
            }
        }

        internal static void FlushDestroys()
        {
            while (destroyPending.Count > 0)
            {
                Object obj = destroyPending[0];
                destroyPending.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    var all = new List<GameObject>();
                    CollectHierarchy(go, all);
                    foreach (Component c in all.SelectMany(g => g.Components).ToArray())
                    {
                        Disable(c);
                    }
                    foreach (Component c in all.SelectMany(g => g.Components).ToArray())
                    {
                        Kill(c);
                    }
                    go.transform.SetParent(null, true);
                    foreach (GameObject g in all)
                    {
                        g.IsDestroyed = true;
                        objects.Remove(g);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component component:
                    Disable(component);
                    Kill(component);
                    component.gameObject.DetachComponent(component);
                    break;
                default:
                    Messages.Send(obj, "OnDisable");
                    Messages.Send(obj, "OnDestroy");
                    obj.IsDestroyed = true;
                    break;
            }
        }

        private static void Disable(Component c)
        {
            if (c.Live)
            {
                c.Live = false;
                Messages.Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
        }

        private static void Kill(Component c)
        {
            if (c.IsDestroyed)
            {
                return;
            }
            if (c.Awoken)
            {
                Messages.Send(c, "OnDestroy");
            }
            c.IsDestroyed = true;
            components.Remove(c);
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.Children)
            {
                CollectHierarchy(child.gameObject, all);
            }
        }

        /// <summary>Destroys every object at once (a Single scene load keeps those marked DontDestroyOnLoad).</summary>
        internal static void DestroyRoots(bool keepMarked)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !(keepMarked && o.KeepOnLoad)).ToArray())
            {
                DestroyNow(go);
            }
        }

        internal static void Clear()
        {
            DestroyRoots(false);
            objects.Clear();
            components.Clear();
            startPending.Clear();
            destroyPending.Clear();
            Suspended = 0;
        }
    }
}
