/*
 * Window manager for the updates announcement: Listen fills the view with the localized
 * Announce.Updates text and wires its close button, and closing fires the OnBack signal.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;

namespace Survival.Windows
{
    /// <summary>
    /// Announces the updates of this version; closing goes back.
    /// </summary>
    public class UpdatesAnnounceManager : AbstractWindowManager
    {
        private readonly UIUpdatesAnnounceView _view;
        private readonly LocalizationManager _localization;
        private readonly OnBack _onBack;

        public UpdatesAnnounceManager(UIUpdatesAnnounceView view, LocalizationManager localization, OnBack onBack) : base(view)
        {
            _view = view;
            _localization = localization;
            _onBack = onBack;
        }

        public override void Listen()
        {
            _view.Listen(_localization.Get("Announce.Updates"), OnClose);
        }

        public override void Unlisten()
        {
            _view.Unlisten();
        }

        /// <summary>
        /// Closing only fires the signal; leaving the window is up to whatever handles OnBack.
        /// </summary>
        private void OnClose()
        {
            _onBack.Fire();
        }
    }
}
