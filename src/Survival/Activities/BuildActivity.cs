using System.Linq;
using Construct.Model;
using Containers;
using Containers.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Survival.Activities
{
    /// <summary>
    /// With a construction on the belt, previews it at the aimed spot (a surface within reach, else
    /// the water) and builds it there, using one up.
    /// </summary>
    public class BuildActivity : IActivity
    {
        private const float Reach = 4f;

        private readonly Movement _player;
        private readonly BuilderPreviewManager _preview;
        private readonly Constructions _constructions;
        private readonly IStorage _belt;
        private Cell _cell;
        private string _icon;
        private bool _right;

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

        public bool IsActual(ScreenState opened)
        {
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
    }
}
