/*
 * Overrides enemy marker creation so that a soldier zombie gets one red marker, built once from
 * the model's uid plus this object's instance id and its icon, and fired on the marker signal; the
 * pulse argument is not read.
 */
using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier;
using DG.Tweening;
using Markers.Models;
using Survival.Ai.Enemy;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier

{
    public class SoldierDamagable : BaseDamageableView
    {
        public override void CreateEnemyMarker(bool pulse)
        {
            if(_markerForEnemy == null)
            {
                _markerForEnemy = new Marker(_model.Uid + gameObject.GetInstanceID(), _model.Icon, 
                transform.position,5, new Color(0.83137256f, 0.09411765f, 0.09411765f), new Color(0.83137256f, 0.09411765f, 0.09411765f), false, true, false);
            _listenMarker.Fire(_markerForEnemy);
            }
        }
    }
}
