// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): saved settings, kept in PlayerPrefs.json under
// Application.persistentDataPath and written on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JToken> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) ?? new Dictionary<string, JToken>()
                        : new Dictionary<string, JToken>();
                }
                return values;
            }
        }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }

        /// <summary>
        /// Each change rewrites the whole file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, JToken value) { Values[key] = value; Save(); }
        static JToken Get(string key, JTokenType type)
        {
            return Values.TryGetValue(key, out JToken v) && v.Type == type ? v : null;
        }

        public static void SetString(string key, string value) { Set(key, new JValue(value)); }
        public static void SetInt(string key, int value) { Set(key, new JValue(value)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { JToken v = Get(key, JTokenType.String); return v != null ? (string)v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { JToken v = Get(key, JTokenType.Integer); return v != null ? (int)v : defaultValue; }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
