/*
 * Manages a simple alert popup. Open looks up a header and a description by uid and pushes them to
 * the view, and the view's close action fires the back signal.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.Views.UIView;


namespace Survival.Windows
{
    public class AlertPopupManager : AbstractWindowManager, IOpen<string>, IPopUp
    {
        private readonly UIAlertPopup _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;
        
        public AlertPopupManager(UIAlertPopup view, OnBack onBack, LocalizationManager localization) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
        }

        public override void Listen()
        {
            _view.Listen(OnClose);
        }

        public override void Unlisten()
        {
            _view.Unlisten();
        }

        /// <summary>
        /// Adds nothing beyond the base window behaviour.
        /// </summary>
        public override void Show()
        {
            base.Show();
        }

        public void Open(string uid)
        {
            // Both keys are built from the uid, so uid "X" needs both "Popups.X.Header" and
            // "Popups.X.Description" in localization.
            var header = _localization.Get("Popups." + uid + ".Header");
            var description = _localization.Get("Popups." + uid + ".Description");
            _view.Refresh(header, description);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }
    }
}
