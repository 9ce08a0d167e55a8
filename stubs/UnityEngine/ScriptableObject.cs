// Stand-in for UnityEngine.ScriptableObject: a data asset; CreateInstance runs Awake and OnEnable.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// CreateInstance builds the object by reflection, then runs the most derived parameterless
    /// Awake, then OnEnable, logging what either throws.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject) Activator.CreateInstance(type, true);
            instance.name = string.Empty;
            CallHook(instance, "Awake");
            CallHook(instance, "OnEnable");
            return instance;
        }

        private static void CallHook(ScriptableObject instance, string name)
        {
            for (var t = instance.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(instance, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
                return;
            }
        }
    }
}
