// Stand-in for UnityEngine.PlayerPrefs: kept in one JSON file (playerprefs.json) under persistentDataPath,
// loaded at start and written on each change, so a second run finds the save.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) Load();
                return _values;
            }
        }

        private static void Load()
        {
            _values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            var json = JObject.Parse(File.ReadAllText(FilePath));
            foreach (var pair in json)
            {
                switch (pair.Value.Type)
                {
                    case JTokenType.Integer: _values[pair.Key] = pair.Value.Value<int>(); break;
                    case JTokenType.Float: _values[pair.Key] = pair.Value.Value<float>(); break;
                    default: _values[pair.Key] = pair.Value.Value<string>(); break;
                }
            }
        }

        internal static void Reload() => _values = null;

        public static void Save()
        {
            if (_values == null) return;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // The file is rewritten on every change; Unity keeps changes in memory until Save or a
            // normal quit.
            Save();
        }

        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);

        public static string GetString(string key) => GetString(key, string.Empty);
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);
    }
}
