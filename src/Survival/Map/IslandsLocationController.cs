/*
 * Map location for the islands. The controller reports the Uid "Islands", takes the LocationView
 * bound under that same id, and forwards attach, detach, listening, position and active state to
 * it. Listen wires OnButton as the view's click handler, and OnButton's empty body means a click
 * does nothing.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using UnityEngine;
using Zenject;

namespace Survival.Map
{
    public class IslandsLocationController : IPanel, ILocation
    {
        private readonly LocationView _view;

        public IslandsLocationController([Inject(Id = "Islands")] LocationView view)
        {
            _view = view;
        }

        public string Uid => "Islands";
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
            _view.Listen(OnButton);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        public Vector3 GetPosition()
        {
            return _view.GetPosition();
        }

        public void OnButton()
        {
        }

        public void SetState(bool state)
        {
            _view.SetState(state);
        }
    }
}
