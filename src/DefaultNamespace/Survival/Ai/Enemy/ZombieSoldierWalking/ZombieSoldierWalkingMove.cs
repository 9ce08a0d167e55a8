/*
 * Adds a wander to SoldierMove. When no player is being chased, MoveToNearObject picks a random
 * collider on the DropContainer layer within 25 units. Update then walks the zombie there and back
 * to its start point and invokes the end callback. The walk is dropped whenever the base chase or
 * attack takes over, and it is cut short with the callback after 20 real-time seconds.
 */
using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier;
using Survival.Ai.Enemy;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldierWalking
   
{ 
    public class ZombieSoldierWalkingMove : SoldierMove
    {
        private bool _isWalking;
        private Vector3 _walkingDestination;
        private Vector3 _walkingStart;
        private float _walkingTime;
        private System.Action _endWalking;

        /// <summary>
        /// Returns without effect while chasing, while already walking, or when nothing lies
        /// nearby; in those cases endMove is never called.
        /// </summary>
        public override void MoveToNearObject(float acceleration , System.Action endMove)
        {
            if(_movePlayer || _isWalking)
            {
                return;
            }
            
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 25 , LayerMask.GetMask("DropContainer"));
            
            if(hitColliders == null || hitColliders.Length == 0)
            {
                return;
            }
            // Random.Range with int bounds excludes the upper bound, so every found collider is a
            // valid index.
            var rnd = Random.Range(0, hitColliders.Length);
            _walkingStart = transform.position;
            _walkingDestination = hitColliders[rnd].transform.position;

            _endWalking = endMove;
            // Real time is used, so the 20 s limit keeps running even if Time.timeScale changes.
            _walkingTime = Time.realtimeSinceStartup + 20f;
            _acceleration = acceleration;
            _isWalking = true;
        }

        protected override void Update()
        {
            if(_isNowAttack)
            {
                _isWalking = false;
            }
            // The base Update runs first, so the vision and chase checks refresh _movePlayer and
            // _isNowAttack before the walk is considered.
            base.Update();

            
            if (_isPause || _isNowAttack || _isStop)
            {
                return;
            }
            if (_movePlayer)
            {
                _isWalking = false;
                return;
            }
            
            if (!_isWalking)
            {
                return;
            }
          
            MoveTo(_walkingDestination);
            

            // Ограничение по времени, после за пересидки
            if (Time.realtimeSinceStartup > _walkingTime)
            {
                _isWalking = false;
                _endWalking();
                return;
            }
            float distance = (transform.position - _walkingDestination).magnitude;
            // Coming within 1.75 units, or drifting more than 100 away, turns the target back to
            // the start point, and reaching the start ends the walk. With start A and container B,
            // the zombie walks to B, then back to A, then invokes the callback.
            if (distance < 1.75f || distance > 100f)
            {
                if (_walkingDestination == _walkingStart)
                {
                    _isWalking = false;
                    _endWalking();
                }
                else
                {
                    _walkingDestination = _walkingStart;
                }
            }
            
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Water")
            {
                Debug.Log("В воде же!!");
            }
        }
    }
}
