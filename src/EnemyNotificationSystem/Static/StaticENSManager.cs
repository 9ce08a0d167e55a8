/*
 * Tracks live enemies and keeps a HUD panel showing the icon of the one nearest the player. Enemy
 * create and destroy signals add to and remove from two parallel lists, one of enemies and one of
 * their squared distances, which are kept index-aligned. Each Step refreshes the distances, drops
 * entries whose enemy or GameObject is gone, picks the nearest enemy, swaps the icon when it
 * changes and shows or hides the panel. Attach must run before any enemy is added, because
 * distances are measured from the player transform it looks up. The panel button fires the look-at
 * signal with the nearest enemy's position.
 */
using System.Collections.Generic;
using Acme.Gui.Interfaces;
using DefaultNamespace.Survival.Ai.Enemy;
using InteractableInterface.Signals;
using Statistics.Signals;
using Survival;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using UnityEngine;
using Zenject;
using Spreadsheets.Stepables;

namespace EnemyNotificationSystem.Static
{
    public class StaticENSManager : IPanel, IStepable, IHud
    {
        private readonly UIStaticENSPanel _panel;
        private readonly PlayerLookAt _onLookAt;
        private readonly EnemyCreate _onCreate;
        private readonly EnemyDestroy _onDestroy;
        private UpdateInterfaceTree _updateTree;
        private readonly StatisticsInc _statisticsInc;
        /// <summary>
        /// Kept parallel to _enemyDistances: entry i of each list describes the same enemy.
        /// </summary>
        private List<BaseEnemyManager> _enemyList;
        private List<float> _enemyDistances;

        private BaseEnemyManager _nearest;
        private Transform _player;
        private ScreenState _screenState;
        
        public StaticENSManager(UIStaticENSPanel panel, PlayerLookAt onLookAt, EnemyCreate onCreate, EnemyDestroy onDestroy, StatisticsInc statisticsInc, UpdateInterfaceTree updateTree)
        {
            _panel = panel;
            _onLookAt = onLookAt;
            _onCreate = onCreate;
            _onDestroy = onDestroy;
            _statisticsInc = statisticsInc;
            _updateTree = updateTree;
            _screenState = ScreenState.None;
            _enemyList = new List<BaseEnemyManager>();
            _enemyDistances = new List<float>();
        }

        public string Uid => "StaticENSManager";

        public bool IsPaused => false;

        public void Attach(Transform parent)
        {
            _panel.Attach(parent);
            // Moving the panel to the last sibling makes Unity draw it above the other children of
            // parent.
            _panel.transform.SetAsLastSibling();
            // The player is looked up only here, and GetSqrDistance reads it, so enemies cannot be
            // measured until Attach has run.
            _player = Object.FindObjectOfType<Movement>().transform;
        }

        public void Detach()
        {
            _panel.Detach();
        }

        public void Listen()
        {
            _panel.Listen(OnLookAt);
            _onCreate.Listen(OnCreate);
            _onDestroy.Listen(OnDestroy);
        }

        public void Unlisten()
        {
            _panel.Unlisten();
            // Each Unlisten is attempted only when the signal has listeners. A ZenjectException
            // from the destroy signal is logged rather than propagated.
            if (_onCreate.NumListeners > 0)
                _onCreate.Unlisten(OnCreate);
            try
            {
                if (_onDestroy.NumListeners > 0)
                    _onDestroy.Unlisten(OnDestroy);
            }
            catch (ZenjectException)
            {
                Debug.Log("zenject exception on ONDESTROY.Unlisten");
            }
        }

        public void Step()
        {
            // RefreshList may prune every entry, in which case the panel is hidden and the step
            // ends.
            if (_enemyList.Count >= 1)
            {
                RefreshList();
                if (_enemyList.Count < 1)
                {
                    if (_panel.IsActive)
                        _panel.Show(false);
                    return;
                }
                BaseEnemyManager near = FindNearest();

                // The icon is reset only when the nearest enemy changes, not on every step.
                if (_nearest != near)
                {
                    RefreshNearest(near);
                }

                // UpdateInterfaceTree fires only on the hidden-to-shown transition.
                if (!_panel.IsActive)
                {
                    _panel.Show(true);
                    _updateTree.Fire();
                }
            }
            else
            {
                if (_panel.IsActive)
                {
                    _panel.Show(false);
                }
            }
        }

        private void OnLookAt()
        {
            // A destroyed or missing GameObject converts to false, so the look-at fires only while
            // the nearest enemy's object exists. The statistic below is sent either way.
            GameObject safeCheck = _nearest.GetObject;
            if (safeCheck)
            {
                Debug.Log("коррд x="+_nearest.GetObject.transform.position.x+",y="+_nearest.GetObject.transform.position.y+",z="+_nearest.GetObject.transform.position.z);
                _onLookAt.Fire(_nearest.GetObject.transform.position,0.5f);
            }
            _statisticsInc.Fire("interface.enemy." + _nearest.GetUid);
        }

        private BaseEnemyManager FindNearest()
        {
            // This is a linear scan in which ties keep the earlier index, so distances [16, 9, 9]
            // give index 1. Squared distances keep the same order as real distances, so no square
            // root is needed.
            int nearestIndex = 0;
            for (int i = 1; i < _enemyDistances.Count; i++)
            {
                if (_enemyDistances[i] < _enemyDistances[nearestIndex])
                    nearestIndex = i;
            }
            return _enemyList[nearestIndex];
        }

        private void RefreshNearest(BaseEnemyManager manager)
        {
            _nearest = manager;
            _panel.SetIcon(manager.GetModel.Icon);
        }

        /// <summary>
        /// The enemy and its current squared distance are appended at the same index, which keeps
        /// the two lists aligned.
        /// </summary>
        private void OnCreate(BaseEnemyManager manager)
        {
            _enemyList.Add(manager);
            _enemyDistances.Add(GetSqrDistance(manager));
        }

        private void OnDestroy(BaseEnemyManager manager)
        {
            // Every destroy event is counted as a player kill in statistics before the enemy is
            // removed.
            Debug.Log("player kill " + manager.GetTruncateUid);
            _statisticsInc.Fire("player.kill." + manager.GetTruncateUid);
            // The index is found before removal so that the matching distance is dropped at the
            // same position. An untracked enemy gives -1 and leaves the distances untouched.
            int index = _enemyList.FindIndex(i => i == manager);
            _enemyList.Remove(manager);

            if ((index >= 0)&&(index < _enemyDistances.Count))
            {
                _enemyDistances.RemoveAt(index);
            }
        }

        private void RefreshList()
        {
            // The loop runs backwards so that RemoveAt does not shift entries not yet visited.
            // Null enemies, and enemies whose GameObject compares equal to null, are removed from
            // both lists together.
            for (int i = _enemyDistances.Count - 1; i >= 0; i--)
            {
                if ((_enemyList[i] != null)&&(_enemyList[i].GetObject!=null))
                    _enemyDistances[i] = GetSqrDistance(_enemyList[i]);
                else
                {
                    _enemyDistances.RemoveAt(i);
                    _enemyList.RemoveAt(i);
                }
            }
} 

        /// <summary>
        /// This is the squared distance from the enemy's GameObject to the player; an offset of (3,
        /// 0, 4) gives 25.
        /// </summary>
        private float GetSqrDistance(BaseEnemyManager manager)
        {
            return Vector3.SqrMagnitude(manager.GetObject.transform.position - _player.position);
        }
    }
}
