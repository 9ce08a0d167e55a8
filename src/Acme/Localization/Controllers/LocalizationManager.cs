/*
 * Loads the JSON table once, in the constructor, into a map from key to values, where each entry's
 * Values array runs parallel to Languages and _current picks the column. SetLanguage moves that
 * column, stores the language's name in PlayerPrefs and fires OnLanguageChanged. Get reads through
 * the column, with fallbacks.
 */
using System;
using System.Collections.Generic;
using Acme.Localization.Interfaces;
using Acme.Localization.Signals;
using UnityEngine;

namespace Acme.Localization.Controllers
{
    /// <summary>
    /// Answers texts from the localization table (Resources/Localization) in the current language.
    /// A key missing in that language falls back to the first language, then to the key itself.
    /// The chosen language is kept in PlayerPrefs.
    /// </summary>
    public class LocalizationManager : ILocalization
    {
        [Serializable]
        private class Table
        {
            public string[] Languages;
            public Entry[] Entries;
        }

        [Serializable]
        private class Entry
        {
            public string Key;
            public string[] Values;
        }

        private const string TABLE = "Localization";
        private const string LANGUAGE_KEY = "Localization.Language";

        private readonly LocalizationSignal.OnLanguageChanged _onLanguageChanged;
        private readonly Dictionary<string, string[]> _texts = new Dictionary<string, string[]>();
        private readonly string[] _languages;
        private int _current;

        public LocalizationManager(LocalizationSignal.OnLanguageChanged onLanguageChanged)
        {
            _onLanguageChanged = onLanguageChanged;

            var table = JsonUtility.FromJson<Table>(Resources.Load<TextAsset>(TABLE).text);
            _languages = table.Languages;
            foreach (var entry in table.Entries)
            {
                // The indexer assignment means a duplicate key keeps the later entry's values
                // instead of throwing.
                _texts[entry.Key] = entry.Values;
            }

            // A saved name no longer in the table makes IndexOf return -1, which Math.Max turns
            // into 0, the first language. With nothing saved, the default is the first language's
            // name.
            _current = Math.Max(0, Array.IndexOf(_languages, PlayerPrefs.GetString(LANGUAGE_KEY, _languages[0])));
        }

        public string[] Languages => _languages;

        public string Language => _languages[_current];

        public void SetLanguage(string language)
        {
            var index = Array.IndexOf(_languages, language);
            // An unknown name, or the language already current, changes nothing: no save and no
            // signal.
            if (index < 0 || index == _current)
            {
                return;
            }

            _current = index;
            PlayerPrefs.SetString(LANGUAGE_KEY, language);
            _onLanguageChanged.Fire();
        }

        public string Get(string key)
        {
            if (!_texts.TryGetValue(key, out var values))
            {
                return key;
            }

            // Example: with Languages [en, de] and Values ["Hi"], German (_current 1) is past the
            // array's end, so en's "Hi" is returned. An empty string falls back the same way.
            if (_current < values.Length && !string.IsNullOrEmpty(values[_current]))
            {
                return values[_current];
            }

            return values.Length > 0 ? values[0] : key;
        }

        /// <summary>
        /// The text of "section.key".
        /// </summary>
        public string Get(string section, string key)
        {
            return Get(section + "." + key);
        }
    }
}
