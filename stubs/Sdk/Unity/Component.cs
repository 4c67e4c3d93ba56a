// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (the engine is not here).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        internal bool Awoken { get; set; }

        /// <summary>True between OnEnable and OnDisable.</summary>
        internal bool Live { get; set; }

        internal virtual bool IsEnabled => true;

        internal override string NameValue
        {
            get { return owner != null ? owner.name : base.NameValue; }
            set
            {
                if (owner != null)
                {
                    owner.name = value;
                }
            }
        }

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        internal override bool IsEnabled => isEnabled;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Engine.Refresh(this);
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
