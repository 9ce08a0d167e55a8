/*
 * Becomes actual only while a belt cell holds the WoodenSpear and the camera ray meets a
 * BaseDamageableView within 3 units. Act arms the blow, Press builds the charge once per call, and
 * Release deals the damage and resets. NotActual drops an armed blow unused. The target, the _use
 * flag and the _power charge are shared state across these calls.
 */
using System.Linq;
using Containers;
using Survival.Ai.Enemy;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Survival.Activities
{
    /// <summary>
    /// With the wooden spear on the belt, strikes the enemy aimed at within reach: holding the action
    /// button charges the blow over a second, letting go hits with damage growing with the charge.
    /// </summary>
    public class SpearActivity : IActivityLerp
    {
        private const string Spear = "WoodenSpear";
        private const float Reach = 3f;
        private const float ChargeTime = 1f;
        private const int MinDamage = 5;
        private const int MaxDamage = 15;

        private readonly Movement _player;
        private readonly IStorage _belt;
        private BaseDamageableView _target;
        private bool _use;
        private float _power;

        public SpearActivity(Movement player, [Inject(Id = "belt")] IStorage belt)
        {
            _player = player;
            _belt = belt;
        }

        public int Priority => 15;

        public string Icon => Spear;

        public bool IsActual(ScreenState opened)
        {
            // Cleared first, so a call that returns early at the belt check leaves no target from
            // an earlier frame.
            _target = null;
            if (!_belt.Cells.Any(c => !c.IsEmpty() && c.Thing.Uid.Uid == Spear))
                return false;
            // Takes the first hit, in the order Aim returns them, that carries a damageable view;
            // hits without one are passed over.
            _target = UseActivity.Aim(_player, Reach).Select(h => h.collider.GetComponent<BaseDamageableView>())
                .FirstOrDefault(d => d != null);
            return _target != null;
        }

        public bool Check()
        {
            return true;
        }

        public void Act()
        {
            _use = true;
            _power = 0f;
        }

        public bool IsUse()
        {
            return _use;
        }

        public float Press()
        {
            // The charge grows by frame time divided by ChargeTime and stops at 1, so one second
            // of holding gives the full blow.
            _power = Mathf.Min(1f, _power + Time.deltaTime / ChargeTime);
            return _power;
        }

        public void Release()
        {
            // Damage is interpolated from the charge and rounded: power 0 gives 5, 0.5 gives 10,
            // and 1 gives 15.
            _target.Damage(Mathf.RoundToInt(Mathf.Lerp(MinDamage, MaxDamage, _power)));
            NotActual();
        }

        public void NotActual()
        {
            _use = false;
            _power = 0f;
        }
    }
}
