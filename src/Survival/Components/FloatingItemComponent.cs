/*
 * Holds a pickup's floating and paused flags and exposes its transform position and active state;
 * Init clears both flags, while DoPause sets only the paused one.
 */
using UnityEngine;

namespace Survival.Components
{
    /// <summary>
    /// A drifting pickup as FloatingItemsManager sees it.
    /// </summary>
    public class FloatingItemComponent : MonoBehaviour
    {
        public bool IsFloating;

        public bool IsPaused { get; private set; }

        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// Reads activeSelf, so a pickup under an inactive parent still counts as active.
        /// </summary>
        public bool IsActive => gameObject.activeSelf;

        public void Init()
        {
            IsFloating = false;
            IsPaused = false;
        }

        public void DoPause(bool pause)
        {
            IsPaused = pause;
        }
    }
}
