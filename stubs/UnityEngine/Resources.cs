// Stand-in for UnityEngine.Resources: reads Resources/<path>.json beside the binaries (src/Resources is
// copied there; the setting PROGRAM_RESOURCES may point elsewhere). Art comes back as a blank placeholder
// named after its path; TextAsset holds the text.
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

        public static T Load<T>(string path) where T : Object => (T) Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (_cache.TryGetValue((type, path), out var cached) && Object.IsAlive(cached)) return cached;
            Object result = null;
            var text = ReadText(path);
            // Only TextAsset and the four art types load in this stub. Any other type, such as a
            // prefab GameObject, gives null, where Unity would load it. Art comes back even when
            // no file exists, where Unity gives null.
            if (type == typeof(TextAsset))
            {
                if (text != null) result = new TextAsset(text) { name = Path.GetFileName(path) };
            }
            else if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(AudioClip))
            {
                result = (Object) Activator.CreateInstance(type, true);
                result.name = path;
            }
            if (result != null) _cache[(type, path)] = result;
            return result;
        }
    }

    public class TextAsset : Object
    {
        private readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text => _text;
        public override string ToString() => _text;
    }
}
