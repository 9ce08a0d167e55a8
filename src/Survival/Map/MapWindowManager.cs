using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Joys;
using LoadLevelManager.Signals;
using Survival.Controllers;
using Survival.MapEvents;
using Survival.Windows;

namespace Survival.Map
{
    /// <summary>
    /// The Map scene's first window: it puts the five locations on the map and the panel of the
    /// first island event beside them, its touchpad pans the map, and its
    /// quit button opens the exit pop-up. A misclick hides the event panel; coming back to this
    /// window (after the reward window) shows the panel again with its new state.
    /// </summary>
    public class MapWindowManager : AbstractWindowManager
    {
        private static readonly string[] LocationUids = { "Raft", "House", "Islands", "Temple", "BoatIsland" };

        private readonly MapView _view;
        private readonly LocationFactory _locations;
        private readonly IslandsManager _islands;
        private readonly EventPanelManager _eventPanel;
        private readonly LocationEventsSetting _events;
        private readonly MapSignals.Misclick _misclick;
        private readonly JoysPlayer _joys;
        private readonly OpenSignal<ExitFromGameManagerForMap> _exit;
        private readonly PlayerManager _player;
        private readonly UnloadLevel _unloadLevel;

        public MapWindowManager(MapView view, LocationFactory locations, IslandsManager islands,
            EventPanelManager eventPanel, LocationEventsSetting events, MapSignals.Misclick misclick,
            JoysPlayerSettings joys, WindowsController windows, PlayerManager player, UnloadLevel unloadLevel) : base(view)
        {
            _player = player;
            _unloadLevel = unloadLevel;
            // What the map changed on the player (dublons paid for an event) is saved when the
            // map is left for another scene.
            _unloadLevel.Listen(OnUnloadLevel);
            _exit = windows.Window<ExitFromGameManagerForMap>();
            _joys = joys.Joys;
            _view = view;
            _locations = locations;
            _islands = islands;
            _eventPanel = eventPanel;
            _events = events;
            _misclick = misclick;
        }

        public override void Show()
        {
            base.Show();

            if (_locations.GetLocations().Count == 0)
            {
                foreach (var uid in LocationUids)
                {
                    _locations.Create(uid).Attach(_view.transform);
                }
                _islands.Attach(_view.transform);
                _eventPanel.Attach(_view.transform);
            }

            foreach (var location in _locations.GetLocations())
            {
                location.SetState(true);
            }

            if (_events.Events.Count > 0)
            {
                _eventPanel.Open(_events.Events.First().Uid);
            }
        }

        public override void Listen()
        {
            foreach (var location in _locations.GetLocations())
            {
                location.Listen();
            }
            _islands.Listen();
            _eventPanel.Listen();
            _misclick.Listen(OnMisclick);
            _view.Listen(_joys, OnQuit);
        }

        public override void Unlisten()
        {
            foreach (var location in _locations.GetLocations())
            {
                location.Unlisten();
            }
            _islands.Unlisten();
            _eventPanel.Unlisten();
            _misclick.Unlisten(OnMisclick);
            _view.Unlisten();
        }

        private void OnUnloadLevel()
        {
            _unloadLevel.Unlisten(OnUnloadLevel);
            _player.Save();
        }

        private void OnQuit()
        {
            _exit.Fire();
        }

        private void OnMisclick()
        {
            _eventPanel.Hide();
        }
    }
}
