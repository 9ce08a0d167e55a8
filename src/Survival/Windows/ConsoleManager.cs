/*
 * HUD panel that shows a short message when an item is gained. The constructor subscribes to the
 * add-item signal and to language changes, and it sets the localized label right away. Each item
 * message looks up the item's data for its icon and localized name and passes them, together with
 * the count, to the view.
 */
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Acme.Localization.Signals;
using Survival.Signals;
using Survival.Views;
using Things.Models;
using UnityEngine;

namespace Survival.Windows
{
    public class ConsoleManager: IPanel, IHud
    {
        private readonly UIConsoleView _view;
        private readonly Items _db;
        private readonly LocalizationManager _localization;
        private readonly AddMessage _addMessage;
        private readonly AddItemMessage _addItemMessage;
        private readonly LocalizationSignal.OnLanguageChanged _languageChanged;
        private bool _listen;

        public ConsoleManager(UIConsoleView view, Items db, LocalizationManager localization, AddItemMessage addItemMessage, LocalizationSignal.OnLanguageChanged languageChanged)
        {
            _view = view;
            _db = db;
            _localization = localization;
            _addItemMessage = addItemMessage;
            _languageChanged = languageChanged;
            // The subscriptions are made here rather than in Listen, so messages are shown whether
            // or not the panel is listening.
            _addItemMessage.Listen(Show);
            _languageChanged.Listen(SetLable);
            SetLable();
        }

        public string Uid => "Console";
        
        private void SetLable()
        {
            _view.SetLable(_localization.Get("Console", "GainedItemFormat"));
        }

        private void Show(ThingType item, int count)
        {
            D.Log("ShowConsole");
            var data = _db.Get(item);
            // Items without a database entry are ignored without any message.
            if (data == null) return;
            
            _view.Show(data.Icon, _localization.Get(data.Uid.Uid, "Name"), count);
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        /// <summary>
        /// Empty; the panel's signal subscriptions are made once in the constructor.
        /// </summary>
        public void Listen()
        {
        }

        public void Unlisten()
        {
        }
    }
}
