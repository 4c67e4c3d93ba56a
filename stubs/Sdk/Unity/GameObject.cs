// Stand-in for UnityEngine.GameObject (the engine is not here): a node holding components, with its active state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object here starts with a RectTransform, unlike Unity, where a new GameObject
            // gets a plain Transform and only UI objects carry a RectTransform.
            AttachComponent(new RectTransform());
            Engine.Track(this);
        }

        /// <summary>Set by DontDestroyOnLoad on a root object.</summary>
        internal bool KeepOnLoad { get; set; }

        internal IReadOnlyList<Component> Components => components;

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !IsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag)
        {
            // This stub compares the strings only, so a tag that is not defined just gives false,
            // unlike Unity, which reports an error for an undefined tag.
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Engine.RefreshHierarchy(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = AddComponentSilently(componentType);
            Engine.RefreshHierarchy(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.LiveObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>Adds a component (and the ones it requires) without sending any message.</summary>
        internal Component AddComponentSilently(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponentSilently(required);
                    }
                }
            }
            return AddComponentExactly(componentType);
        }

        /// <summary>Adds a component of exactly this type (the first concrete subtype of an abstract one), without messages.</summary>
        internal Component AddComponentExactly(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(SerializedFields.Concrete(componentType), true);
            AttachComponent(component);
            return component;
        }

        private void AttachComponent(Component component)
        {
            component.Attach(this);
            components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
            Engine.Track(component);
        }

        internal void DetachComponent(Component component)
        {
            components.Remove(component);
        }
    }
}
