// Stand-in for UnityEngine.CanvasGroup: alpha and interactable for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
