/*
 * Moves the preview to a placement and labels it with the construction's Uid and whether the spot
 * fits; Right and Wrong share Place and differ only in the word shown. Gizmo is a separate
 * position that is only stored for reading.
 */
using Construct.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// The ghost of the piece about to be built, shown at the aimed spot as right or wrong.
    /// </summary>
    public class BuilderPreview : MonoBehaviour
    {
        [SerializeField] private Text _state;

        public Vector3 Gizmo { get; private set; }

        /// <summary>
        /// Starts hidden until Right or Wrong places it.
        /// </summary>
        private void Awake()
        {
            Hide();
        }

        public void SetPositionForGizmo(Vector3 position)
        {
            Gizmo = position;
        }

        public void Right(Construction construction, Vector3 position, Quaternion rotation)
        {
            Place(construction, position, rotation, "right");
        }

        public void Wrong(Construction construction, Vector3 position, Quaternion rotation)
        {
            Place(construction, position, rotation, "wrong");
        }

        public void Hide()
        {
            // Hiding turns off only the label; the transform keeps its last position and rotation.
            _state.gameObject.SetActive(false);
        }

        private void Place(Construction construction, Vector3 position, Quaternion rotation, string state)
        {
            transform.position = position;
            transform.rotation = rotation;
            _state.text = construction.Uid + ": " + state;
            _state.gameObject.SetActive(true);
        }
    }
}
