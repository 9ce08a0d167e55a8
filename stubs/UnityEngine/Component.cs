// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: parts attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject go) { _gameObject = go; }

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool EnabledFlag = true;

        public bool enabled
        {
            get { return EnabledFlag; }
            set { EngineLoop.SetEnabled(this, value); }
        }

        public bool isActiveAndEnabled => EnabledFlag && gameObject != null && gameObject.activeInHierarchy;
    }
}
