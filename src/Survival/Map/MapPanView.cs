using UnityEngine;

namespace Survival.Map
{
    /// <summary>
    /// The map's camera rig, panned in the frame of a reference transform.
    /// </summary>
    public class MapPanView : MonoBehaviour
    {
        [SerializeField] private float _speed = 10f;

        /// <summary>
        /// Moves by the direction turned into the reference's frame, at _speed units a second.
        /// </summary>
        public void Move(Vector3 direction, Transform relative)
        {
            transform.position += relative.rotation * direction * (_speed * Time.deltaTime);
        }
    }
}
