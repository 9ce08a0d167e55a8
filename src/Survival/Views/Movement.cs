using System.Collections.Generic;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Views
{
    /// <summary>
    /// The player's body: a character controller moved by MovementController, the head camera for
    /// looking, footstep sounds, ladders it stands at, and the water it floats in. The transform
    /// is the body's centre, _halfHeight above the feet. Standing on a surface or floating at the
    /// water surface both count as grounded.
    /// </summary>
    public class Movement : MonoBehaviour
    {
        [SerializeField] private Camera _camera;
        [SerializeField] private AudioSource _audio;
        [SerializeField] private float _halfHeight = 1f;
        [SerializeField] private float _waterLevel = 0f;
        /// <summary>
        /// How deep the body's centre floats below the water surface while swimming.
        /// </summary>
        [SerializeField] private float _floatDepth = 0.5f;
        [SerializeField] private float _groundCheck = 100f;

        private CharacterController _character;
        private readonly List<GameObject> _ladders = new List<GameObject>();
        private PlayerLookAt _lookAt;
        private float _yaw;
        private float _yawCentre;
        private float _pitch;

        public Vector3 Position => transform.position;
        public Vector3 Velocity { get; private set; }
        public bool Grounded { get; private set; }
        /// <summary>
        /// From the feet down to the surface below (or to the floating height over open water).
        /// </summary>
        public float GroundDistance { get; private set; }
        public bool UseLadder => _ladders.Count > 0;
        public Camera Camera => _camera;

        [Inject]
        private void Construct(PlayerLookAt lookAt)
        {
            _lookAt = lookAt;
            _lookAt.Listen(OnLookAt);
        }

        private void OnDestroy()
        {
            if (_lookAt != null)
                _lookAt.Unlisten(OnLookAt);
        }

        private CharacterController Character
        {
            get
            {
                if (_character == null)
                {
                    _character = GetComponent<CharacterController>();
                    if (_character == null)
                        _character = gameObject.AddComponent<CharacterController>();
                }

                return _character;
            }
        }

        private float FloatHeight => _waterLevel - _floatDepth;

        public float WaterLevel()
        {
            return _waterLevel;
        }

        /// <summary>
        /// In the water when the body's centre is below the surface.
        /// </summary>
        public bool IsSwimming()
        {
            return transform.position.y < _waterLevel;
        }

        /// <summary>
        /// x and z are taken along the body's facing, y is vertical. A fall is stopped on the
        /// surface below or at the floating height, and then the vertical velocity is zeroed.
        /// </summary>
        public void Move(ref Vector3 velocity)
        {
            var start = transform.position;
            var world = transform.right * velocity.x + transform.forward * velocity.z;
            world.y = velocity.y;
            Character.Move(world * Time.deltaTime);

            var position = transform.position;
            var floor = Floor(position);
            Grounded = position.y <= floor + 0.001f;
            if (Grounded)
            {
                if (position.y < floor)
                {
                    position.y = floor;
                    transform.position = position;
                }

                if (velocity.y < 0)
                    velocity.y = 0;
            }

            GroundDistance = position.y - floor;
            Velocity = (transform.position - start) / Time.deltaTime;
        }

        /// <summary>
        /// The lowest height the body's centre may take here: standing on the highest surface
        /// below it, but never under the floating height.
        /// </summary>
        private float Floor(Vector3 position)
        {
            var floor = FloatHeight;
            var hits = Physics.RaycastAll(position + Vector3.up * _halfHeight, Vector3.down, _groundCheck);
            foreach (var hit in hits)
            {
                // The body's own collider and triggers (ladders, zones) are not stood on.
                if (hit.collider.gameObject == gameObject || hit.collider.isTrigger)
                    continue;
                floor = Mathf.Max(floor, hit.point.y + _halfHeight);
            }

            return floor;
        }

        public void Play(AudioClip clip)
        {
            _audio.PlayOneShot(clip);
        }

        /// <summary>
        /// Turns the body. With a clamp under 360 the turn stays within ±clamp of the direction
        /// faced when the clamp began; a full clamp turns freely.
        /// </summary>
        public void Yaw(float amount, float clamp)
        {
            _yaw += amount;
            if (clamp < 360f)
                _yaw = Mathf.Clamp(_yaw, _yawCentre - clamp, _yawCentre + clamp);
            else
                _yawCentre = _yaw;
            transform.rotation = Quaternion.Euler(0f, _yaw, 0f);
        }

        /// <summary>
        /// Tilts the head camera, up for a positive amount, within ±clamp degrees.
        /// </summary>
        public void Pitch(float amount, float clamp)
        {
            _pitch = Mathf.Clamp(_pitch - amount, -clamp, clamp);
            _camera.transform.localRotation = Quaternion.Euler(_pitch, 0f, 0f);
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        /// <summary>
        /// Faces the body towards the position and tilts the head onto it.
        /// </summary>
        public void LookAt(Vector3 position)
        {
            var direction = position - _camera.transform.position;
            var flat = new Vector3(direction.x, 0f, direction.z);
            if (flat.sqrMagnitude > 0f)
            {
                _yaw = Mathf.Atan2(flat.x, flat.z) * Mathf.Rad2Deg;
                _yawCentre = _yaw;
                transform.rotation = Quaternion.Euler(0f, _yaw, 0f);
            }

            _pitch = -Mathf.Atan2(direction.y, flat.magnitude) * Mathf.Rad2Deg;
            _camera.transform.localRotation = Quaternion.Euler(_pitch, 0f, 0f);
        }

        private void OnLookAt(Vector3 position, float time)
        {
            LookAt(position);
        }

        public void EnterLadder(GameObject ladder)
        {
            if (!_ladders.Contains(ladder))
                _ladders.Add(ladder);
        }

        public void ExitLadder(GameObject ladder)
        {
            _ladders.Remove(ladder);
        }
    }
}
