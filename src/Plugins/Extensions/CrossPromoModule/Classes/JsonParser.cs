/*
 * Turns a JSON manifest of promoted apps into a CrossPromo list, held on a shared, lazily created
 * parser instance. ParseJson must run before crossPromo is read. It deserializes with JsonUtility
 * into CrossPromoArray and wraps the apps array in a List, whose getters index by position and
 * which Shuffle can reorder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins.Extensions.CrossPromoModule.Classes
{
    public class JsonParser
    {
        [Serializable]
        public class CrossPromoArray
        {
            /// <summary>
            /// JsonUtility fills fields by name, so this field name must match the JSON key.
            /// </summary>
            public CrossPromoItem[] apps;
        }

        [Serializable]
        public class CrossPromoItem
        {
            public string package;
            public string picture;
            public string link;
            public bool enabled;
            public string title;
            public string description;
        }

        /// <summary>
        /// Null until ParseJson runs; each later call replaces it with a new list.
        /// </summary>
        public CrossPromo crossPromo;

        private static JsonParser _instance;

        public static JsonParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JsonParser();
                }

                return _instance;
            }
        }

        public void ParseJson(string json)
        {
            if (json == null)
                json = string.Empty;
            CrossPromoArray cpArray = new CrossPromoArray();
            try
            {
                cpArray = JsonUtility.FromJson<CrossPromoArray>(json);
            }
            catch (Exception)
            {
                // When parsing throws, a single disabled placeholder with empty strings stands in,
                // so the resulting list has one entry rather than none.
                cpArray.apps = new CrossPromoItem[1];
                cpArray.apps[0] = new CrossPromoItem();
                cpArray.apps[0].description = string.Empty;
                cpArray.apps[0].enabled = false;
                cpArray.apps[0].picture = string.Empty;
                cpArray.apps[0].link = string.Empty;
                cpArray.apps[0].package = string.Empty;
                cpArray.apps[0].title = string.Empty;
            }

            crossPromo = new CrossPromo(cpArray);
        }

        public class CrossPromo
        {
            public List<CrossPromoItem> apps;

            public CrossPromo(CrossPromoArray array)
            {
                // The List copies the array's elements, so Shuffle reorders the list without
                // touching the deserialized array.
                apps = new List<CrossPromoItem>(array.apps);
            }

            public string GetPackage(int number)
            {
                // Every getter indexes the list directly, so an index outside 0..Count-1 throws
                // ArgumentOutOfRangeException.
                return apps[number].package;
            }

            public string GetPicturePath(int number)
            {
                return apps[number].picture;
            }

            public string GetLink(int number)
            {
                return apps[number].link;
            }

            public bool IsEnabled(int number)
            {
                return apps[number].enabled;
            }

            public string GetTitle(int number)
            {
                return apps[number].title;
            }

            public string GetDescription(int number)
            {
                return apps[number].description;
            }

            public int GetLength()
            {
                return apps.Count;
            }

            public void Shuffle()
            {
                System.Random random = new System.Random();
                int n = apps.Count;
                // Fisher–Yates shuffle: each pass swaps the last unshuffled slot with a random
                // slot at or below it. For 3 items, slot 2 swaps with one of slots 0–2, then slot
                // 1 swaps with slot 0 or 1.
                while (n > 1)
                {
                    n--;
                    int k = random.Next(n + 1);
                    var value = apps[k];
                    apps[k] = apps[n];
                    apps[n] = value;
                }
            }
        }
    }
}
