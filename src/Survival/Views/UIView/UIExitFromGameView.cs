/*
 * Window that confirms leaving the game: close, cancel and exit each run their caller's callback,
 * and QuitGame ends the application.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Asks whether to leave the game: close and cancel dismiss, exit quits.
    /// </summary>
    public class UIExitFromGameView : AbstractPanel
    {
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _cancel;
        [SerializeField] private UISimpleButton _exit;

        public void Listen(Action onClose, Action onCancel, Action onExit)
        {
            _close.Listen(onClose);
            _cancel.Listen(onCancel);
            _exit.Listen(onExit);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _cancel.Unlisten();
            _exit.Unlisten();
        }

        /// <summary>
        /// The exit button alone does not quit; quitting happens only when this is called, and
        /// Application.Quit is ignored in the Unity editor.
        /// </summary>
        public void QuitGame()
        {
            Application.Quit();
        }
    }
}
