// Stand-in for UnityEngine.GameObject: a named node with a Transform, components, active state, tag and layer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool IsAsset;
        internal bool KeepOnLoad;
        private Transform _transform;
        private string _tag = "Untagged";

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            _transform = rectTransform ? new RectTransform() : new Transform();
            _transform.Attach(this);
            Components.Add(_transform);
            EngineLoop.Register(this);
        }

        internal void ReplaceTransform(Transform t)
        {
            var old = _transform;
            t.CopyFrom(old);
            _transform = t;
            t.Attach(this);
            Components[Components.IndexOf(old)] = t;
            old.IsDestroyed = true;
        }

        public Transform transform => _transform;

        public bool activeSelf => ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (IsAsset || IsDestroyed) return false;
                var parent = _transform.parent;
                return ActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value) => EngineLoop.SetActive(this, value);

        public string tag
        {
            get { return _tag; }
            // Any string is accepted here; Unity throws when the tag is not defined in the Tag
            // Manager.
            set { _tag = value; }
        }

        public bool CompareTag(string tag) => _tag == tag;

        public int layer { get; set; }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => EngineLoop.AddComponent(this, componentType);

        public T GetComponent<T>() => (T) (object) GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in Components)
                if (!c.IsDestroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>() => Components.Where(c => !c.IsDestroyed && c is T).Cast<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return EngineLoop.Descendants(this, includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>() => (T) (object) GetComponentInParent(typeof(T));

        /// <summary>
        /// Inactive parents are searched too, unlike Unity's default, which only returns components
        /// on active objects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineLoop.LiveGameObjects().FirstOrDefault(go => go.activeInHierarchy && go.CompareTag(tag));
    }
}
