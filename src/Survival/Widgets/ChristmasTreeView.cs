using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// The built Christmas tree; decoration i hangs on it while the tree's input cell i holds
    /// enough of its toy.
    /// </summary>
    public class ChristmasTreeView : MonoBehaviour
    {
        [SerializeField] private Text _toys;

        private bool[] _shown = new bool[0];

        public void Show(int index)
        {
            Set(index, true);
        }

        public void Hide(int index)
        {
            Set(index, false);
        }

        private void Set(int index, bool shown)
        {
            if (index >= _shown.Length)
            {
                System.Array.Resize(ref _shown, index + 1);
            }

            _shown[index] = shown;
            var text = "Toys:";
            foreach (var toy in _shown)
            {
                text += toy ? " on" : " off";
            }

            _toys.text = text;
        }
    }
}
