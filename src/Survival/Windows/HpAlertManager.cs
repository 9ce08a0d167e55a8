/*
 * A low-health alert that pauses the game and shows the player's health as a whole percentage.
 * Closing fires back and unpauses. The inventory button closes the alert first, then sets the
 * screen state to Backpack, logs an analytics event and opens the backpack window with the
 * "InventoryInfo" key.
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Installers;
using Observer.Models;
using Survival.Models;
using Survival.Signals;
using Survival.Views.UIView;
using Zenject;

namespace Survival.Windows
{
    public class HpAlertManager : AbstractWindowManager
    {
        // VIEW
        private readonly UIHpAlertView _view;

        // SIGNAL
        private readonly OnBack _onBack;
        private readonly PlayerStatus _status;
        private readonly Pause _onPause;
        private readonly Transitions _transitions;
        private readonly ScreenStateChange _screenState;
        private readonly AnalyticsManager _analytics;
        
        /// <summary>
        /// Wraps the screen state in a named observable so that writes through _state go through
        /// SetValue instead of a plain field.
        /// </summary>
        private Observable<ScreenState> _observableScreenState = new ("ScreenState", true);
        
        private ScreenState _state
        {
            get => _observableScreenState.Value;
            set => _observableScreenState.SetValue(value);
        }

        public HpAlertManager(
            UIHpAlertView view,
            OnBack onBack,
            PlayerStatus status,
            Pause onPause,
            Transitions transitions,
            ScreenStateChange screenState,
            AnalyticsManager analytics
        ) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _status = status;
            _onPause = onPause;
            _transitions = transitions;
            _screenState = screenState;
            _analytics = analytics;
        }

        public override void Listen()
        {
            _view.Listen(OnClose, OnInventory);
        }
        
        private void OnClose()
        {
            _onBack.Fire();
            _onPause.Fire(false);
        }

        private void OnInventory()
        {
            // Closing first pops this alert and unpauses before the backpack opens.
            OnClose();
            _state = ScreenState.Backpack;
            _screenState.Fire(_state);
            _analytics.Event(
                "ui.open", 
                new()
                {
                    { "name", "backpack.open" }
                }
            );
            _transitions.Backpack.Fire("InventoryInfo");
        }
        
        public override void Show()
        {
            // A normalized value of 0.374 becomes 37, because the int cast truncates rather than
            // rounds.
            var health = (int)(_status.Health.Normalized() * 100f); 
            _view.SetHp(health);
            // The pause is fired before the base Show makes the window visible.
            _onPause.Fire(true);
            base.Show();
        }
        
        public class Transitions
        {
            public readonly OpenSignal<BackpackManager, string> Backpack;

            public Transitions(WindowsController window)
            {
                Backpack = window.Window<BackpackManager, string>();
            }
        }
    }
}
