/*
 * MoveToNearObject only records speed, attack range and the player; Update does the moving each
 * frame while not paused or stopped. The player's position is flattened to the swimmer's height,
 * so it never rises or sinks toward them.
 */
using System;
using Survival.Ai.Enemy;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI
{
    // Swims level to within attack range of a player in sight, ending a swim animation; Die ends after 0.75 s.
    public class SwimmerMove : UniversalMove
    {
        private Transform _player;
        private float _speed;
        private float _range;
        private float _dying;

        public override void MoveToNearObject(float acceleration, Action endMove)
        {
            var model = GetComponent<BaseEnemyManager>().GetModel;
            // Example: MovementSpeed 2 with acceleration 1.5 swims at 3 units a second.
            _speed = model.MovementSpeed * acceleration;
            _range = model.AttackRange;
            _player = GameObject.FindWithTag("Player").transform;
        }

        private void Update()
        {
            if (_isPause || _isStop)
                return;
            if (CurrentAnimation == "Die")
            {
                // Dying time adds up across frames, and EndAnimation is called from 0.75 s on.
                if ((_dying += Time.deltaTime) >= 0.75f)
                    EndAnimation();
                return;
            }

            var target = new Vector3(_player.position.x, transform.position.y, _player.position.z);
            var distance = Vector3.Distance(target, transform.position);
            if (distance <= _range)
            {
                // In range, any animation other than Attack is ended; while attacking, the swimmer
                // simply stays put.
                if (CurrentAnimation != "Attack")
                    EndAnimation();
            }
            // It sees 10 m around, as the walking zombie does.
            else if (distance < 10f)
            {
                transform.LookAt(target);
                // MoveTowards never passes the target; beyond 10 m the swimmer waits where it is.
                transform.position = Vector3.MoveTowards(transform.position, target, _speed * Time.deltaTime);
            }
        }
    }
}
