/*
 * Walks the camera ray's hits within 3 units and stops at the first one that is either an enabled
 * loot container or the object of a built section whose construction names a station kind. For a
 * container, Act opens it through the container manager. For a station, Act selects the section,
 * switches the screen to Backpack and opens the backpack window with the station kind. The static
 * Aim is also used by the build and spear activities for their own aiming.
 */
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Construct.Model;
using Survival.Components;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    /// <summary>
    /// Opens the loot container or the built station the player aims at within reach.
    /// </summary>
    public class UseActivity : IActivity
    {
        private const float Reach = 3f;

        private readonly Movement _player;
        private readonly DropContainerManager _containers;
        private readonly Builder _builder;
        private readonly Constructions _constructions;
        private readonly StationManager _stations;
        private readonly ScreenStateChange _stateChange;
        private readonly OpenSignal<BackpackManager, string> _backpack;
        private GameObject _drop;
        private Section _section;
        private string _kind;

        public UseActivity(Movement player, DropContainerManager containers, Builder builder, Constructions constructions,
            StationManager stations, ScreenStateChange stateChange, WindowsController windows)
        {
            _player = player;
            _containers = containers;
            _builder = builder;
            _constructions = constructions;
            _stations = stations;
            _stateChange = stateChange;
            _backpack = windows.Window<BackpackManager, string>();
        }

        public int Priority => 20;

        /// <summary>
        /// For a container this is the loot icon; otherwise it is the element uid of the section
        /// that was found.
        /// </summary>
        public string Icon => _drop != null ? "icon_loot_01" : _section.Element;

        /// <summary>
        /// What the player's camera ray meets within reach, nearest first, the player's own body aside.
        /// </summary>
        public static RaycastHit[] Aim(Movement player, float reach)
        {
            var eye = player.Camera.transform;
            // Casts from the camera along its forward axis and keeps every collider the ray meets,
            // dropping hits on the player's own object.
            return Physics.RaycastAll(new Ray(eye.position, eye.forward), reach)
                .Where(h => h.collider.gameObject != player.gameObject).ToArray();
        }

        public bool IsActual(ScreenState opened)
        {
            _drop = null;
            _section = null;
            foreach (var hit in Aim(_player, Reach))
            {
                var go = hit.collider.gameObject;
                var drop = go.GetComponent<DropContainerComponent>();
                // A container component that is present but disabled is skipped, and the hit is
                // then tested as a station instead.
                if (drop != null && drop.enabled)
                {
                    _drop = go;
                    return true;
                }

                // Finds the section that owns the hit object by asking the builder for each
                // section's object in turn.
                _section = _builder.Sections.FirstOrDefault(s => _builder.Find(s.Uid) == go);
                // A section whose construction has a null or empty station kind is not usable, and
                // the loop moves on to the next hit.
                _kind = _section == null ? null : _constructions.Find(_section.Element).StationKind;
                if (!string.IsNullOrEmpty(_kind))
                    return true;
            }

            // Reset so that a section matched on a non-station hit is not left behind when nothing
            // is found.
            _section = null;
            return false;
        }

        public bool Check()
        {
            // Only a loot container passes this check; a station found by IsActual reports false
            // here.
            return _drop != null;
        }

        public void Act()
        {
            if (_drop != null)
            {
                _containers.OpenContainer(_drop);
                return;
            }

            _stations.Select(_section);
            // The screen switches to Backpack before the window is opened with the station kind.
            _stateChange.Fire(ScreenState.Backpack);
            _backpack.Fire(_kind);
        }
    }
}
