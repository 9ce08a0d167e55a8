/*
 * Stores items announced by the AddItem signal in the backpack stack container. Initialize
 * subscribes to the signal. For each uid and count, a successful Put fires the add-item message,
 * and a failed Put fires a timer-type BackpackNotEnoughSpace event message instead.
 */
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Containers.Controllers;
using Escape.Signals;
using Survival.Signals;
using Survival.Views.UIView;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class InventoryObserver : IInitializable
    {
        private readonly AnalyticsManager _analytics;
        private readonly StackContainer _container;
        private readonly AddItemMessage _addMessage;
        private readonly Signals.AddItem _addItem;
        private readonly Transitions _transitions;
        private readonly UINotEnoughSpacePopup _notEnoughSpacePopup;
        private readonly EventMessage _eventMessage;

        public InventoryObserver(AnalyticsManager analytics, StackContainer container,
            AddItemMessage addMessage, Signals.AddItem addItem, Transitions transitions, UINotEnoughSpacePopup notEnoughSpacePopup, EventMessage eventMessage)
        {
            _analytics = analytics;
            _container = container;
            _addMessage = addMessage;
            _addItem = addItem;
            _eventMessage = eventMessage;
            _transitions = transitions;
            _notEnoughSpacePopup = notEnoughSpacePopup;
        }

        public void Initialize()
        {
            _addItem.Listen(OnAddItem);
        }

        private void OnAddItem(string uid, int count)
        {
            // A ThingType is built from the uid for the Put and again for the message; nothing is
            // retried when the container refuses.
            if (_container.Put(new ThingType(uid), count))
            {
                _addMessage.Fire(new ThingType(uid), count);
            }
            else
            {
                _eventMessage.Fire("BackpackNotEnoughSpace", EventMessageType.Timer);
            }
        }
        

        /// <summary>
        /// Exposes the open signal for the not-enough-space popup, resolved from the windows
        /// controller.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<NotEnoughSpacePopupManager> NotEnoughSpace;

            public Transitions(WindowsController window)
            {
                NotEnoughSpace = window.Window<NotEnoughSpacePopupManager>();
            }
        }
    }
}
