/*
 * An exit confirmation popup that pauses the game while shown. Two of the view's buttons resume
 * play and hide it. The third hides it, saves the player and quits.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Installers;
using Survival.Controllers;
using Survival.Views.UIView;

namespace Survival.Windows
{
    public class ExitFromGameManagerForMap : AbstractWindowManager, IPopUp
    {
        private readonly UIExitFromGameView _view;
        private readonly PlayerManager _playerManager;
        private readonly Pause _pause;

        public ExitFromGameManagerForMap(
            UIExitFromGameView view,
            PlayerManager playerManager,
            Pause pause)
            : base(view)
        {
            _view = view;
            _playerManager = playerManager;
            _pause = pause;
        }

        public override void Listen()
        {
            // The first two callbacks both resume, and the third saves and quits.
            _view.Listen(OnClose, OnClose, OnBack);
        }

        public override void Show()
        {
            base.Show();
            _pause.Fire(true);
        }

        private void OnClose()
        {
            _pause.Fire(false);
            // The pause is lifted before hiding, undoing the pause from Show.
            base.Hide();
        }

        private void OnBack()
        {
            base.Hide();
            // Saving happens before QuitGame so progress is written while the app is still
            // running. The pause is not lifted because the game is exiting.
            _playerManager.Save();
            _view.QuitGame();
        }
    }
}
