using System.Collections.Generic;
using Survival.Ai.Enemy;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier
{
    /// <summary>
    /// The soldier zombie's sequence: 0 idle until the player is seen, 1 chase, 2 attack, 3 die,
    /// 4 loot. A finished animation reports done (DoAction1), reaching the player in a chase
    /// reports fail (DoAction2). Death breaks into any step and goes to 3.
    /// </summary>
    public class ManagerZombieSoldier : BaseEnemyManager
    {
        [Inject] private DropContainerManager _dropContainerManager;

        public override void ActionStart()
        {
            if (_sequence == null)
            {
                GenerateLogic();
            }

            switch (_markerForSequence)
            {
                case 0:
                    _move.StartAnimation("Idle", DoAction1);
                    _move.Idle(_model.MovementSpeed.ToString(), _model.AttackRange.ToString());
                    break;
                case 1:
                    _move.StartAnimation("Move", DoAction1);
                    _move.MoveTo(1f, DoAction2);
                    break;
                case 2:
                    _attack.StartAnimation("Attack", DoAction1);
                    _attack.MeleeAttack(_model.AttackRange.ToString(), _model.AttackSpeed.ToString(),
                        ScoreDamage().ToString());
                    break;
                case 3:
                    _move.Stop();
                    _attack.Stop();
                    _damageable.DestroyEnemyMarker();
                    _damageable.StartDieAnimation("Die", 0.75f, DoAction1);
                    break;
                case 4:
                    MakeDropContainer();
                    _damageable.CreateMarkerForPickUp();
                    break;
            }
        }

        protected virtual void GenerateLogic()
        {
            _damageable.CreateEnemyMarker(false);

            _sequence = new List<Step>
            {
                new Step(0, 1, 0),
                new Step(1, 0, 2),
                new Step(2, 1, 1),
                new Step(3, 4, 0),
                new Step(4, -1, -1, -1)
            };
        }

        protected virtual void DoAction1()
        {
            _actionDone.Fire(GetUid, TypeEndAction.Done);
        }

        protected virtual void DoAction2()
        {
            _actionDone.Fire(GetUid, TypeEndAction.Fail);
        }

        protected override void OnDie()
        {
            if (_barPanel != null)
            {
                _barPanel.Show(false);
                _barPanel.AvailableToShow = false;
            }
            _damageable.OnDie();
            _markerForSequence = 3;
            ActionStart();
        }

        /// <summary>
        /// The body becomes an enemy loot container: it is registered with its rolled loot, can be
        /// found on the DropContainer layer, no longer blocks, and the enemy counts as destroyed.
        /// </summary>
        protected void MakeDropContainer()
        {
            _dropContainer.Uid = _model.Loot;
            _dropContainer.Type = DropContainerManager.Container.ContainerType.Enemy;
            _dropContainer.enabled = true;
            _obj.tag = "Enemy";
            _obj.layer = LayerMask.NameToLayer("DropContainer");
            var capsule = _obj.GetComponent<CapsuleCollider>();
            if (capsule != null)
            {
                capsule.enabled = false;
            }
            _dropContainerManager.CreateContainer(_dropContainer);
            _enemyDestroy.Fire(this);
        }
    }
}
