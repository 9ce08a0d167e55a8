// Stand-in for UnityEngine.Object: names, ids, cloning, destruction and Unity's
// "a destroyed object equals null" rule.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _instanceId = ++_nextId;
        private string _name;

        internal bool IsDestroyed;

        public virtual string name
        {
            // A destroyed object still returns its name here; Unity throws a
            // MissingReferenceException.
            get { return _name ?? string.Empty; }
            set { _name = value; }
        }

        public int GetInstanceID() => _instanceId;

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.IsDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            var xAlive = IsAlive(x);
            var yAlive = IsAlive(y);
            // Two different destroyed objects compare equal here; Unity compares two non-null
            // references by instance id and gives false.
            if (!xAlive && !yAlive) return true;
            if (!xAlive || !yAlive) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object) other;
        }

        public override int GetHashCode() => _instanceId;

        public override string ToString() => IsDestroyed ? "null" : name + " (" + GetType().FullName + ")";

        // Cloning.
        public static Object Instantiate(Object original) => EngineLoop.Clone(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => EngineLoop.Clone(original, parent, false);
        public static T Instantiate<T>(T original) where T : Object => (T) EngineLoop.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T) EngineLoop.Clone(original, parent, worldPositionStays);

        // Destruction.
        public static void Destroy(Object obj) => EngineLoop.ScheduleDestroy(obj);
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => EngineLoop.MarkDontDestroyOnLoad(target);

        // Finding.
        public static T FindObjectOfType<T>() where T : Object => (T) FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => EngineLoop.FindObjects(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => EngineLoop.FindObjects(typeof(T)).Cast<T>().ToArray();
    }
}
