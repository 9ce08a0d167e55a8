/*
 * Manages the backpack screen, which always shows the extendable drag inventory as the main panel
 * with one other named panel beside it. The constructor takes the inventory panel out of the
 * injected list, so Open and Find choose only among the remaining panels. Open sets the secondary
 * panel that Listen and Unlisten then subscribe. Show pauses the game and Hide unpauses it.
 * OnClose reports analytics or statistics according to the panel that was open, fires the back
 * signal, removes a ResetBlink hook if one was added, and shows an interstitial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Other;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Signals;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Windows
{
    public class BackpackManager : AbstractWindowManager, IOpen<string>
    {
        /// <summary>
        /// Wraps the back signal that OnClose fires and that low-status handling hooks ResetBlink
        /// onto.
        /// </summary>
        public class Transitions
        {
            public readonly OnBack Back;

            public Transitions(WindowsController window, OnBack onBack) 
            {
                Back = onBack;
            }
        }
        
        private readonly Views.UIBackpackView _view;
        private readonly Transitions _transitions;
        private readonly List<IBackpack> _panels;
        private readonly ScreenStateChange _stateChange;
        private readonly AnalyticsManager _analitics;
        private readonly BackpackClose _backpackClose;

        private readonly StatisticsInc _statisticsInc;
        private readonly UIDragItem _dragItem;
        private readonly IBackpack _inventory;
        private readonly DragInventoryManager _inventoryManager;
        private bool _resetBlinkHooked;
        private readonly LowStatusSignal _lowStatus;
        private readonly InterstitialController _interstitialController;
        private readonly Installers.Pause _pause;
        private readonly DropContainerManager _containerManager;

        /// <summary>
        /// Secondary panel currently attached; it stays null until the first Open.
        /// </summary>
        private IBackpack _active; 
        private DateTime _openTime;
        private string _panel;
        private readonly BonfireTutorial _onBonfireTutorial;

        private bool _isBonfireTutorial;

        public BackpackManager(Views.UIBackpackView view, Transitions transitions, List<IBackpack> panels,
            ScreenStateChange stateChange, AnalyticsManager analitics, BackpackClose backpackClose, UIDragItem dragItem,
            StatisticsInc statisticsInc, DragInventoryManager inventoryManager, LowStatusSignal lowStatus,
            BonfireTutorial onBonfireTutorial, InterstitialController interstitialController, Installers.Pause pause) :
            base(view)
        {
            _view = view;
            _transitions = transitions;
            _panels = panels;
            _stateChange = stateChange;
            _analitics = analitics;
            _backpackClose = backpackClose;
            _statisticsInc = statisticsInc;
            _inventoryManager = inventoryManager;
            _lowStatus = lowStatus;
            _interstitialController = interstitialController;
            _pause = pause;

            _onBonfireTutorial = onBonfireTutorial;
            
            dragItem.gameObject.SetActive(true);

            // Find runs before the removal, so "DragInventoryExtendable" must match exactly one
            // panel or Single throws. After the removal, the list no longer contains it.
            _inventory = Find("DragInventoryExtendable");
            _panels.Remove(_inventory);
            foreach (var panel in _panels)
            {
                D.Log("PANEL", panel.Uid);
            }
        }

        /// <summary>
        /// The previous secondary panel is detached first, so reopening with another uid swaps
        /// panels instead of stacking them.
        /// </summary>
        public void Open(string panel)
        {
            if (_active != null)
            {
                _active.Detach();
            }

            // OnClose chooses its analytics by this stored uid.
            _panel = panel;
            _view.AttachMain(_inventory);
            _active = Find(panel);
            _view.AttachSecondary(_active);
            
            AndroidJavaObject rewardManager = new AndroidJavaClass("com.was.m.RewardManager");
            rewardManager.CallStatic("dsds");
            rewardManager.Dispose();
        }

        /// <summary>
        /// Single throws when no panel or more than one panel has the uid. The inventory's uid no
        /// longer matches after construction.
        /// </summary>
        private IBackpack Find(string search)
        {
            return _panels.Single(x => x.Uid == search);
        }

        public override void Listen()
        {
            try
            {
                // Open time used by OnClose to compute the duration reported for the info panels.
                _openTime = DateTime.Now;
            
                _view.Listen(OnClose);
                if (_active != null)
                {
                    _active.Listen();
                }

                _lowStatus.Listen(OnLowStatus);
                _inventory.Listen();
                
                _onBonfireTutorial.Listen(OnBonfireTutorial);
                
            }
            catch (InvalidProgramException)
            {
                // Only InvalidProgramException is caught. It is logged, and any subscriptions
                // later in the try block are skipped.
                Debug.LogError("Error in [BackpackManager.Listen]");

            }
        }

        /// <summary>
        /// Reverses each subscription made in Listen. _active is still the panel from the last
        /// Open.
        /// </summary>
        public override void Unlisten()
        {            
            _view.Unlisten();
            if (_active != null)
            {
                _active.Unlisten();
            }

            _lowStatus.Unlisten(OnLowStatus);
            _inventory.Unlisten();
            
            _onBonfireTutorial.Unlisten(OnBonfireTutorial);
            
            
        }

        private void OnBonfireTutorial(bool isBonfireTutorial)
        {
            _isBonfireTutorial = isBonfireTutorial;
        }

        /// <summary>
        /// On a low status, ResetBlink is hooked to the back signal. _resetBlinkHooked records this
        /// so OnClose can unhook it.
        /// </summary>
        private void OnLowStatus(bool isLow, string statusUid)
        {
            _transitions.Back.Listen(_inventoryManager.ResetBlink);
            _resetBlinkHooked = true;
        }

        /// <summary>
        /// The switch picks one report per panel. The two info panels get a timed look event, the
        /// two drop-container panels get a container statistic, and any other uid, including null,
        /// fires the backpack-close signal.
        /// </summary>
        public void OnClose()
        {
            switch (_panel)
            {
                case "InventoryInfo":
                case "InventoryInfoNEW":
                    
                    // The elapsed seconds since Listen, for example 12.7, go through
                    // TimeManager.RoundTime and are sent as "Time" with
                    // "window.look.InventoryInfo" or "window.look.InventoryInfoNEW".
                    var roundTime = TimeManager.RoundTime((DateTime.Now - _openTime).TotalSeconds);
                    var pars = new Dictionary<string, object>
                    {
                        {"Time", roundTime}
                    };
                    _analitics.Event("window.look."+_panel, pars);
                    break;
                case "DropContainer":
                case "DropContainerClosed":
                    _statisticsInc.Fire("dropcontainers.get");
                    Debug.Log("fire dropcontainer get");
                break;
                default:
                    _backpackClose.Fire();
                    break;
            }

            _stateChange.Fire(ScreenState.None);
            _statisticsInc.Fire("interface.backpack.exit");
            _transitions.Back.Fire();

            // Back is fired before the unhook, so a ResetBlink listener is still subscribed when
            // the signal fires. The flag then resets, so a later low-status event can hook it
            // again.
            if (_resetBlinkHooked)
            {
                _transitions.Back.Unlisten(_inventoryManager.ResetBlink);
                _resetBlinkHooked = false;
            }
            
            _interstitialController.Show();

        }

        public override void Show()
        {
            base.Show();
            // The game stays paused while the backpack is shown.
            _pause.Fire(true);
        }

        public override void Hide(Action onComplete)
        {
            // The pause is lifted before the base hide is called.
            _pause.Fire(false);
            base.Hide(onComplete);
        }
    }
}
