// Stand-in for UnityEngine.JsonUtility over Newtonsoft.Json with Unity's rules: public and [SerializeField]
// instance fields only (no properties, no [NonSerialized]), scene references and art left out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            FloatParseHandling = FloatParseHandling.Double
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        }

        public static T FromJson<T>(string json) => (T) FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            return JsonConvert.DeserializeObject(json, type, Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    var own = new List<MemberInfo>();
                    if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && typeof(Object).IsAssignableFrom(t)) break;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                        // There is no check for [Serializable] on a field's own class, and
                        // Dictionary fields are written through Newtonsoft; Unity leaves out
                        // fields of non-serializable classes and dictionaries.
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (IsSceneOrArt(f.FieldType)) continue;
                        if (f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) continue;
                        own.Add(f);
                    }
                    members.InsertRange(0, own);
                }
                return members;
            }

            private static bool IsSceneOrArt(Type t)
            {
                if (t.IsArray) t = t.GetElementType();
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
                // Scene and asset references are dropped and ScriptableObject references are
                // written inline, while Unity's ToJson writes any UnityEngine.Object reference as
                // its instance id.
                return typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (typeof(Object).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                    contract.DefaultCreator = () => typeof(ScriptableObject).IsAssignableFrom(objectType) ? ScriptableObject.CreateInstance(objectType) : Activator.CreateInstance(objectType, true);
                else if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    contract.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }
    }
}
