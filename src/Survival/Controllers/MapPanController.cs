/*
 * Each frame passes the joystick pitch and yaw values to the map pan view as an x/z vector,
 * together with the dummy's transform. Tick only forwards to Step, and the controller never
 * reports itself paused.
 */
using Acme.Joys;
using Survival.Map;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class MapPanController : ITickable
    {
        private readonly JoysPlayer _player;
        private readonly Dummy _dummy;
        private readonly MapPanView _view;
        
        public MapPanController(MapPanView view, JoysPlayerSettings playerSettings, Dummy dummy)
        {
            _view = view;
            _player = playerSettings.Joys;
            _dummy = dummy;
        }
        
        public bool IsPaused { get { return false; } }

        public void Step()
        {
            _view.Move(new Vector3(_player.Pitch.Value,0,_player.Yaw.Value), _dummy.transform);
        }

        public void Tick()
        {
            Step();
        }
    }
}
