using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using DefaultNamespace.Survival.Islands.View.Windows.Managers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Survival.Views;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// One island seen from the raft. Open shows the swim pop-up for it; StartMovingToIsland runs
    /// the swim countdown and, when it ends, lands the player on the island with its containers and
    /// zombies spawned.
    /// </summary>
    public class IslandManager
    {
        private IslandModel _model;
        private readonly IslandsGenerator _generator;
        private readonly SwimToIslandWindowManager _swimWindow;
        private readonly SwimIslandWindow _swimming;
        private readonly SpawingObjectsManagerForIsland _spawing;
        private readonly OpenSignal<SwimToIslandWindowManager> _openSwimWindow;

        public IslandManager(IslandModel model, IslandsGenerator generator, WindowsController windows,
            SwimToIslandWindowManager swimWindow, SwimIslandWindow swimming, SpawingObjectsManagerForIsland spawing)
        {
            _model = model;
            _generator = generator;
            _swimWindow = swimWindow;
            _swimming = swimming;
            _spawing = spawing;
            _openSwimWindow = windows.Window<SwimToIslandWindowManager>();
        }

        public IslandModel GetModel()
        {
            return _model;
        }

        public void SetModel(IslandModel model)
        {
            _model = model;
        }

        /// <summary>
        /// The swim pop-up filled with this island: distance, swim time, zombies, description,
        /// picture and trophies.
        /// </summary>
        public void Open()
        {
            _swimWindow.SetIslandManager(this);
            _swimWindow.SetParameters(_model.Distance, _model.SwimTime, _model.Enemies);
            _swimWindow.SetDescription(_model.Description);
            _openSwimWindow.Fire();
        }

        public void StartMovingToIsland()
        {
            _generator.ShowMarkers(false);
            _swimming.gameObject.SetActive(true);
            _swimming.SetTxtParameters(_model.Distance, _model.SwimTime);
            _swimming.Listen(OnArrived);
        }

        private void OnArrived()
        {
            _spawing.Spawn(_model);
            var player = Object.FindObjectOfType<Movement>();
            player.transform.position = _model.Position + Vector3.up;
            var exit = Object.FindObjectOfType<ExitFromScene>();
            if (exit != null)
            {
                exit.enabled = true;
            }
        }
    }
}
