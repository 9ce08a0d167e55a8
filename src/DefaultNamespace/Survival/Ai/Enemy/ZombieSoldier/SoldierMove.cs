/*
 * Moves a soldier zombie toward the player with a CharacterController. Idle sets the speed and
 * attack distance from strings, and MoveTo arms the chase with an acceleration factor and a
 * callback. Each Update frame re-reads the player's position from the ZombieVision triggers, steps
 * toward it with gravity, and invokes the callback once within attack distance. Reaching that
 * distance sets _isNowAttack, which halts Update until MoveTo or Idle clears it. A change in the
 * player's visibility calls EndAnimation.
 */
using Survival.Ai.Enemy;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier
{
    public class SoldierMove : UniversalMove
    {
        private float _speed = 2.0f;
        private float _gravity = 9.8f;
        [SerializeField] private ZombieVision[] _visions;

        private CharacterController _character;
        private float _attackDistance;

        /// <summary>
        /// Multiplier on each frame's movement; MoveTo(Vector3) treats 0 as 1.
        /// </summary>
        protected float _acceleration;
        /// <summary>
        /// True while a vision trigger reports the player. CheckPlayerDisappeared overwrites it
        /// every frame, so MoveTo arms the chase only until the next check.
        /// </summary>
        protected bool _movePlayer;
        private Vector3 _moveDirection = Vector3.zero;
        private System.Action _startAttack;
        protected bool _isNowAttack;

        
        /// <summary>
        /// Parameter 0 is the walk speed and parameter 1 the attack distance, both parsed with
        /// float.Parse. Calling Start here makes sure _character exists before any movement.
        /// </summary>
        public override void Idle(params string[] parameters)
        {
            if (_isStop)
            {
                return;
            }
            Start();
            _speed = float.Parse(parameters[0]);
            _attackDistance = float.Parse(parameters[1]);
            _isNowAttack = false;
        }

        /// <summary>
        /// No target is given here; the position comes from the vision check in Update.
        /// </summary>
        public override void MoveTo(float acceleration, System.Action startAttack = null)
        {
            if (_isStop)
            {
                return;
            }
            _movePlayer = true;
            _startAttack = startAttack;
            _acceleration = acceleration;
            _isNowAttack = false;
        }

        protected virtual void Update()
        {
            if (_isPause || _isNowAttack || _isStop)
            {
                return;
            }

            // Runs before moving so that _moveDirection holds this frame's player position.
            CheckPlayerDisappeared();

            if (_movePlayer)
            {
                MoveTo(_moveDirection);
                CheckPlayerNearForAttack();
            }
        }

        private void CheckPlayerNearForAttack()
        {
            float distance = (_moveDirection - transform.position).magnitude;
            // The test is strict: with attack distance 2, a gap of exactly 2 keeps chasing.
            // Because _isNowAttack then stops Update, the callback fires once per chase.
            if (distance < _attackDistance)
            {
                _isNowAttack = true;
                 _startAttack?.Invoke();
            }
        }

        /// <summary>
        /// EndAnimation is called only when visibility changes, that is when the player appears
        /// while standing or disappears while chasing; a steady state leaves the animation running.
        /// </summary>
        private void CheckPlayerDisappeared()
        {
            var movePlayer = CheckForPlayer(out _moveDirection);
                                
            if (!_movePlayer)
            {                                    
                if (movePlayer)
                {
                
                    EndAnimation();
                    Debug.Log("стоим. появился игрок");
                }
            }

            if (_movePlayer && !movePlayer)
            {
                EndAnimation();
                Debug.Log("движемся. пропал игрок");
            }
            _movePlayer = movePlayer;
        }

        protected void MoveTo(Vector3 moveDirection)
        {
            Vector3 movement = moveDirection - transform.position;
            // Gravity is added after normalizing, so the whole speed goes toward the target
            // however near it is, and the fall comes on top of it.
            movement = movement.normalized * _speed;
            movement += Vector3.down * _gravity;
            transform.LookAt(new Vector3(moveDirection.x, transform.position.y, moveDirection.z));

            // A zero factor would freeze the zombie, so it falls back to 1. With speed 2 and
            // factor 0.4 the zombie covers 0.8 units per second horizontally, plus the scaled
            // fall.
            if (_acceleration == 0)
            {
                _acceleration = 1;
            }

            _character.Move(movement * Time.deltaTime * _acceleration);
        }

        private bool CheckForPlayer(out Vector3 position)
        {
            for (int i = 0; i < _visions.Length; i++)
            {
                if (_visions[i].PlayerPos.IsPlayerFound)
                {
                    position = _visions[i].PlayerPos.Coords;
                    return true;
                }
            }

            position = Vector3.negativeInfinity;
            return false;
        }
        
        private void Start()
        {
            if (_character == null)
            {
                _character = GetComponent<CharacterController>();
            }
        }
    }
}
