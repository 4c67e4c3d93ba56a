// Stand-in for UnityEngine.JsonUtility (the engine is not here): Unity's rules handed on to Newtonsoft.Json. Public or
// [SerializeField] fields only; enums as numbers; lists and arrays, no dictionaries; no constructor with arguments is run;
// missing or null nested objects and lists read back (and are written) as empty ones; nested ScriptableObjects included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = Settings(false);
        private static readonly JsonSerializerSettings writeSettings = Settings(true);

        private static JsonSerializerSettings Settings(bool writing)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new UnityContractResolver(writing),
                DateParseHandling = DateParseHandling.None,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Error
            };
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, writeSettings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            // A ScriptableObject type gets a new instance here, unlike Unity, whose FromJson
            // throws ArgumentException for any type derived from UnityEngine.Object and needs
            // FromJsonOverwrite on an existing instance instead.
            object target = UnityContractResolver.Create(type);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            try
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            UnityContractResolver.FillNulls(objectToOverwrite, 0);
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            private const int MaxDepth = 10;

            /// <summary>Writing puts blanks in place of nulls; reading fills them afterwards (FillNulls).</summary>
            private readonly bool writing;

            internal UnityContractResolver(bool writing)
            {
                this.writing = writing;
            }

            internal static object Create(Type type)
            {
                return typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : SerializedFields.New(type);
            }

            /// <summary>Unity's fields, less references to engine objects other than ScriptableObjects (Unity writes those as instance ids).</summary>
            private static IEnumerable<FieldInfo> Fields(Type type)
            {
                return SerializedFields.Of(type).Where(f =>
                {
                    Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : SerializedFields.IsList(f.FieldType) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
                    // Fields holding ScriptableObjects are kept and written out field by field in
                    // this stub, unlike Unity's JsonUtility, which writes a ScriptableObject
                    // reference as an instance id like any other engine object reference.
                    return !typeof(Object).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t);
                });
            }

            /// <summary>A null list or array becomes empty, a null nested object a blank one (ScriptableObjects made with CreateInstance).</summary>
            internal static void FillNulls(object target, int depth)
            {
                if (target == null || depth > MaxDepth)
                {
                    return;
                }
                foreach (FieldInfo field in Fields(target.GetType()))
                {
                    object value = field.GetValue(target);
                    if (value == null && Blank(field.FieldType, depth) is object blank)
                    {
                        field.SetValue(target, blank);
                    }
                    else if (value is IList list && !(value is Array))
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            list[i] ??= Blank(field.FieldType.GetGenericArguments()[0], depth);
                        }
                    }
                }
            }

            private static object Blank(Type type, int depth)
            {
                if (type.IsArray)
                {
                    return Array.CreateInstance(type.GetElementType(), 0);
                }
                if (SerializedFields.IsList(type))
                {
                    return Activator.CreateInstance(type);
                }
                if (SerializedFields.IsPlainSerializable(type) || typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    if (depth >= MaxDepth)
                    {
                        return null;
                    }
                    object blank = Create(type);
                    FillNulls(blank, depth + 1);
                    return blank;
                }
                return null;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                bool plain = !objectType.IsPrimitive && !objectType.IsEnum && !objectType.IsArray && objectType != typeof(string)
                    && !SerializedFields.IsList(objectType) && objectType.Assembly != typeof(object).Assembly;
                return plain ? CreateObjectContract(objectType) : base.CreateContract(objectType);
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => Create(objectType);
                contract.DefaultCreatorNonPublic = false;
                contract.OverrideCreator = null;
                contract.OnDeserializedCallbacks.Add((o, context) => FillNulls(o, 0));
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Fields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.Name;
                property.Readable = true;
                property.Writable = true;
                property.ObjectCreationHandling = property.PropertyType.IsArray || SerializedFields.IsList(property.PropertyType)
                    ? ObjectCreationHandling.Replace
                    : ObjectCreationHandling.Reuse;
                if (writing)
                {
                    property.ValueProvider = new BlankForNull(property.ValueProvider, property.PropertyType);
                }
                return property;
            }

            /// <summary>Writes null strings as "", null lists as [] and null nested objects as blank ones, as Unity does.</summary>
            private sealed class BlankForNull : IValueProvider
            {
                private readonly IValueProvider inner;
                private readonly Type type;

                public BlankForNull(IValueProvider inner, Type type)
                {
                    this.inner = inner;
                    this.type = type;
                }

                public object GetValue(object target)
                {
                    object value = inner.GetValue(target);
                    if (value != null)
                    {
                        return value;
                    }
                    return type == typeof(string) ? "" : typeof(ScriptableObject).IsAssignableFrom(type) ? null : Blank(type, 0);
                }

                public void SetValue(object target, object value)
                {
                    inner.SetValue(target, value);
                }
            }
        }
    }
}
