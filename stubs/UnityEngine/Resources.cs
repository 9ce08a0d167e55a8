// Stand-in for UnityEngine.Resources: reads Resources/<path>.json beside the binaries (src/Resources is
// copied there; the setting PROGRAM_RESOURCES may point elsewhere). Art comes back as a blank placeholder
// named after its path; a ScriptableObject is created and filled from its JSON; TextAsset holds the text.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> _cache = new Dictionary<(Type, string), Object>();

        public static string Folder
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable("PROGRAM_RESOURCES");
                return string.IsNullOrEmpty(setting) ? Path.Combine(AppContext.BaseDirectory, "Resources") : setting;
            }
        }

        /// <summary>The text of Resources/path(.json|.txt), or null.</summary>
        public static string ReadText(string path)
        {
            foreach (var candidate in new[] { path + ".json", path + ".txt", path })
            {
                var full = Path.Combine(Folder, candidate);
                if (File.Exists(full)) return File.ReadAllText(full);
            }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T) Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (_cache.TryGetValue((type, path), out var cached) && Object.IsAlive(cached)) return cached;
            Object result = null;
            var text = ReadText(path);
            if (type == typeof(TextAsset))
            {
                if (text != null) result = new TextAsset(text) { name = Path.GetFileName(path) };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                if (text != null)
                {
                    var so = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(text, so);
                    EngineLoop.Fill(so, null, 0);
                    so.name = Path.GetFileName(path);
                    result = so;
                }
            }
            else if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(AudioClip))
            {
                result = (Object) Activator.CreateInstance(type, true);
                result.name = path;
            }
            else if (type == typeof(GameObject))
            {
                result = EngineLoop.CreatePrefabAsset(Path.GetFileName(path));
            }
            else if (type == typeof(Object) && text != null)
            {
                result = new TextAsset(text) { name = Path.GetFileName(path) };
            }
            if (result != null) _cache[(type, path)] = result;
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class TextAsset : Object
    {
        private readonly string _text;
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { _text = text; }
        public string text => _text;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(_text);
        public override string ToString() => _text;
    }
}
