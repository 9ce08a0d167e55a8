/*
 * A popup offering the player a random number of dublons for watching a rewarded video. The amount
 * is rolled once in the constructor and shown as text on Listen. The video button first checks
 * reachability, then shows the ad. A successful result removes the drop container, adds the
 * dublons to the saved player, shows a HUD notice, records statistics, shows an interstitial, goes
 * back and destroys the current container. A failed result goes back and opens the no-internet
 * alert, and any other result does nothing.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Installers;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Drag;
using Survival.Helpers;
using Survival.Signals;
using Survival.Views.UIView;
using UnityEngine;

namespace Survival.Windows
{
	public class DublonChestOpenManager : AbstractWindowManager
	{
		// VIEW
		private readonly UIDublonChestOpenView _view;

		// SIGNAL
		private readonly Transitions _transitions;
		private readonly TestAdvSwitch _advSwitch;
		private readonly AdvertiseManager _advertise;
		private readonly StatisticsInc _statisticsInc;
		private readonly InterstitialController _interstitialController;
		private readonly ScreenStateChange _stateChange;
		private readonly StatisticsAdd _statisticsAdd;

		private readonly SaveGameManager _saveGame;
		private readonly UIHudControlsPanel _uiHud;
		private readonly Acme.Localization.Controllers.LocalizationManager _localization;
		private readonly DropContainerManager _containerManager;
		private readonly RemoveDropContainer _removeDropContainer;

		/// <summary>
		/// Updated by the TestAdvSwitch listener, but nothing in this class reads it.
		/// </summary>
		private bool _isAdvEnable;
		
		private readonly int _value;

		public DublonChestOpenManager(
			UIDublonChestOpenView view,
            TestAdvSwitch advSwitch, 
			AdvertiseManager advertise, 
			StatisticsInc statisticsInc,
			InterstitialController interstitialController,
			ScreenStateChange stateChange,
			StatisticsAdd statisticsAdd,
			SaveGameManager saveGame,
			UIHudControlsPanel uiHud,
            Acme.Localization.Controllers.LocalizationManager localization,
			DropContainerManager containerManager,
			RemoveDropContainer removeDropContainer,
			Transitions transitions
		) : base(view)
		{
			_view = view;
			_transitions = transitions;
			_advSwitch = advSwitch;
            _advertise = advertise;
            _statisticsInc = statisticsInc;
            _interstitialController = interstitialController;
            _stateChange = stateChange;
            _statisticsAdd = statisticsAdd;
            
			_saveGame = saveGame;
			_uiHud = uiHud;
            _localization = localization;
            _containerManager = containerManager;
			_removeDropContainer = removeDropContainer;
			// Unity's integer Range excludes the maximum, so the reward is 10 to 99 inclusive. It
			// is fixed for this instance's lifetime, so every opening offers and pays the same
			// amount.
			_value = UnityEngine.Random.Range(10, 100);
		}

		public override void Listen()
		{
			// The close callback comes first and the video callback second, which is the reverse
			// of DoubleRewardManager's view.
			_view.Listen(OnClose, OnVideo);
			// The text reflects the same _value that OnComplete pays out.
			string text = _value.ToString();
			_view.SetText(text.ToUpper());
			_advSwitch.Listen(AdvSwitch);
		}

		public override void Unlisten() 
		{ 
			base.Unlisten();
			_advSwitch.Unlisten(AdvSwitch); 
		}

		private void OnClose()
        {
            _transitions.Back.Fire();
        }

        private void AdvSwitch (bool isAdvEnable)
        {
            _isAdvEnable = isAdvEnable;
        }

        private void OnVideo()
        {
            // Without connectivity the ad is never requested; the popup closes and the alert opens
            // instead.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _transitions.Back.Fire();
                _transitions.NoInternet.Fire("NoInternet");
                return;
            }

            _advertise.Controller.Video().Show(OnComplete);
        }

        private void OnComplete(Result advertiseResult)
        {
            switch (advertiseResult)
            {
                case Result.Success:
                    // This fires before the balance changes; the matching DestroyCurrent call
                    // comes at the end of this branch.
                    _removeDropContainer.Fire();
                    // The amount is added directly to the loaded player model, for example a roll
                    // of 42 raises the balance by 42.
                    _saveGame.GetPlayer().Dublon += _value;
                    // The notice text combines the amount with the localized currency name, for
                    // example "+42 " followed by that name.
                    _uiHud.ShowItemGet(new Views.PrimitiveView.Models.ItemAdd(Other.UISupport.UISupport.GetSprite("coins_chest_01"), $"+{_value} {_localization.Get("Dublon", "Name")}")); 
                    _statisticsAdd.Fire("player.collected.dublon", _value);
		            _statisticsInc.Fire("player.loot.Dublons");
                    _interstitialController.Show();
                    _transitions.Back.Fire();
                    _stateChange.Fire(ScreenState.None);
                    _containerManager.DestroyCurrent();
                    break;

                case Result.Failed:
                    _transitions.Back.Fire();
                    _transitions.NoInternet.Fire("NoInternet");
                    break;

                // NeedShow falls through with default, so the popup stays open and nothing is
                // granted.
                case Result.NeedShow:
                default:
                    break;
            }
        }
		
		public class Transitions
		{
			public readonly OnBack Back;
			public readonly OpenSignal<AlertAttentionPopupManager, string> NoInternet;

			public Transitions(WindowsController window, OnBack onBack)
			{
				Back = onBack;
				NoInternet = window.Window<AlertAttentionPopupManager, string>();
			}
		}
	}
}
