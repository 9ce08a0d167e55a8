// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject: there is no device here; calls answer as
// a phone on which the asked-for app is not installed (a launch intent is null, other calls are blank).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public T Call<T>(string methodName, params object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                // getLaunchIntentForPackage and the like: the asked-for app is not installed.
                if (methodName.StartsWith("getLaunchIntent")) return default(T);
                return (T) (object) new AndroidJavaObject(methodName);
            }
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args) { }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T) (object) new AndroidJavaObject(fieldName);
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
