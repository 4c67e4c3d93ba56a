// Stand-in for UnityEngine.Object (the engine is not here): names, cloning, destruction and the "destroyed equals null" rule.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";

        internal bool IsDestroyed { get; set; }

        public string name
        {
            get { return NameValue; }
            set { NameValue = value ?? ""; }
        }

        /// <summary>A component's name is its GameObject's.</summary>
        internal virtual string NameValue
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.IsDestroyed = false;
            return copy;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.IsDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.IsDestroyed;
            bool yNull = ReferenceEquals(y, null) || y.IsDestroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        /// <summary>Destroyed at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                // A child here marks its root as kept; Unity only warns that DontDestroyOnLoad
                // works on root objects and keeps nothing.
                go.transform.root.gameObject.KeepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.LiveComponents().OfType<T>().FirstOrDefault(o => o is not Component c || c.gameObject.activeInHierarchy);
        }
    }
}
