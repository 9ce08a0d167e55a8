/*
 * Runs a quit-confirmation pop-up: showing it opens a top banner ad and fires the pause signal
 * with true. Two of the view's callbacks dismiss it and the third saves the player and quits.
 */
using Installers;
using Survival.Controllers;
using Survival.Views.UIView;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Zenject;

namespace Survival.Windows
{
    public class ExitFromGameManager : AbstractWindowManager, IPopUp
    {
        private readonly UIExitFromGameView _view;
        private readonly PlayerManager _playerManager;
        private readonly OnBack _onBack;
        private readonly AdvertiseManager _advertise;
        private readonly Pause _pause;

        public ExitFromGameManager(UIExitFromGameView view, PlayerManager playerManager, OnBack onBack,
            AdvertiseManager advertise, Pause pause) : base(view)
        {
            _view = view;
            _playerManager = playerManager;
            _onBack = onBack;
            _advertise = advertise;
            _pause = pause;
        }

        public override void Listen()
        {
            // The first two callbacks both route to OnClose, so either one dismisses the pop-up.
            _view.Listen(OnClose, OnClose, OnBack);
        }

        public override void Show()
        {
            base.Show();

            _advertise.Controller.Banner().Show(BannerPosition.Top, 5);
            _pause.Fire(true);
        }

        private void OnClose()
        {
            // Undoes Show in reverse order, unpausing and then hiding the banner, before
            // signalling back.
            _pause.Fire(false);
            _advertise.Controller.Banner().Hide();
            _onBack.Fire();
        }

        private void OnBack()
        {
            // Saving runs before QuitGame so player data is written before the view quits.
            _playerManager.Save();
            _view.QuitGame();
        }
    }
}
