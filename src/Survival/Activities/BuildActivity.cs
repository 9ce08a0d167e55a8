using System.Linq;
using Construct.Model;
using Containers;
using Containers.Models;
using Spreadsheets.Stepables;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Survival.Activities
{
    /// <summary>
    /// With a construction on the belt, previews it at the aimed spot (a surface within reach, else
    /// the water) and builds it there, using one up. The preview goes once another activity is the
    /// current one.
    /// </summary>
    public class BuildActivity : IActivity, ILateStepable
    {
        private const float Reach = 4f;

        private readonly Movement _player;
        private readonly BuilderPreviewManager _preview;
        private readonly Constructions _constructions;
        private readonly IStorage _belt;
        private Cell _cell;
        private string _icon;
        private bool _right;
        private bool _asked;

        public BuildActivity(Movement player, BuilderPreviewManager preview, Constructions constructions,
            [Inject(Id = "belt")] IStorage belt)
        {
            _player = player;
            _preview = preview;
            _constructions = constructions;
            _belt = belt;
        }

        public int Priority => 0;

        public string Icon => _icon;

        public bool IsPaused => false;

        public bool IsActual(ScreenState opened)
        {
            _asked = true;
            _cell = _belt.Cells.FirstOrDefault(c => !c.IsEmpty() && _constructions.Find(c.Thing.Uid.Uid) != null);
            var eye = _player.Camera.transform;
            var hits = UseActivity.Aim(_player, Reach).Where(h => !h.collider.isTrigger).ToArray();
            var water = eye.forward.y < 0f ? (_player.WaterLevel() - eye.position.y) / eye.forward.y : -1f;
            if (_cell == null || (hits.Length == 0 && water < 0f))
            {
                _preview.Hide();
                return false;
            }

            var hit = hits.Length > 0 ? hits[0].point : eye.position + eye.forward * water;
            return _preview.Show(eye.position, hit, _constructions.Find(_cell.Thing.Uid.Uid), out _icon, out _right);
        }

        public bool Check()
        {
            return _right;
        }

        public void Act()
        {
            if (_preview.Accept())
                _cell.Remove(1);
        }

        /// <summary>
        /// Not asked this frame: a higher activity is the current one.
        /// </summary>
        public void LateStep()
        {
            if (!_asked)
                _preview.Hide();
            _asked = false;
        }
    }
}
