/*
 * Drives the first-person player on each step from joystick input: walking, swimming, ladder
 * climbing, gravity, footstep sounds and camera look, all applied through the Movement view. A
 * settings asset supplies the tuning values. A screen-state listener zeroes velocity and pushes it
 * to the view whenever the new state is not Backpack, and Move does nothing while Backpack is the
 * current state. Step also watches for swimming changes, firing belt-bar, swimming and event
 * signals, and reports swim distance to statistics in batches. StopMoving switches Step to a
 * look-only mode with tighter clamps.
 */
using System;
using Acme.Joys;
using Installers;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using Events;
using Statistics.Signals;
using Spreadsheets.Stepables;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
using Acme.Utils;

namespace Survival.Controllers
{
    [CreateAssetMenu(menuName = "Survival/MovementControllerSettings", fileName = "MovementControllerSettings")]
    public class MovementControllerSettings : ScriptableObject
    {
        [SerializeField] private MovementController.Settings _settings;

        public MovementController.Settings Settings
        {
            get => _settings;
        }
    }
    
    public class MovementController : IInitializable, IStepable
    {
        private readonly JoysPlayer _player;
        private readonly Movement _view;
        private readonly HideBeltBar _onHideBeltBar;
        private readonly Swimming _onSwimming;
        private readonly ScreenStateChange _screenState;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly EventMessage _eventMessage;
        private readonly Settings _settings;

        /// <summary>
        /// Kept across steps so vertical speed builds up under gravity from frame to frame.
        /// </summary>
        private Vector3 _velocity;
        /// <summary>
        /// Earliest realtimeSinceStartup at which the next footstep or splash may play.
        /// </summary>
        private float _last;
        private bool _swimming;
        private bool _jump;
        private bool _isPause;
        /// <summary>
        /// Swim distance not yet reported; it is flushed to statistics once it reaches 1.
        /// </summary>
        private float _swimDistance;
        private Vector3 _oldPosition;
        private ScreenState _opened;
        private bool _disableMove;
        private float _waterLevel;


        public MovementController(Movement view, MovementControllerSettings movementControllerSettings, JoysPlayerSettings playerSettings, HideBeltBar onHideBeltBar, Swimming onSwimming, ScreenStateChange screenState, StatisticsAdd statisticsAdd, EventMessage eventMessage)
        {
            _onHideBeltBar = onHideBeltBar;
            _onSwimming = onSwimming;
            _screenState = screenState;
            _statisticsAdd = statisticsAdd;
            _view = view;
            _settings = movementControllerSettings.Settings;
            _player = playerSettings.Joys;
            _eventMessage = eventMessage;
            _screenState.Listen(OnScreenStateChange);
        }
        private void OnScreenStateChange(ScreenState state)
        {
            _opened = state;
            if (_opened != ScreenState.Backpack)
            {
                _velocity = Vector3.zero;
                _view.Move(ref _velocity);
            }
        }
        public bool IsPaused
        {
            get { return false; }
        }

        public void Step()
        {
            if (!_disableMove)
            {
                Move();
                Footstep();
                Look();
            }
            else
            {
                LookLimited();
            }

            // The signals fire only when the swimming state changes. The last position is reset at
            // that moment, so distance counting starts from the point of transition.
            var isSwimming = _view.IsSwimming();
            if (_swimming != isSwimming)
            {
                _swimming = isSwimming;
                _onHideBeltBar.Fire(isSwimming);
                _onSwimming.Fire(isSwimming);
                _oldPosition = _view.transform.position;
                
                var eventType = isSwimming ? EventMessageType.Increase : EventMessageType.Decrease;
                _eventMessage.Fire("Swimming", eventType);
            }

            if (_swimming)
            {
                if (_view.transform.position != _oldPosition)
                {
                    _swimDistance += Vector3.Distance(_view.transform.position, _oldPosition);
                    _oldPosition = _view.transform.position;
                }
                
                // Distance is sent in batches: moves of 0.4, 0.4 and 0.3 add up to 1.1, which is
                // reported as 1.1 and then reset to zero.
                if (_swimDistance >= 1.0f)
                {
                    _statisticsAdd.Fire("player.swimDistance", _swimDistance);
                    _swimDistance = 0;
                }
            }
        }

        
        private void Move()
        {
            if (_opened!= ScreenState.Backpack)
            {
                // Using a ladder forces walk speed, even in water.
                var speed = _swimming && !_view.UseLadder ? _settings.Swiming : _settings.Walk;

                var position = _view.Position;
                // More than 200 units from the origin, walking switches to Run speed; swimming
                // speed is left as it is.
                if (position.magnitude > 200 && speed == _settings.Walk)
                {
                    speed = _settings.Run;
                }

                if (!_view.UseLadder)
                {
                    _velocity.x = _player.Sideways.Value * speed;
                    _velocity.z = _player.Straight.Value * speed;

                    if (_view.Grounded)
                    {
                        // A small downward velocity keeps the controller pressed to the ground
                        // while it is grounded.
                        _velocity.y = -_settings.AntiBumpFactor;

                        if (_swimming && _velocity.sqrMagnitude > 0)
                        {
                            // While swimming and moving on the ground, nearby colliders on the
                            // configured layer can trigger an automatic jump.
                            var colliders = Physics.OverlapSphere(_view.Position, _settings.Radius, _settings.Layer);
                            if (colliders != null && colliders.Length > 0)
                            {
                                foreach (var collider in colliders)
                                {
                                    var playerPosition = new Vector2(_view.Position.x, _view.Position.z);
                                    var colliderPosition = new Vector2(collider.transform.position.x, collider.transform.position.z);
                                    var col_to_point = colliderPosition - playerPosition;
                                    var currentDirection = new Vector2(_velocity.x, _velocity.z);
                                    // This is the angle in the horizontal plane between the
                                    // direction to the collider and the move direction. A jump is
                                    // given for angles up to 30, between 60 and 120, or from 150
                                    // up, so 45 or 135 degrees gives none. The first matching
                                    // collider sets Jump and ends the loop.
                                    var result = Vector2.Angle(col_to_point, currentDirection);
                                    if (currentDirection.sqrMagnitude > 0)
                                    {
                                        if (result <= 30 ||  result >= 60 && result <=120 ||result >=150)
                                        {
                                            _velocity.y = _settings.Jump;
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                    }

                    // Gravity is subtracted on every step, including right after a grounded reset.
                    // With Gravity 20 and a 0.02 s frame, the grounded y becomes -0.75 - 0.4 =
                    // -1.15.
                    _velocity.y -= _settings.Gravity * Time.deltaTime;
                }
                else
                {
                    // On a ladder, forward input climbs. Near the ground (distance under 0.4),
                    // backward input instead walks off along z with no vertical speed.
                    if (_view.UseLadder && _view.GroundDistance < 0.4 && _player.Straight.Value < 0)
                    {
                        _velocity.z = _player.Straight.Value * speed;
                        _velocity.y = 0;
                    }
                    else
                    {
                        _velocity.y = _player.Straight.Value * speed;
                        _velocity.z = 0;
                    }
                   

                    _velocity.x = _player.Sideways.Value * speed;
                }

                _view.Move(ref _velocity);
            }
        }

        private void Footstep()
        {
            if (_view.Grounded)
            {
                // _last holds the next allowed time, so a sound plays at most once per Footstep or
                // Splash interval, and only while the view reports movement.
                if (Time.realtimeSinceStartup - _last > 0)
                {
                    if (_view.Velocity.sqrMagnitude > 0)
                    {
                        // Both clip arrays must be non-empty, because the index comes from
                        // Random.Range(0, Length).
                        var audio = !_swimming ? _settings.GetGround() : _settings.GetSwimming();
                        _last = Time.realtimeSinceStartup + (!_swimming ? _settings.Footstep : _settings.Splash);
                        _view.Play(audio);
                    }
                }
            }
        }

        private void Look()
        {
            _view.Yaw(_player.Yaw.Value * _settings.Yaw * _player.Sensitivity, _settings.YawClamp);
            _view.Pitch(_player.Pitch.Value * _settings.Pitch * _player.Sensitivity, _settings.PitchClamp);
        }

        /// <summary>
        /// Look-only mode used while movement is disabled: yaw is clamped to 30 and pitch to 60
        /// instead of the configured clamps.
        /// </summary>
        private void LookLimited()
        {
            _view.Yaw(_player.Yaw.Value * _settings.Yaw * _player.Sensitivity, 30);
            _view.Pitch(_player.Pitch.Value * _settings.Pitch * _player.Sensitivity, 60);
        }

        public void StopMoving(bool stop)
        {
            _disableMove = stop;
        }

        public void SetPosition(Vector3 position)
        {
           _view.SetPosition(position);
        }

        public Vector3 GetPosition()
        {
            // Returns the origin when the view object no longer exists.
            return (!_view) ? Vector3.zero : _view.Position;
        }

        public void LookAt(Vector3 position)
        {
            _view.LookAt(position);
        }

        public void Initialize()
        {
            _waterLevel = _view.WaterLevel();
        }

        [Serializable]
        public class Settings
        {
            public LayerMask Layer;
            [Header("Moving")] 
            public float AntiBumpFactor = 0.75F;
            public float Walk = 2f;
            public float Swiming = 1f;
            public float Jump = 7;
            public float Gravity = 20.0F;
            public float Radius = 0.5f;
            /// <summary>
            /// Replaces Walk speed beyond 200 units from the origin.
            /// </summary>
            public float Run = 4f;
            [Header("Footsteps")] 
            public float Footstep = 0.6f;
            public float Splash = 0.6f;
            [Header("Looking")] 
            public float Yaw = 6f;
            public float Pitch = 3f;
            public float YawClamp = 360f;
            public float PitchClamp = 90;
            [SerializeField] private AudioClip[] _water;
            [SerializeField] private AudioClip[] _raft;

            public AudioClip GetGround()
            {
                return _raft[UnityEngine.Random.Range(0, _raft.Length)];
            }

            public AudioClip GetSwimming()
            {
                return _water[UnityEngine.Random.Range(0, _water.Length)];
            }
        }
    }
}
