// Stand-in for the engine's serialization rules (the engine is not here): which fields Unity serializes, the blank
// references a scene file would hold (placeholders), and Instantiate's copy of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public or [SerializeField] instance fields, base classes' first; never readonly or [NonSerialized].</summary>
        internal static FieldInfo[] Of(Type type)
        {
            if (!cache.TryGetValue(type, out FieldInfo[] fields))
            {
                var found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    found.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
                }
                fields = found.ToArray();
                cache[type] = fields;
            }
            return fields;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            return IsElement(t);
        }

        private static bool IsElement(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainSerializable(t);
        }

        /// <summary>A [Serializable] struct or class of the program's or the stand-in's own (not a delegate or a system collection).</summary>
        internal static bool IsPlainSerializable(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
                && !typeof(IDictionary).IsAssignableFrom(t);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>Runs a parameterless constructor if there is one; otherwise makes the object without any.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>A concrete type for a field of an abstract one (the first subclass by name in its assembly).</summary>
        internal static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface)
            {
                return t;
            }
            return t.Assembly.GetTypes().Where(s => !s.IsAbstract && t.IsAssignableFrom(s)).OrderBy(s => s.Name).FirstOrDefault();
        }
    }

    /// <summary>Fills the unset serialized references of scene components with blank objects, as a scene file would hold.</summary>
    internal static class Placeholders
    {
        internal static void Fill(Component component)
        {
            Fill(component, component.gameObject, new List<object> { component });
        }

        /// <summary>An asset's unset references, and those of the assets, lists and plain entries it holds.</summary>
        internal static void FillAsset(object asset, GameObject prefabs)
        {
            Fill(asset, prefabs, new List<object> { asset });
            foreach (FieldInfo field in SerializedFields.Of(asset.GetType()))
            {
                object value = field.GetValue(asset);
                var items = value as System.Collections.IList;
                foreach (object item in items ?? new[] { value })
                {
                    if (item is ScriptableObject || item != null && SerializedFields.IsPlainSerializable(item.GetType()))
                    {
                        FillAsset(item, prefabs);
                    }
                }
            }
        }

        private static void Fill(object target, GameObject host, List<object> chain)
        {
            foreach (FieldInfo field in SerializedFields.Of(target.GetType()))
            {
                if (field.FieldType.IsValueType || !ReferenceEquals(field.GetValue(target), null))
                {
                    continue;
                }
                object value = Make(field.FieldType, field.Name, host, chain);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }

        private static object Make(Type type, string name, GameObject host, List<object> chain)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (SerializedFields.IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            // An unassigned GameObject or component reference stays null in a Unity scene. Here,
            // Make fills it with a new child GameObject named after the field, plus a component on
            // that child when the field is a component.
            if (type == typeof(GameObject))
            {
                return Child(name, host);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                object earlier = chain.FirstOrDefault(type.IsInstanceOfType);
                Type concrete = SerializedFields.Concrete(type);
                if (earlier != null || concrete == null)
                {
                    return earlier;
                }
                GameObject go = Child(name, host);
                Component made = go.AddComponentSilently(concrete);
                foreach (Component c in go.Components.ToArray())
                {
                    Fill(c, go, chain.Append(made).ToList());
                }
                return made;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Type concrete = SerializedFields.Concrete(type);
                if (concrete == null)
                {
                    return null;
                }
                var asset = (Object)SerializedFields.New(concrete);
                asset.name = name;
                return asset;
            }
            // Make never nests a plain type inside an object of the same type, so a field of the
            // holder's own type stays null. Unity instead fills such nesting down to its
            // serialization depth limit of 10.
            if (SerializedFields.IsPlainSerializable(type) && !chain.Any(type.IsInstanceOfType))
            {
                object plain = SerializedFields.New(type);
                Fill(plain, host, chain.Append(plain).ToList());
                return plain;
            }
            return null;
        }

        private static GameObject Child(string name, GameObject host)
        {
            var go = new GameObject(name);
            go.transform.SetParent(host.transform, false);
            return go;
        }
    }

    /// <summary>Instantiate: copies a GameObject hierarchy with its components' serialized fields, references inside it pointing at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy = CloneHierarchy(source, parent, worldPositionStays, map);
                return map.TryGetValue(original, out Object mapped) ? mapped : copy;
            }
            // Instantiate of an asset copies every field by reference here, so lists and plain
            // objects are shared with the original. Unity serializes the copy, so it gets its own
            // lists and objects.
            Object clone = original.ShallowCopy();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, bool worldPositionStays, Dictionary<Object, Object> map)
        {
            GameObject root;
            Engine.Suspended++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        foreach (FieldInfo field in SerializedFields.Of(from.GetType()))
                        {
                            field.SetValue(pair.Value, Copy(field.GetValue(from), map, 0));
                        }
                        if (from is Behaviour behaviour)
                        {
                            ((Behaviour)pair.Value).enabled = behaviour.enabled;
                        }
                    }
                }
                root.transform.SetParent(parent, false);
                // Only the world position is kept in this stub, while Unity's
                // instantiateInWorldSpace keeps the world rotation and scale as well.
                if (worldPositionStays)
                {
                    root.transform.position = source.transform.position;
                }
            }
            finally
            {
                Engine.Suspended--;
            }
            Engine.RefreshHierarchy(root);
            return root;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)copy.transform;
            map[from] = to;
            // No rotation is copied to the clone here, although Unity's clone keeps the original's
            // local rotation.
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            to.sizeDelta = from.sizeDelta;
            foreach (Component component in source.Components.Where(c => !(c is Transform) && c))
            {
                map[component] = copy.AddComponentExactly(component.GetType());
            }
            foreach (Transform child in source.transform.Children.ToArray())
            {
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            }
            return copy;
        }

        /// <summary>Unity's copy of a serialized value: references into the hierarchy remapped, lists and plain objects copied deep.</summary>
        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                    }
                    return arrayCopy;
                case IList list when SerializedFields.IsList(value.GetType()):
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(Copy(item, map, depth + 1));
                    }
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsValueType || !SerializedFields.IsPlainSerializable(type) || depth > 10)
            {
                return value;
            }
            object plain = SerializedFields.New(type);
            foreach (FieldInfo field in SerializedFields.Of(type))
            {
                field.SetValue(plain, Copy(field.GetValue(value), map, depth + 1));
            }
            return plain;
        }
    }
}
