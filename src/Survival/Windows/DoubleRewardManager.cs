/*
 * A reward popup for a dropped container that credits its items to the player, either once or
 * doubled after a rewarded video. Open stores the container and shows its items. A completed video
 * doubles every quantity, and a close credits each quantity once. Both paths end in CloseWindow,
 * which fires statistics, shows an interstitial, navigates back, clears the screen state and
 * destroys the container. A failed video only navigates back and opens the no-internet alert, so
 * nothing is credited.
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Signals;
using Survival.Views.UIView;
using Things;
using UnityEngine;
using Zenject;

namespace Survival.Windows
{
	public class DoubleRewardManager : AbstractWindowManager, IOpen<DropContainerManager.Container>
	{
		// VIEW
		private readonly UIDoubleRewardView _view;
		
		// SIGNALS
		private readonly StatisticsInc _statisticsInc;
		/// <summary>
		/// Asked to show its ad on every close, whether or not a video was watched.
		/// </summary>
		private readonly InterstitialController _interstitialController;
		
		// SIGNAL
		private readonly Transitions _transitions;
		private readonly ScreenStateChange _stateChange;
		private readonly AnalyticsManager _analytics;
		
		// CONTROLLERS
		private readonly DropContainerManager _containerManager;
		private readonly AdvertiseManager _advertise;
		private readonly AddItem _addItem;
		private readonly TestAdvSwitch _advSwitch;

		// DATA
		private DropContainerManager.Container _container;

		/// <summary>
		/// Written by the TestAdvSwitch listener, but no logic in this class reads it.
		/// </summary>
		private bool _isAdvEnable;

		public DoubleRewardManager(
			UIDoubleRewardView view,
			InterstitialController interstitialController,
			Transitions transitions,
			ScreenStateChange stateChange,
			DropContainerManager containerManager,
			AddItem addItem,
			AnalyticsManager analytics,
			AdvertiseManager advertise,
			TestAdvSwitch advSwitch,
			StatisticsInc statisticsInc
		) : base(view)
		{
			_view = view;
			_statisticsInc = statisticsInc;
			_interstitialController = interstitialController;
			
			_transitions = transitions;
			_stateChange = stateChange;
			_analytics = analytics;
			_containerManager = containerManager;
			_advertise = advertise;
			_addItem = addItem;
			_advSwitch = advSwitch;
		}

		public override void Listen()
		{
			// The view's first callback is the video button and the second is the close button.
			_view.Listen(OnVideo, OnClose);
			_advSwitch.Listen(AdvSwitch);
		}

		public override void Unlisten()
		{
			// Only the switch subscription is removed here; the view callbacks bound in Listen are
			// not.
			_advSwitch.Unlisten(AdvSwitch);
		}

		public void Open(DropContainerManager.Container container)
		{
			// The container must be set here before either button is used, because both handlers
			// read _container without a null check.
			_container = container;
			_view.SetInventory(_container.ItemsToDrop);
			_view.Refresh();
		}

		private void AdvSwitch(bool isAdvEnable)
		{
			_isAdvEnable = isAdvEnable;
		}

		private void OnVideo()
		{
			// The result arrives asynchronously in OnCompleteVideo, so _container must still hold
			// the same container when it does.
			_advertise.Controller.Video().Show(OnCompleteVideo);
		}

		private void OnCompleteVideo(Result result)
		{
			// A failure leaves the window and opens the alert without crediting items or
			// destroying the container.
			if (result == Result.Failed)
			{
				_transitions.Back.Fire();
				_transitions.NoInternet.Fire("NoInternet");
				return;
			}

			OnComplete(result, AdvertiseType.Video);
		}

		private void OnComplete(Result advertiseResult, AdvertiseType advertise)
		{
			// Any result other than Success, such as NeedShow, is ignored and the window stays
			// open.
			if (advertiseResult != Result.Success)
				return;

			// Null cells and cells without a Thing are skipped, so empty slots grant nothing.
			foreach (var cell in _container.ItemsToDrop.Cells)
			{
				if (cell != null && cell.Thing != null)
				{
					// Each stack is granted twice over, for example a cell of 3 grants 6 of that
					// item.
					_addItem.Fire(cell.Thing.Uid.Uid, 2 * cell.Quantity);
				}
			}

			CloseWindow();
			_analytics.Event(
				"dropContainer.boost", 
				new()
				{
					{ "name", _container.Name }
				}
			);
			// Only AdvertiseType.Video is passed here, so the event name resolves to
			// "ad.impression.vast".
			_analytics.Event($"ad.impression.{( advertise != AdvertiseType.Video ? "interstitial" : "vast" )}", new() {
				{ "ad_place", "container"}
			});
		}

		private void OnClose()
		{
			// Same crediting loop as the reward path, but each quantity is granted once.
			foreach (var cell in _container.ItemsToDrop.Cells)
			{
				if (cell != null && cell.Thing != null)
				{
					_addItem.Fire(cell.Thing.Uid.Uid, cell.Quantity);
				}
			}
			
			CloseWindow();
		}

		private void CloseWindow()
		{
			_statisticsInc.Fire("interface.backpack.exit");
			_statisticsInc.Fire($"player.loot.{ _container.Uid }");
			_interstitialController.Show();
			_transitions.Back.Fire();
			_stateChange.Fire(ScreenState.None);
			// The container is destroyed last, after the back navigation and the state reset.
			_containerManager.Destroy(_container);
		}

		/// <summary>
		/// Bundles the navigation signals: Back returns from this window, and NoInternet opens the
		/// alert popup with a message key.
		/// </summary>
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
