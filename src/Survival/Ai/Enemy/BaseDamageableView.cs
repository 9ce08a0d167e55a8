using System;
using System.Collections;
using Markers.Models;
using Markers.Signals;
using Survival.Components;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// The part of an enemy that takes hits: its health, its marker while alive, its death and the
    /// marker of the loot it leaves.
    /// </summary>
    public abstract class BaseDamageableView : MonoBehaviour
    {
        [Inject] protected ListenMarker _listenMarker;
        [Inject] protected UnlistenMarker _unlistenMarker;
        [Inject] private DropContainerManager _dropContainers;

        protected EnemyModel _model;
        protected Marker _markerForEnemy;
        private Marker _markerForPickUp;

        private int _health;
        private bool _isDead;
        private Action<float> _onHit;
        private Action _onDie;

        public Transform BaseTransform => transform;

        /// <summary>
        /// Called by the enemy's manager: the model gives the full health; onHit gets the health
        /// left as 0..1 after each hit, onDie runs once when it reaches 0.
        /// </summary>
        public void Initialize(EnemyModel model, Action<float> onHit, Action onDie)
        {
            _model = model;
            _health = model.Health;
            _onHit = onHit;
            _onDie = onDie;
        }

        public abstract void CreateEnemyMarker(bool pulse);

        /// <summary>
        /// A hit of the given damage (the spear's blow, SpearActivity); the dead take no more.
        /// </summary>
        public void Damage(int damage)
        {
            if (_isDead)
                return;

            _health = Mathf.Max(0, _health - damage);
            _onHit?.Invoke(_model.Health > 0 ? (float)_health / _model.Health : 0f);
            if (_health == 0)
            {
                _isDead = true;
                _onDie?.Invoke();
            }
        }

        public void DestroyEnemyMarker()
        {
            if (_markerForEnemy == null)
                return;
            _unlistenMarker.Fire(_markerForEnemy);
            _markerForEnemy = null;
        }

        /// <summary>
        /// An enemy destroyed alive (with its island) takes its marker away.
        /// </summary>
        private void OnDestroy()
        {
            DestroyEnemyMarker();
        }

        /// <summary>
        /// onEnd runs once the die animation has played for the given seconds.
        /// </summary>
        public void StartDieAnimation(string animation, float duration, Action onEnd)
        {
            StartCoroutine(DieAnimation(duration, onEnd));
        }

        private IEnumerator DieAnimation(float duration, Action onEnd)
        {
            var end = Time.time + duration;
            while (Time.time < end)
                yield return null;
            onEnd?.Invoke();
        }

        /// <summary>
        /// The body can no longer be hit and its enemy marker goes.
        /// </summary>
        public void OnDie()
        {
            _isDead = true;
            DestroyEnemyMarker();
        }

        /// <summary>
        /// A loot marker over the body; a click opens it, and the marker goes with the container.
        /// </summary>
        public void CreateMarkerForPickUp()
        {
            if (_markerForPickUp != null)
                return;
            var container = GetComponent<DropContainerComponent>();
            var marker = new Marker(_model.Uid + gameObject.GetInstanceID() + ".Loot", "icon_loot_01",
                transform.position + Vector3.up * 0.5f, 5, new Color(0.15294118f, 0.654902f, 0.019607844f, 1),
                new Color(0.15294118f, 0.654902f, 0.019607844f, 1), false, true, false,
                () => _dropContainers.OpenContainer(gameObject));
            _markerForPickUp = marker;
            _listenMarker.Fire(marker);
            if (container != null)
                container.OnDestroy += () => _unlistenMarker.Fire(marker);
        }
    }
}
