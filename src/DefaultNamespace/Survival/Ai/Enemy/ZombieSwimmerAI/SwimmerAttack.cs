/*
 * MeleeAttack reads range, damage and rate and finds the player, and StartTimerForNextAttack
 * pushes the next hit one period away. Update then hits whenever the period has passed and the
 * player is close enough, unless the attack is paused or stopped.
 */
using Survival.Ai.Enemy;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI
{
    // Hits once per delay while the player is within range, with the soldier's damage signals.
    public class SwimmerAttack : UniversalAttack
    {
        [Inject] private Damage _damage;
        [Inject] private DamageWithPosition _damageWithPosition;

        private Transform _player;
        private float _range;
        private int _hit;
        private float _delay;
        private float _next;

        public override void StartTimerForNextAttack()
        {
            // Without this call, _next starts at zero and the first hit lands on the first frame
            // in range.
            _next = Time.time + _delay;
        }

        // Parameters are (range, damage, attacks per second, icon).
        public override void MeleeAttack(params string[] parameters)
        {
            if (_isStop)
                return;
            _range = float.Parse(parameters[0]);
            _hit = int.Parse(parameters[1]);
            // Attacks per second become seconds between hits: a rate of 2 gives 0.5 s.
            _delay = 1f / float.Parse(parameters[2]);
            _player = GameObject.FindWithTag("Player").transform;
        }

        private void Update()
        {
            if (_isPause || _isStop || _player == null || Time.time < _next)
                return;
            var target = new Vector3(_player.position.x, transform.position.y, _player.position.z);
            // Only horizontal distance counts, with 0.15 of slack: a range of 1.5 hits out to
            // 1.65.
            if (Vector3.Distance(target, transform.position) > _range + 0.15f)
                return;
            _damage.Fire("Zombie", _hit);
            _damageWithPosition.Fire("Zombie", _hit, transform.position);
            _next = Time.time + _delay;
        }
    }
}
