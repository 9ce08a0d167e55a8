using System.Collections.Generic;
using DamageSystem.HealthBar;
using DamageSystem.HelthBar;
using Survival.Ai.Enemy;
using Survival.Components;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    /// <summary>
    /// Runs an enemy as a sequence of steps. ActionStart starts the current step; when the step
    /// ends, ActionDone (with this enemy's uid) picks the next one from the sequence, and -1 stops
    /// it. Hits show the enemy's health bar; at zero health OnDie takes over.
    /// </summary>
    public abstract class BaseEnemyManager : MonoBehaviour
    {
        [SerializeField] protected EnemyModel _model = new EnemyModel();

        [Inject] protected ActionDone _actionDone;
        [Inject] protected EnemyCreate _enemyCreate;
        [Inject] protected EnemyDestroy _enemyDestroy;
        [Inject] protected HealthBarManager _healthBars;

        protected List<Step> _sequence;
        protected int _markerForSequence;

        protected GameObject _obj;
        protected UniversalMove _move;
        protected UniversalAttack _attack;
        protected BaseDamageableView _damageable;
        protected DropContainerComponent _dropContainer;
        protected UIHealthBarPanel _barPanel;

        private bool _started;

        /// <summary>
        /// Unique for each enemy: the model's uid and the object's instance id.
        /// </summary>
        public string GetUid => _model.Uid + "." + _obj.GetInstanceID();

        /// <summary>
        /// The model's uid alone, the same for every enemy of a kind.
        /// </summary>
        public string GetTruncateUid => _model.Uid;

        public GameObject GetObject => _obj;

        public EnemyModel GetModel => _model;

        public abstract void ActionStart();

        public void SetModel(EnemyModel model)
        {
            _model = model;
        }

        private void Start()
        {
            _obj = gameObject;
            _move = GetComponent<UniversalMove>();
            _attack = GetComponent<UniversalAttack>();
            _damageable = GetComponent<BaseDamageableView>();
            _dropContainer = GetComponent<DropContainerComponent>();
            _damageable.Initialize(_model, OnHit, OnDie);

            _actionDone.Listen(OnActionDone);
            _started = true;
            _enemyCreate.Fire(this);
            ActionStart();
        }

        private void OnDestroy()
        {
            if (!_started)
                return;
            _actionDone.Unlisten(OnActionDone);
            _healthBars.Remove(gameObject);
        }

        private void OnActionDone(string uid, TypeEndAction type)
        {
            if (_sequence == null || uid != GetUid)
                return;

            var step = _sequence.Find(x => x.Id == _markerForSequence);
            var next = step != null ? step.Next(type) : -1;
            if (next < 0)
                return;

            _markerForSequence = next;
            ActionStart();
        }

        /// <summary>
        /// The damage of one hit.
        /// </summary>
        protected int ScoreDamage()
        {
            return _model.Damage;
        }

        private void OnHit(float health)
        {
            if (_barPanel == null)
            {
                _barPanel = _healthBars.Create(gameObject);
                _barPanel.AvailableToShow = true;
            }
            _barPanel.SetNormalizedValue(health);
        }

        /// <summary>
        /// Runs once, when the health reaches zero.
        /// </summary>
        protected abstract void OnDie();
    }
}
