using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Localization.Controllers;
using Advertising;
using Advertising.Enums;
using LoadLevelManager;
using Save.Models;
using Survival.GameOver;
using Zenject;

namespace Survival.Windows
{
    /// <summary>
    /// Respawn choice for a dead player. Either choice keeps the death flag and records how the
    /// player comes back, then loads the Game scene, where SaveGameManager respawns the player:
    /// a video respawn gives the gear back, a plain one does not. A failed video changes nothing.
    /// </summary>
    public class RespawnWindowManager : AbstractWindowManager
    {
        private const string PlayerKey = "Player.Data";

        private readonly RespawnWindowView _view;
        private readonly Transitions _transitions;
        private readonly IDataService _dataService;
        private readonly LocalizationManager _localization;
        private readonly AdvertiseManager _advertise;
        private readonly LevelManager _levelManager;

        public RespawnWindowManager(RespawnWindowView view,
            Transitions transitions,
            IDataService dataService,
            LocalizationManager localization,
            AdvertiseManager advertise,
            LevelManager levelManager) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _dataService = dataService;
            _localization = localization;
            _advertise = advertise;
            _levelManager = levelManager;
        }

        public override void Show()
        {
            _view.SetTexts(
                _localization.Get("GameOver", "Respawn"),
                _localization.Get("GameOver", "RespawnVideo"),
                _localization.Get("GameOver", "RespawnFree"));
            base.Show();
        }

        public override void Listen()
        {
            _view.Listen(OnVideo, OnRespawn);
        }

        public override void Unlisten()
        {
            _view.Unlisten();
        }

        private void OnVideo()
        {
            _advertise.Controller.Video().Show(OnVideoShown);
        }

        private void OnVideoShown(Result result)
        {
            if (result != Result.Success)
                return;

            Respawn(RespawnType.Video);
        }

        private void OnRespawn()
        {
            Respawn(RespawnType.Free);
        }

        private void Respawn(RespawnType type)
        {
            // Unlisten first, so a second press cannot load the scene twice.
            _view.Unlisten();

            var player = _dataService.GetObject<PlayerJson>(PlayerKey);
            if (player != null)
            {
                player.RespawnType = type;
                _dataService.SetObject(PlayerKey, player);
                _dataService.Save();
            }

            _levelManager.LoadScene("Game");
        }

        /// <summary>
        /// Built by Zenject; the respawn window leads out of the scene, not to another window.
        /// </summary>
        public class Transitions
        {
            [Inject]
            public Transitions(WindowsController window)
            {
            }
        }
    }
}
