/*
 * Runs a soldier zombie's melee attack from a fixed spot. MeleeAttack reads the range, the attack
 * rate and the damage from string parameters and arms the attack. Each Update frame then asks the
 * ZombieVision triggers where the player is and turns toward them, while holding the zombie at the
 * point where the attack began. The attack ends once the player is unseen or beyond range plus a
 * 0.15 margin. While the player stays in range, one hit goes out through the Damage and
 * DamageWithPosition signals, with a sound, per delay interval. Update does nothing until
 * MeleeAttack has set _isNowAttack.
 */
using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier;
using Survival.Ai.Enemy;
using Survival.Signals;
using Zenject;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier

{
    public class SoldierAttack : UniversalAttack
    {
        [Inject] private Damage _damage;
        [Inject] private DamageWithPosition _damageWithPosition;
        /// <summary>
        /// Vision triggers are checked in array order, and the first that currently sees the player
        /// supplies the target position.
        /// </summary>
        [SerializeField] private ZombieVision[] _visions;
        [SerializeField] private AudioClip _attackSound;
        
        private CharacterController _character;
        private bool _isNowAttack;
        private float _attackDistance; // желаемое расстояние до цели
        private float _attackTimeDelay; // время паузы между атаками
        private int _attackDamage; // сила удара
        private float _timeForNextAttack; // время разрешения на следующий удар
        /// <summary>
        /// Captured when the attack starts; LookAtPlayer writes it back every frame so the zombie
        /// stays put while turning.
        /// </summary>
        private Vector3 _startPositionZombie;
        
        private Vector3 _moveDirection = Vector3.zero;

        /// <summary>
        /// Expects at least three parameters, each read with float.Parse: attack distance, attacks
        /// per second and damage. Fewer entries throw IndexOutOfRangeException, and unparsable text
        /// throws FormatException.
        /// </summary>
        public override void MeleeAttack(params string[] parameters)
        {
            if (_isStop)
            {
                return;
            }
            Start();
            
            _startPositionZombie = transform.position;
            _attackDistance = float.Parse(parameters[0]);
            // The parameter is a rate and is inverted to seconds between hits: "2" gives 0.5 s.
            // "0" gives infinity, so no hit ever comes due.
            _attackTimeDelay = 1f / float.Parse(parameters[1]);
            // Damage is floored to whole points, so 12.9 becomes 12.
            _attackDamage = (int) Mathf.Floor(float.Parse(parameters[2]));
            _isNowAttack = true;
            // The first hit lands only after one full delay, not at once.
            _timeForNextAttack = Time.time + _attackTimeDelay;
        }

        private void Update()
        {
            if (_isPause || !_isNowAttack || _isStop)
            {
                return;
            }

            var playerStayedForAttack = CheckForPlayer(out _moveDirection);
            // повернуться к игроку если всё ещё существует
            if (playerStayedForAttack)
            {
                LookAtPlayer();
            }
            // проверка дистанции до игрока
            float distance = (_moveDirection - transform.position).magnitude;
            // Ends the attack when no vision sees the player or the player is farther than the
            // range plus 0.15. With range 2, hits continue up to 2.15 units.
            if (!playerStayedForAttack || distance > _attackDistance + 0.15f && playerStayedForAttack != false)
            {
                Debug.Log("end attack");
                _isNowAttack = false;
                EndAnimation();
                return;
            }
            
            
            // проверить, можно ли сейчас ударить?
            if (Time.time > _timeForNextAttack)
            {
                // The hit is sent under "Zombie" on both signals, the second one also carrying the
                // attacker's position.
                _damage.Fire("Zombie", _attackDamage);
                _damageWithPosition.Fire("Zombie", _attackDamage, transform.position);
                PlaySound(_attackSound); // проиграть звук атаки
                
                // The next hit is scheduled from the current time, so a late frame delays later
                // hits instead of firing extra ones to catch up.
                _timeForNextAttack = Time.time + _attackTimeDelay;
            }
        }

        private void LookAtPlayer()
        {
            // The target takes the zombie's own height, so it turns only around the vertical axis.
            transform.LookAt(new Vector3(_moveDirection.x, transform.position.y, _moveDirection.z));
            transform.position = _startPositionZombie;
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

            // Negative infinity marks "no target"; callers check the returned bool before trusting
            // it.
            position = Vector3.negativeInfinity;
            return false;
        }
        
        /// <summary>
        /// MeleeAttack calls this as well, and the null check keeps the component lookup to a
        /// single call.
        /// </summary>
        private void Start()
        {
            if (_character == null)
            {
                _character = GetComponent<CharacterController>();
            }
        }
    }
}
