using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using UnityEngine;

namespace Acme.DataService
{
    /// <summary>
    /// IDataService over PlayerPrefs. Objects are kept as JSON (JsonUtility) by key; the keys of a
    /// section are stored as "section.key", so two sections never share a value. What is read is
    /// held in a dictionary, and every change is written through to PlayerPrefs at once.
    /// </summary>
    public class DictionaryDataService : IDataService
    {
        private readonly string _section;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public DictionaryDataService(string section = "")
        {
            _section = section;
        }

        public bool Has(string key)
        {
            return _values.ContainsKey(key) || PlayerPrefs.HasKey(StorageKey(key));
        }

        public void SetString(string key, string value)
        {
            _values[key] = value;
            PlayerPrefs.SetString(StorageKey(key), value);
        }

        public void SetObject(string key, object value)
        {
            SetString(key, JsonUtility.ToJson(value));
        }

        public T GetObject<T>(string key)
        {
            var json = GetString(key);
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }

            return JsonUtility.FromJson<T>(json);
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }

        private string GetString(string key)
        {
            if (!_values.TryGetValue(key, out var value))
            {
                if (!PlayerPrefs.HasKey(StorageKey(key)))
                {
                    return null;
                }

                value = PlayerPrefs.GetString(StorageKey(key));
                _values.Add(key, value);
            }

            return value;
        }

        private string StorageKey(string key)
        {
            return string.IsNullOrEmpty(_section) ? key : _section + "." + key;
        }
    }
}
