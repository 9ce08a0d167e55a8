using Survival.Ai.Enemy;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier
{
    /// <summary>
    /// The soldier zombie's parts: a finished animation reports done (ReportDone), reaching the
    /// player in a chase reports fail (ReportFail); death breaks into any step and goes to 3.
    /// </summary>
    public abstract class ManagerZombieSoldier : BaseEnemyManager
    {
        [Inject] private DropContainerManager _dropContainerManager;

        protected abstract void GenerateLogic();

        protected virtual void ReportDone()
        {
            _actionDone.Fire(GetUid, TypeEndAction.Done);
        }

        protected virtual void ReportFail()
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
