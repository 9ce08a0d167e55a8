/*
 * Drives the in-game HUD controls panel. The constructor sorts the activities and registers the
 * observables. Listen and Unlisten attach and detach the signal handlers and the view's button
 * callbacks. Each Step refreshes the map and home buttons, counts down the dublon offer and picks
 * the highest-priority activity that is actual. Lerp activities are held across frames and driven
 * by the press state that OnPress writes. The button handlers open windows through Transitions,
 * guarded by the pause, swimming and activity-in-use flags. A "Dublon" special item starts a
 * two-minute offer that pays coins after a video ad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Popups;
using Acme.Gui.Signals;
using Acme.Joys;
using Acme.Localization.Controllers;
using Advertising;
using Advertising.Enums;
using Complete;
using DG.Tweening;
using Observer;
using Other.UISupport;
using Quests;
using Spreadsheets.Stepables;
using Statistics;
using Statistics.Models;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views;
using Survival.Views.PrimitiveView.Models;
using Survival.Views.UIView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Survival.Windows.Panels
{
    public class HudControlsManager : IPanel, IStepable, IHud
    {
        private readonly JoysPlayer _player;
        private readonly UIHudControlsPanel _view;
        private readonly IActivity[] _activities;
        private readonly AnalyticsManager _analytics;
        private readonly Transitions _transitions;

        private readonly HideBeltBar _onHideBeltBar;
        private readonly ScreenStateChange _screenState;
        private readonly Swimming _onSwimming;
        private ScreenState _opened;
        /// <summary>
        /// Plain activity chosen by the last Step. OnPress acts on it when the button is released,
        /// and Step clears it at the start of every selection pass.
        /// </summary>
        private IActivity _activity;
        /// <summary>
        /// Lerp activity kept across frames. While its IsUse is true, Step drives only this
        /// activity and skips selection.
        /// </summary>
        private IActivityLerp _currentLerp;
        private bool _pressed;
        /// <summary>
        /// Remembers that the button was held on an earlier frame, so Step calls Release once on
        /// the first frame after the press ends.
        /// </summary>
        private bool _lastPressed;
        private SaveGameManager _saveGame;
        private readonly AddSpecialItem _addSpecial;
        private readonly RemoveSpecialItem _removeSpecial;
        private readonly AdvertiseManager _advertise;
        private readonly LocalizationManager _localization;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly StatisticsManager _statisticsManager;
        private readonly ObserverManager _observerManager;
        private readonly ScreenMessage _addItemToScreen;

        /// <summary>
        /// Both observables are registered with the observer manager in the constructor, so the
        /// current screen state and activity-use flag are published to other code.
        /// </summary>
        private readonly Observer.Models.Observable<ScreenState> _observableScreenState =
            new Observer.Models.Observable<ScreenState>("ScreenState", true);

        private readonly Observer.Models.Observable<bool> _observableIsUseActivity =
            new Observer.Models.Observable<bool>("UseActivity", true);

        private readonly LoadLevelManager.LevelManager _levelManager;
        private readonly PlayerLookAt _lookAt;
        private readonly TutorialManager _tutorialManager;
        private readonly Installers.Pause _pauseInGame;
        private readonly Movement _playerMovement;

        public HudControlsManager(UIHudControlsPanel view, Acme.Joys.JoysPlayerSettings playerSettings,
            AnalyticsManager analytics, List<IActivity> activities, Swimming onSwimming,
            Transitions transitions, HideBeltBar onHideBeltBar, ScreenStateChange screenState,
            SaveGameManager saveGame, AddSpecialItem getSpecial, RemoveSpecialItem useSpecial,
            AdvertiseManager advertise, LocalizationManager localization, StatisticsAdd statisticsAdd,
            StatisticsManager statisticsManager, ObserverManager observerManager, ScreenMessage addItemToScreen,
            LoadLevelManager.LevelManager levelManager, PlayerLookAt lookAt, TutorialManager tutorialManager,
            Movement playerMovement, Installers.Pause pauseInGame)
        {
            _view = view;
            _player = playerSettings.Joys;
            _analytics = analytics;
            _onSwimming = onSwimming;
            _transitions = transitions;
            _onHideBeltBar = onHideBeltBar;
            _screenState = screenState;
            _saveGame = saveGame;
            _addSpecial = getSpecial;
            _removeSpecial = useSpecial;
            _advertise = advertise;
            _localization = localization;
            _statisticsAdd = statisticsAdd;
            _statisticsManager = statisticsManager;
            _observerManager = observerManager;
            _addItemToScreen = addItemToScreen;
            _levelManager = levelManager;
            _lookAt = lookAt;
            _tutorialManager = tutorialManager;
            _pauseInGame = pauseInGame;
            _playerMovement = playerMovement;
            // The negated comparison sorts by descending priority, so priorities 1, 5, 3 become 5,
            // 3, 1 and the Step loop meets the highest one first. List.Sort reorders the caller's
            // list in place.
            activities.Sort((a, b) => -a.Priority.CompareTo(b.Priority));
            _activities = activities.ToArray();
            _observerManager.RegisterObservable(ref _observableIsUseActivity);
            _observerManager.RegisterObservable(ref _observableScreenState);
            // Item messages are forwarded to the view for the whole lifetime of this object, not
            // only between Listen and Unlisten.
            _addItemToScreen.Listen(_view.ShowItemGet);
        }

        public string Uid => "Controls";

        /// <summary>
        /// Every write goes through the observable, so each state change is published, not just
        /// stored.
        /// </summary>
        private ScreenState _state
        {
            get { return _observableScreenState.Value; }
            set { _observableScreenState.SetValue(value); }
        }

        private bool _isUseActivity
        {
            get { return _observableIsUseActivity.Value; }
            set { _observableIsUseActivity.SetValue(value); }
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }


        public void Detach()
        {
            _view.Detach();
        }

        private bool _listen;
        private Tween _enableMovement;

        public void Listen()
        {
            // The _listen flag keeps repeated Listen calls from subscribing handlers twice.
            if (_listen)
                return;
            _listen = true;
            _screenState.Listen(_view.OnScreenStateChange);
            // Resetting to None and firing it makes the view start from the neutral screen state.
            _state = ScreenState.None;
            _screenState.Fire(_state);
            _pauseInGame.Listen(PauseInGame);
            _lookAt.Listen(OnPlayerLookAt);
            // Binds the view's controls at once. OnPlayerLookAt may unbind them later.
            EnableMovement();
            _onSwimming.Listen(OnSwimming);
            _onHideBeltBar.Listen(_view.OnHideBelt);
            _addSpecial.Listen(OnAddSpecial);
            _openTime = DateTime.Now;
        }

        public void Unlisten()
        {
            if (!_listen)
                return;
            _listen = false;
            _lookAt.Unlisten(OnPlayerLookAt);
            // Killing the pending delayed call stops it from rebinding the view's controls after
            // Unlisten.
            _enableMovement?.Kill();
            _view.Unlisten();
            _screenState.Unlisten(_view.OnScreenStateChange);
            _onSwimming.Unlisten(OnSwimming);
            _onHideBeltBar.Unlisten(_view.OnHideBelt);
            _addSpecial.Unlisten(OnAddSpecial);
            _pauseInGame.Unlisten(PauseInGame);
        }

        private bool _dublonActive;
        private DateTime _dublonTimeOut;
        private bool _firstChest;
        private DateTime _openTime;

        /// <summary>
        /// Only stores the flag. The map, home, dublon, backpack, crafting and press handlers read
        /// it.
        /// </summary>
        private void PauseInGame(bool pause)
        {
            _isPauseInGame = pause;
        }

        private void OnMap()
        {
            if (!IsNeedLevelForMap())
                return;
            if (_isPauseInGame)
                return;
            _statisticsAdd.Fire("button.click.map", 1f);
            _levelManager.LoadScene("Map");
        }

        private bool IsNeedLevelForMap()
        {
            // The map button and OnMap both require tutorial progress of at least 20.
            return _tutorialManager.CurrentTutorial() >= 20;
        }

        private bool IsNeedlevelForHome()
        {
            // Home needs tutorial progress of at least 11, the player at least 350 units from the
            // origin and no pause. Squared magnitude is compared with 350 * 350 = 122500, which
            // avoids a square root.
            return _tutorialManager.CurrentTutorial() >= 11 &&
                   _playerMovement.transform.position.sqrMagnitude >= 350f * 350f && !_isPauseInGame;
        }

        /// <summary>
        /// Unbinds the view's controls for the given time while the player is made to look
        /// somewhere. Each call kills the previous tween, so only the latest timer re-enables
        /// movement.
        /// </summary>
        private void OnPlayerLookAt(Vector3 position, float time)
        {
            _view.Unlisten();
            _enableMovement?.Kill();
            _enableMovement = DOVirtual.DelayedCall(time, EnableMovement);
        }

        private void EnableMovement()
        {
            _view.Listen(_player, OnPause, OnMap, OnBackpack, OnCrafting, OnAction, OnPress, OnDubli, OnHome,
                OnExitGame);
        }

        private void OnAddSpecial(string item)
        {
            // Only the "Dublon" special item starts the offer.
            if (item != "Dublon")
                return;
            StatisticEntry statisticEntry = _statisticsManager.GetEntry("player.collected.dublon");
            // A first chest is one with no statistics entry or a zero total. It decides the fixed
            // 150 reward in OnComplete and whether the description is shown.
            _firstChest = statisticEntry == null || statisticEntry.Total == 0;
            _dublonActive = true;
            // The offer lasts two minutes from now. DublonTick counts down to this moment.
            _dublonTimeOut = DateTime.Now.AddMinutes(2f);
            _view.SetDublonButton(true);
            if (_firstChest)
                _view.ShowDublonDescription();
        }

        private void OnDubli()
        {
            if (_isPauseInGame)
                return;
            // Checks reachability before asking for a video. When offline, it opens the
            // no-internet popup.
            if (Application.internetReachability != NetworkReachability.NotReachable)
                _advertise.Controller.Video().Show(OnCompleteVideo);
            else
                _transitions.NoInternet.Fire("NoInternet");
        }

        private void OnCompleteVideo(Result result)
        {
            Debug.Log("Video Complete");
            // UnSuccess goes straight to the no-internet popup. Every other result is passed on as
            // a video result.
            if (result == Result.UnSuccess)
                _transitions.NoInternet.Fire("NoInternet");
            else
                OnComplete(result, AdvertiseType.Video);
        }

        /// <summary>
        /// Success rewards 150 on a first chest, otherwise Random.Range(10, 55) with int arguments,
        /// which gives 10 to 54 inclusive. The reward is added to the saved player, recorded in
        /// statistics, the item is removed, analytics are logged, and the button is hidden with a
        /// popup. Results other than Success and UnSuccess only close the dublon view.
        /// </summary>
        private void OnComplete(Result result, AdvertiseType advertise)
        {
            switch (result)
            {
                case Result.Success:
                    int dublonVal = 0;
                    if (_firstChest)
                        dublonVal = 150;
                    else
                        dublonVal = UnityEngine.Random.Range(10, 55);

                    _saveGame.GetPlayer().Dublon += dublonVal;
                    _statisticsAdd.Fire("player.collected.dublon", dublonVal);
                    _removeSpecial.Fire("Dublon");
                    _analytics.Event("special.item.dublon",
                        new Dictionary<string, object> {{"button", "click"}});
                    // The impression event name ends in "vast" for video ads and "interstitial"
                    // for any other type.
                    _analytics.Event("ad.impression." + (advertise == AdvertiseType.Video ? "vast" : "interstitial"),
                        new Dictionary<string, object> {{"ad_place", "box"}});
                    _dublonActive = false;
                    _view.SetDublonButton(false);
                    _view.ShowItemGet(new ItemAdd(UISupport.GetSprite("coins_chest_01"),
                        $"+{dublonVal} {_localization.Get("Dublon", "Name")}"));
                    break;
                case Result.UnSuccess:
                    _transitions.NoInternet.Fire("NoInternet");
                    break;
                default:
                    _view.DublonClose();
                    break;
            }
        }

        private void OnPause()
        {
            // Pause is blocked only while an activity is in use. Unlike backpack and crafting,
            // swimming and in-game pause do not block it.
            if (_isUseActivity)
                return;
            // The state is set and fired before the window opens, so observers and the view agree
            // before the transition.
            _state = ScreenState.Pause;
            _screenState.Fire(_state);
            _analytics.Event("ui.open", new Dictionary<string, object> {{"name", "pause.open"}});
            _transitions.Pause.Fire();
        }

        private void OnBackpack()
        {
            if (_isUseActivity || _isSwim || _isPauseInGame)
                return;
            _state = ScreenState.Backpack;
            _screenState.Fire(_state);
            _analytics.Event("ui.open", new Dictionary<string, object> {{"name", "backpack.open"}});
            _transitions.Backpack.Fire("InventoryInfoNEW");
        }

        /// <summary>
        /// OnCrafting() passes an empty string to this method.
        /// </summary>
        public void OnCrafting(string item)
        {
            if (_isUseActivity || _isSwim || _isPauseInGame)
                return;
            _state = ScreenState.Crafting;
            _screenState.Fire(_state);
            _analytics.Event("ui.open", new Dictionary<string, object> {{"name", "crafting.open"}});
            _transitions.Crafting.Fire(item);
        }

        public void OnCrafting()
        {
            OnCrafting(string.Empty);
        }

        /// <summary>
        /// Runs every frame. An activity that is in use is handled first and returns early.
        /// Otherwise the sorted activities are scanned for the first actual one.
        /// </summary>
        public void Step()
        {
            _view.ShowButtons(IsNeedLevelForMap(), IsNeedlevelForHome());
            DublonTick();
            // True only while a held lerp reports that it is in use.
            _isUseActivity = _currentLerp != null && _currentLerp.IsUse();
            if (_isUseActivity)
            {
                if (_state == ScreenState.None)
                    _view.SetBlink(_currentLerp.Check());
                // While the button is held, each frame calls Press and shows the returned power.
                // The first frame after release calls Release once and shows zero power.
                if (_pressed)
                {
                    var power = _currentLerp.Press();
                    _view.SetPower(power);
                    _lastPressed = true;
                }
                else if (_lastPressed)
                {
                    _currentLerp.Release();
                    _lastPressed = false;
                    _view.SetPower(0);
                }

                // When a lerp stops being actual, it is notified and dropped, and the power
                // display is reset.
                if (!_currentLerp.IsActual(_opened))
                {
                    _currentLerp.NotActual();
                    _currentLerp = null;
                    _lastPressed = false;
                    _view.SetPower(0);
                }

                return;
            }

            // The first actual activity wins. If it differs from a held lerp, that lerp is
            // notified and dropped.
            _activity = null;
            foreach (var activity in _activities)
            {
                if (!activity.IsActual(_opened))
                    continue;
                _activity = activity;
                if (_currentLerp != null && _activity != _currentLerp)
                {
                    _currentLerp.NotActual();
                    _currentLerp = null;
                }

                _view.SetAction(activity.Icon);
                if (_state == ScreenState.None)
                    _view.SetBlink(activity.Check());
                break;
            }

            // A lerp activity moves into _currentLerp and _activity is cleared. OnPress then acts
            // on the press instead of the release.
            if (_activity is IActivityLerp)
            {
                _currentLerp = (IActivityLerp) _activity;
                _activity = null;
            }
        }

        private void DublonTick()
        {
            if (!_dublonActive)
                return;

            // Ends the offer when the truncated remaining seconds reach zero. Otherwise it shows
            // minutes and seconds, for example 95 seconds left becomes "01:35".
            TimeSpan timeLeft = _dublonTimeOut - DateTime.Now;
            if ((int) timeLeft.TotalSeconds > 0)
            {
                _view.SetDublonTime(string.Format("{0:00}:{1:00}", (int) timeLeft.TotalMinutes, timeLeft.Seconds));
            }
            else
            {
                // Expiry removes the item and logs a "fail" click, the counterpart of the "click"
                // logged on success.
                _removeSpecial.Fire("Dublon");
                _analytics.Event("special.item.dublon",
                    new Dictionary<string, object> {{"button", "fail"}});
                _dublonActive = false;
                _view.SetDublonButton(false);
            }
        }

        private bool _isSwim;
        private bool _isPauseInGame;

        /// <summary>
        /// A swimming change cancels any held lerp and resets the press memory and power. The flag
        /// also blocks backpack and crafting.
        /// </summary>
        private void OnSwimming(bool isSwimming)
        {
            if (_currentLerp != null)
            {
                _currentLerp.NotActual();
                _currentLerp = null;
            }

            _isSwim = isSwimming;
            _lastPressed = false;
            _view.SetPower(0f);
        }

        private void OnAction()
        {
        }

        /// <summary>
        /// Ignored entirely during in-game pause. Pressing down acts on a held lerp, and releasing
        /// acts on the plain activity picked by the last Step.
        /// </summary>
        private void OnPress(bool press, PointerEventData eventData)
        {
            if (_isPauseInGame)
                return;
            _pressed = press;
            _view.LookTouchpad.OnActivityPresed(eventData, 0.4f);
            if (press)
            {
                if (_currentLerp != null)
                    _currentLerp.Act();
            }
            else if (_activity != null && !_isPauseInGame)
            {
                _activity.Act();
            }
        }

        private void OnHome()
        {
            _transitions.BackToRaft.Fire();
        }

        private void OnExitGame()
        {
            Debug.Log($"Current state = {_state}");
            // Exit opens only from the neutral screen state, so it is ignored while pause,
            // backpack or crafting is set.
            if (_state != ScreenState.None)
                return;
            _transitions.ExitFromGame.Fire();
        }

        /// <summary>
        /// Get-only and initialized to false, so it always reports false.
        /// </summary>
        public bool IsPaused { get; } = false;

        /// <summary>
        /// Resolves the open signal of each window from the windows controller once, at injection.
        /// NoInternet and Alert both open the same alert popup type with a string argument.
        /// </summary>
        public class Transitions
        {
            [Inject]
            public Transitions(WindowsController window)
            {
                Pause = window.Window<PauseManager>();
                Crafting = window.Window<CraftingManager, string>();
                Backpack = window.Window<BackpackManager, string>();
                NoInternet = window.Window<AlertAttentionPopupManager, string>();
                ExitFromGame = window.Window<ExitFromGameManager>();
                Alert = window.Window<AlertAttentionPopupManager, string>();
                BackToRaft = window.Window<BackToRaftPopupManager>();
            }

            public readonly OpenSignal<PauseManager> Pause;
            public readonly OpenSignal<CraftingManager, string> Crafting;
            public readonly OpenSignal<BackpackManager, string> Backpack;
            public readonly OpenSignal<AlertAttentionPopupManager, string> NoInternet;
            public readonly OpenSignal<ExitFromGameManager> ExitFromGame;
            public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;
            public readonly OpenSignal<BackToRaftPopupManager> BackToRaft;
        }
    }
}
