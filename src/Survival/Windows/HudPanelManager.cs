/*
 * The HUD window, built on a panel window manager holding the injected IHud panels. Initialize is
 * called by Zenject and loads the save game. Listen hooks the view's initialization callback,
 * which raises OnInterfaceInitialized, and then lets the base class subscribe its panels. Unlisten
 * detaches the view and then the base.
 */
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Statistics;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views;
using Zenject;

namespace Survival.Windows
{
    public class HudPanelManager : PanelWindowManager<IHud>, IInitializable
    {
        private readonly HudPanelView _view;
        private readonly SaveGameManager _save;
        private readonly AdvertiseManager _advertise;
        private readonly StatisticsManager _statisticsManager;
        private readonly PlayerManager _playerManager;
        private readonly OnInterfaceInitialized _onInterfaceInitialized;

        public HudPanelManager(
            HudPanelView view, 
            List<IHud> panels,
            SaveGameManager save,
            AdvertiseManager advertise,
            StatisticsManager statisticsManager,
            PlayerManager playerManager,
            OnInterfaceInitialized onInterfaceInitialized
        ) : base(view, panels)
        {
            _view = view;
            _save = save;
            _advertise = advertise;
            _statisticsManager = statisticsManager;
            _playerManager = playerManager;
            _onInterfaceInitialized = onInterfaceInitialized;
        }

        private void OnFullscreen()
        {
            _advertise.Controller.Interstitial().Show(_ => { });
        }

        public override void Listen()
        {
            // The view's callback is registered before the base panels start listening.
            _view.Listen(OnInitialized);
            base.Listen();
        }

        private void OnInitialized()
        {
            _onInterfaceInitialized.Fire();
        }

        public override void Unlisten()
        {
            _view.Unlisten();
            base.Unlisten();
        }
        
        public void Initialize()
        {
            // The save is loaded during Zenject's initialization pass rather than in the
            // constructor.
            _save.Load();
        }
    }
}
