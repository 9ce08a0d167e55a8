/*
 * Manages a popup shown on an island that offers to send the player back to the raft. Show fires
 * the interface-tree signal and reports the objects seen and the containers generated by the
 * island spawner. Returning happens in two stages. OnBackToRaft closes the popup, disables the
 * scene's ExitFromScene, shows island markers and starts the shading transition. OnReturn runs
 * when shading calls back; it destroys the island spawn, moves the player onto the raft, clears
 * and stores the island model's containers, saves and regenerates the islands, and then shows an
 * interstitial ad.
 */
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Construct.Air;
using Construct.Logic;
using Construct.Model;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View;
using InteractableInterface.Signals;
using Other.SignalsExtension;
using Statistics.Signals;
using Survival.Components;
using Survival.Views;
using Survival.Views.UIView;
using UnityEngine;

namespace Survival.Windows
{
    public class BackToRaftPopupManager : AbstractWindowManager, IPopUp
    {
        private readonly DefaultNamespace.Survival.Islands.View.Shading _shading;
        private readonly Advertising.AdvertiseManager _advertise;
        private readonly Acme.Analytics.AnalyticsManager _analytics;
        private readonly UIBackToRaftPopup _view;
        private readonly OnBack _onBack;
        private readonly StatisticsInc _statisticsInc;

        private readonly IslandsGenerator _islandsGenerator;

        private readonly SpawingObjectsManagerForIsland _spawing;
        
        private readonly Builder _builder;

        private readonly UpdateInterfaceTree _updateTree;

        private readonly IDataService _dataService;
        public BackToRaftPopupManager(UIBackToRaftPopup view, OnBack onBack, StatisticsInc statisticsInc,
            IslandsGenerator islandsGenerator, SpawingObjectsManagerForIsland spawing,
            Builder builder, IDataService dataService, Shading shading,
            AdvertiseManager advertise, UpdateInterfaceTree updateTree,
            Acme.Analytics.AnalyticsManager analytics) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _statisticsInc = statisticsInc;
            _islandsGenerator = islandsGenerator;
            _spawing = spawing;
            _builder = builder;
            _dataService = dataService;
            _shading = shading;
            _advertise = advertise;
            _analytics = analytics;
            _updateTree = updateTree;
        }

        /// <summary>
        /// The view's first two actions both just close the popup; only the third starts the
        /// return.
        /// </summary>
        public override void Listen()
        {
            _view.Listen(OnClose, OnClose, OnBackToRaft);
        }

        /// <summary>
        /// Besides going back, this fires the interface-tree signal again so the tree updates after
        /// the popup is gone.
        /// </summary>
        private void OnClose()
        {
            _onBack.Fire();
            _updateTree.Fire();
        }

        public override void Show()
        {
            base.Show();
            _updateTree.Fire();
            var model = _spawing.GetModel();
            // Counts are set only when the spawner has a model; otherwise the view keeps whatever
            // counts it last showed.
            if (model == null)
            {
                return;
            }
            
            _view.SetCount(_spawing.GetSeeObjects(), _spawing.GetGeneratedCountContainers());
        }

        private void OnBackToRaft()
        {
            Debug.Log("back");
            
            _onBack.Fire();
            
            // FindObjectOfType searches the loaded scene for the ExitFromScene component each time
            // this runs.
            Object.FindObjectOfType<ExitFromScene>().enabled = false;
            _islandsGenerator.ShowMarkers(true);
            
            // OnReturn is passed as the shading callback, so the teleport, save and ad happen only
            // when ShowShading invokes it.
            _shading.ShowShading(OnReturn);
        }

        private void OnReturn()
        {
            _statisticsInc.Fire("click.return.raft");
            _spawing.Destroy();

            var player = Object.FindObjectOfType<Movement>();
            // The player is placed one unit above the point the builder returns for the Ground and
            // Center placements.
            player.transform.position = _builder.GetFreeSectionAir(Air.Ground, Air.Center) + Vector3.up;
            
            var model = _spawing.GetModel();
            var containers = model.Containers;
            

            // The containers are cleared on the spawner's model before that model is handed to the
            // matching manager and saved.
            containers.Clear();
            
            var managers = _islandsGenerator.IslandManagers;
            
            // Every island manager whose model id equals the spawner model's id receives that
            // model.
            foreach (var manager in managers)
            {
                var managerModel = manager.GetModel();
                if (managerModel.id == model.id)
                {
                    manager.SetModel(model);
                }
            }
            
            _islandsGenerator.Save();
            _islandsGenerator.Regenerate();

            // The impression event is sent only when the interstitial reports Result.Success.
            _advertise.Controller.Interstitial().Show((res) =>
            {
                if (res == Result.Success)
                {
                    _analytics.Event("ad.impression.interstitial", new Dictionary<string, object> {{"ad_place", "islandreturn"}});
                }
            });
        }
    }
}
