// Stand-in for UnityEngine.PlayerPrefs (the engine is not here): a JSON file under Application.persistentDataPath, written on every change.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private static JObject values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>Loaded on first use, and again if persistentDataPath has changed.</summary>
        private static JObject Values
        {
            get
            {
                string file = FilePath;
                if (values == null || loadedFrom != file)
                {
                    values = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                    loadedFrom = file;
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            return Values[key] is JValue v && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values[key] is JValue v && v.Type == JTokenType.Float ? v.Value<float>() : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
        {
            return Values[key] is JValue v && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        }

        public static void SetInt(string key, int value) => Set(key, new JValue(value));

        public static void SetFloat(string key, float value) => Set(key, new JValue((double)value));

        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.RemoveAll();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, Values.ToString(Formatting.Indented));
        }

        /// <summary>
        /// Every change is written to the file at once in this stub. Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        private static void Set(string key, JValue value)
        {
            Values[key] = value;
            Save();
        }
    }
}
