using UnityEngine;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// A view that is attached under a parent when its window or panel is in use and detached back
    /// to where it was created afterwards. A detached view is inactive, so nothing of it is shown.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        private Transform _home;
        private bool _homeKept;

        public virtual void Attach(Transform parent)
        {
            // The first parent is kept, so Detach can put the view back where it was made.
            if (!_homeKept)
            {
                _home = transform.parent;
                _homeKept = true;
            }

            transform.SetParent(parent, false);
            gameObject.SetActive(true);
        }

        public virtual void Detach()
        {
            gameObject.SetActive(false);
            if (_homeKept)
            {
                transform.SetParent(_home, false);
            }
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Drops what the panel's Listen wired; a panel without wiring of its own has nothing to
        /// drop.
        /// </summary>
        public virtual void Unlisten()
        {
        }
    }
}
