/*
 * Manages an alert popup that shows a localized header, an attention label and a description
 * chosen by a string uid. Closing the view fires the back signal.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.Views.UIView;

namespace Survival.Windows
{
    public class AlertAttentionPopupManager : AbstractWindowManager, IOpen<string>, IPopUp
    {
        private readonly UIAlertAttentionPopup _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;

        public AlertAttentionPopupManager(UIAlertAttentionPopup view, OnBack onBack, LocalizationManager localization) :
            base(view)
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

        public void Open(string uid)
        {
            // The uid "NoInternetInBackPack" reuses the "NoInternet" text but calls
            // SetParent(false) on the view. Every other uid calls SetParent(true).
            if (uid == "NoInternetInBackPack")
            {
                _view.SetParent(false);
                uid = "NoInternet";
            }
            else _view.SetParent(true);

            var header = _localization.Get("Popups.Alert.Header");
            // Only the description key depends on the uid; for example, "NoInternet" reads
            // "Popups.NoInternet.Description". The header and attention keys are fixed.
            var description = _localization.Get("Popups." + uid + ".Description");
            var attention = _localization.Get("Popups.Alert.Attention");
              
            _view.Refresh(header, attention, description);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }
    }
}
