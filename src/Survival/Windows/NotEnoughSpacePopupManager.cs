/*
 * A popup shown when the backpack has no free space, offering to enlarge it for dublons.
 * Initialize caches the player model that later purchases are charged to. Show asks the settings
 * for the next size and cost, fills the view and pauses the game. The extend button resizes the
 * backpack only if the player can afford it. Every button, including extend, ends by going back
 * and unpausing.
 */
using Containers;
using Containers.Models;
using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using Save.Models;
using Survival.Controllers;
using Survival.Drag;
using Survival.Signals;
using Survival.Views.UIView;
using UnityEngine;
using Zenject;
using Installers;

namespace Survival.Windows
{
    public class NotEnoughSpacePopupManager : AbstractWindowManager, IInitializable
    {
        // VIEW
        private readonly UINotEnoughSpacePopup _view;

        // SIGNALS
        private readonly OnBack _onBack;
        private readonly Acme.Localization.Controllers.LocalizationManager _localization;
        // CONTROLLERS
        private readonly PlayerManager _playerManager;
        
        // EXTERNAL
        private readonly IStorage _inventory;
        private readonly ExtendableBackpackSettings _settings;

        private readonly ScreenStateChange _stateChange;
        
        private readonly Pause _pause;

        // CACHE
        private PlayerJson _player;
        /// <summary>
        /// Set by RefreshNext only when the backpack is below its maximum. Otherwise it keeps the
        /// previous value, which is zero before any such call.
        /// </summary>
        private int _nextCost;
        private int _nextSize;

        public NotEnoughSpacePopupManager(
            UINotEnoughSpacePopup view, 
            OnBack onBack,
            PlayerManager playerManager,
            [Inject(Id = "backpack")] IStorage inventory,
            ExtendableBackpackSettings settings,
            ScreenStateChange stateChange,
            Pause pause,
            Acme.Localization.Controllers.LocalizationManager localization
        ) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
            _playerManager = playerManager;
            _inventory = inventory;
            _settings = settings;
            _stateChange = stateChange;
            _pause = pause;
        }

        public override void Listen()
        {
            // Three of the four callbacks close the popup, and only the third extends.
            _view.Listen(OnClose, OnClose, OnExtend, OnClose);
        }

        public override void Unlisten()
        {
            _view.Unlisten();
        }

        public override void Show()
        {
            base.Show();
            // This must run before Refresh, because it updates _nextCost and decides whether the
            // view shows the full state.
            RefreshNext(out var description);
            string header = _localization.Get("Popups.NotEnoughSpace.Header");
            _view.Refresh(header, description, _nextCost);
            _pause.Fire(true);
        }

        private void OnClose()
        {
            _onBack.Fire();
            _pause.Fire(false);
        }

        private void OnExtend()
        {
            // Requires Initialize to have run, since _player is only set there. A balance equal to
            // the cost is enough.
            if (_player.Dublon >= _nextCost)
            {
                ((Storage)_inventory).Resize(_nextSize);
                _player.Dublon -= _nextCost;
                Debug.Log($"Количество дублонов : {_player.Dublon}");
            }

            // Closing happens whether or not the purchase went through.
            OnClose();
        }

        public void Initialize()
        {
            _player = _playerManager.GetPlayerJson();
        }

        private void RefreshNext(out string description)
        {
            // At or above the maximum size for "Backpack", no next step is looked up and the
            // full-inventory text is used.
            if (_inventory.Cells.Length >= _settings.MaxSize("Backpack"))
            {
                _view.InventoryFull(true);
                description = _localization.Get("Popups.NotEnoughSpace.Description");
                return;
            }

            _view.InventoryFull(false);
            description = _localization.Get("Popups.NotEnoughSpaceEx.Description");
            description = string.Format(description, 5);

            // The current cell count is passed so the settings can return the next size and its
            // price.
            _settings.Next("Backpack", _inventory.Cells.Length, out _nextSize, out _nextCost);
        }
    }
}
