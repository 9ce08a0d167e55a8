/*
 * Runs the swimmer zombie as a numbered sequence of actions. On first call, ActionStart builds the
 * steps, then for each marker it moves toward a nearby object, attacks, dies, or becomes a
 * pickable drop. Each animation end reports the action as Done through the action signal. OnDie
 * instead hides the health bar, stops the attack's listening and reports Fail.
 */
using System.Collections.Generic;
using Markers.Models;
using Survival.Ai.Enemy;
using Survival.Signals;
using UnityEngine;


namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI
{
    public class ManagerSwimmer : BaseEnemyManager
    {
        public override void ActionStart()
        {
            if (_sequence == null)
            {
                GenerateLogic();
            }
            
            switch (_markerForSequence)
            {
                case 0:
                    _damageable.CreateEnemyMarker(false);
                    // Steps 0 and 1 differ only in the animation id, and step 0 also creates the
                    // enemy marker.
                    _move.StartAnimation(2, OnEndAnimation);
                    _move.MoveToNearObject(4f, null);
                    break;
                case 1:
                    _move.StartAnimation(6, OnEndAnimation);
                    _move.MoveToNearObject(4f, null);
                    break;
                case 3:
                    Debug.Log("Attack is beginning");
                    _attack.StartTimerForNextAttack();
                    _move.StartAnimation("Attack", OnEndAnimation);
                    // Arguments go as range, damage, attack speed and icon, an order that differs
                    // from the walking soldier's MeleeAttack call.
                    _attack.MeleeAttack(_model.AttackRange.ToString(), ScoreDamage().ToString(), 
                        _model.AttackSpeed.ToString(), _model.Icon);
                    break;
                case 4:
                    _damageable.DestroyEnemyMarker();
                    _attack.Stop();
                    _move.StartAnimation("Die", OnEndAnimation);
                    break;
                case 5:
                    MakePickable();
                    _damageable.CreateMarkerForPickUp();
                    _move.Stop();
                    break;
            }
        }

        /// <summary>
        /// Turns the body into a drop. It enables the drop container, moves the object to the
        /// DropContainer layer, the one that ZombieSoldierWalkingMove searches, and turns off its
        /// capsule collider if there is one. Then it fires the enemy destroy signal with this
        /// manager.
        /// </summary>
        private void MakePickable()
        {
            _dropContainer.enabled = true;
            _obj.layer = LayerMask.NameToLayer("DropContainer");
            CapsuleCollider capsuelCollaider = _obj.GetComponent<CapsuleCollider>();
            if (capsuelCollaider != null)
            {
                capsuelCollaider.enabled = false;
            }

            _enemyDestroy.Fire(this);
        }

        protected override void OnDie()
        {
            _barPanel.Show(false);
            _barPanel.AvailableToShow = false;
            _damageable.OnDie();
            _attack.Unlisten();
            // Death ends the current action as Fail, unlike OnEndAnimation's Done.
            _actionDone.Fire(GetUid, TypeEndAction.Fail);
        }

        private void OnEndAnimation()
        {
            _actionDone.Fire(GetUid, TypeEndAction.Done);
        }
        
        private void GenerateLogic()
        {
            _sequence = new List<Step>
            {
                new Step(0, 3, 0, 4),
                new Step(1, 3, 0),
                new Step(3, 3, 4, 1),
                new Step(4, 5, 0)
            };
            
        }
    }
}
