/*
 * Each time it is asked, finds the closest PickableComponent in the scene within 3 units of the
 * player. When acted on, it passes that pickup's uid to the special-item signal or to the add-item
 * signal with a count of 1, then deactivates the pickup's object.
 */
using System.Linq;
using Survival.Components;
using Survival.Signals;
using Survival.Views;
using UnityEngine;

namespace Survival.Activities
{
    /// <summary>
    /// Picks up the nearest floating pickup within reach: a thing goes to the inventory, a special to
    /// its offer.
    /// </summary>
    public class PickupActivity : IActivity
    {
        private const float Reach = 3f;

        private readonly Movement _player;
        private readonly AddItem _addItem;
        private readonly AddSpecialItem _addSpecial;
        private PickableComponent _target;

        public PickupActivity(Movement player, AddItem addItem, AddSpecialItem addSpecial)
        {
            _player = player;
            _addItem = addItem;
            _addSpecial = addSpecial;
        }

        public int Priority => 10;

        public string Icon => _target.Uid;

        public bool IsActual(ScreenState opened)
        {
            // Scans every PickableComponent in the scene on each call, measuring from the player's
            // position, so a pickup exactly 3 units away still counts. OrderBy is stable, so when
            // two are equally near, the one found first wins.
            _target = Object.FindObjectsOfType<PickableComponent>()
                .Where(p => Vector3.Distance(p.transform.position, _player.Position) <= Reach)
                .OrderBy(p => Vector3.Distance(p.transform.position, _player.Position)).FirstOrDefault();
            return _target != null;
        }

        public bool Check()
        {
            return true;
        }

        public void Act()
        {
            if (_target.Special)
                _addSpecial.Fire(_target.Uid);
            else
                _addItem.Fire(_target.Uid, 1);
            // Deactivating the pickup takes it out of the next scan, because FindObjectsOfType
            // skips inactive objects.
            _target.gameObject.SetActive(false);
        }
    }
}
