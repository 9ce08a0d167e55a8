/*
 * Runs the walking soldier zombie as a numbered sequence of actions. On first use, ActionStart
 * builds the sequence and subscribes to the end-timer event, then acts on the current marker:
 * idle, chase, attack, MoveToNearObject, die, or make a drop container. A 10-second game timer
 * restarts on idle and after every completed action. If it ends while the zombie is still idle,
 * the action is reported as Fail; in any other step it just restarts for 12 seconds. The
 * subscription is dropped on death, or when the handler finds the object gone or the scene
 * changed.
 */
using System.Collections.Generic;
using Acme.Utils;
using Survival.Ai.Enemy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldierWalking
{
    public class ManagerZombieSoldierWalking : ZombieSoldier.ManagerZombieSoldier
    {
        [Inject] private GameTimer _gameTimer;
        [Inject] private Installers.EndGameTimer _endTimer;
        /// <summary>
        /// Id of the latest timer started. EndTimer ignores every other id, so starting a new timer
        /// in effect replaces the old one.
        /// </summary>
        private int _timerId;
        /// <summary>
        /// Keeps Listen and Unlisten from subscribing or unsubscribing twice.
        /// </summary>
        private bool _isListen;
        
        public override void ActionStart()
        {
            if (_sequence == null)
            {
                GenerateLogic();
            }
            
            Debug.Log("marker=" + _markerForSequence);
            switch (_markerForSequence)
            {
                case 0:
                    // If the zombie is still in this idle step when the timer ends, EndTimer
                    // reports Fail.
                    _timerId = _gameTimer.Start(10f, true);
                    _move.StartAnimation("Idle", ReportDone);
                    // Passed as strings in the order Idle parses them: speed, then attack range.
                    _move.Idle(_model.MovementSpeed.ToString(), _model.AttackRange.ToString());
                    break;
                case 1:
                    _move.StartAnimation("Move", ReportDone);
                    // ReportFail goes in as the second argument, which SoldierMove invokes on
                    // reaching attack distance.
                    _move.MoveTo(1f, ReportFail);
                    break;
                case 2:
                    _attack.StartAnimation("Attack", ReportDone);
                    // The order matches SoldierAttack.MeleeAttack's reading: range, attacks per
                    // second, damage.
                    _attack.MeleeAttack(_model.AttackRange.ToString(), _model.AttackSpeed.ToString(),
                        ScoreDamage().ToString());
                    break;
                case 5:
                    _move.StartAnimation("Move", ReportDone);
                    _move.MoveToNearObject(0.4f,  ReportFail);
                    break;
                case 3:
                    // Unsubscribes first so that later timer ends no longer reach EndTimer for
                    // this dying zombie.
                    Unlisten();
                    _move.Stop();
                    _attack.Stop();
                    _damageable.DestroyEnemyMarker();
                    _damageable.StartDieAnimation("Die", 0.75f, ReportDone);
                    break;
                case 4:
                    MakeDropContainer();
                    _damageable.CreateMarkerForPickUp();
                    break;
            }
        }

        /// <summary>
        /// Each finished action restarts the 10-second timer and replaces the id that EndTimer
        /// waits for.
        /// </summary>
        protected override void ReportDone()
        {
            base.ReportDone();
            _timerId = _gameTimer.Start(10f, true);
        }

        /// <summary>
        /// Called from ActionStart only while _sequence is null. It subscribes and shows the enemy
        /// marker before listing steps 0 to 5, one per switch case.
        /// </summary>
        protected override void GenerateLogic()
        {
            Listen();
            _damageable.CreateEnemyMarker(false);
            
            _sequence = new List<Step>
            {
                new Step(0, 1, 5),
                new Step(1, 0, 2),
                new Step(2, 1, 1),
                new Step(3, 4, 0),
                new Step(4, -1, -1, -1),
                new Step(5, 1, 0)
             
            };
        }

        private void Listen()
        {
            if (_isListen)
            {
                return;
            }
            _endTimer.Listen(EndTimer);
            _isListen = true;
        }

        private void Unlisten()
        {
            if (!_isListen)
            {
                return;
            }
            _endTimer.Unlisten(EndTimer);
            _isListen = false;
        }

        private void EndTimer(int timerId)
        {
            // A destroyed object or a scene other than "Game" unsubscribes this handler instead of
            // acting; a timer with another id (another timer's, or an older one of this zombie's)
            // is ignored.
            if (_obj == null || this == null ||
                SceneManager.GetActiveScene().name != "Game")
            {
                Unlisten();
                return;
            }

            if (_timerId != timerId)
            {
                return;
            }

            // Outside the idle step, the timeout only renews, for 12 s, so it never ends a chase,
            // attack or death.
            if (_markerForSequence != 0)
            {
                _timerId = _gameTimer.Start(12f, true);
                return;
            }

            // The zombie was still idle when the timer ran out, so the idle action ends as Fail.
            _actionDone.Fire(GetUid, TypeEndAction.Fail);
        }
    }
}
