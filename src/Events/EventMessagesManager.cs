using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Survival;
using Survival.Signals;
using UnityEngine;

namespace Events
{
    /// <summary>
    /// Puts game events on the HUD: Timer and Status messages for a few seconds, an Increase
    /// message until its Decrease (e.g. "Swimming" while in the water). Finish events are tutorial
    /// progress and are not shown. A message is a localization key under "Events", optionally
    /// followed by '.' and a literal tail: "ThirstUp. + 5" reads as Events.ThirstUp + " + 5".
    /// </summary>
    public class EventMessagesManager : IPanel, IHud
    {
        private readonly UIEventMessagesView _view;
        private readonly EventMessage _eventMessage;
        private readonly LocalizationManager _localization;
        private string _lasting;

        public EventMessagesManager(UIEventMessagesView view, EventMessage eventMessage,
            LocalizationManager localization)
        {
            _view = view;
            _eventMessage = eventMessage;
            _localization = localization;
            // Subscribed here, like the console, so events that come while another window is
            // open are shown too.
            _eventMessage.Listen(OnEvent);
        }

        public string Uid => "EventMessages";

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
        }

        public void Unlisten()
        {
        }

        private void OnEvent(string message, EventMessageType type)
        {
            switch (type)
            {
                case EventMessageType.Timer:
                case EventMessageType.Status:
                    _view.Show(Text(message));
                    break;
                case EventMessageType.Increase:
                    _lasting = message;
                    _view.ShowLasting(Text(message));
                    break;
                case EventMessageType.Decrease:
                    if (_lasting == message)
                    {
                        _lasting = null;
                        _view.HideLasting();
                    }
                    break;
            }
        }

        private string Text(string message)
        {
            var dot = message.IndexOf('.');
            if (dot < 0)
                return _localization.Get("Events", message);
            return _localization.Get("Events", message.Substring(0, dot)) + message.Substring(dot + 1);
        }
    }
}
