/*
 * Map location for the raft that starts a play session. Listen wires the button and labels it
 * StartNewGame on a first launch or Resume otherwise. A press logs the map viewing time and a
 * session start, then loads the Game scene. The other members forward to the view bound under the
 * Raft id.
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using LoadLevelManager;
using Other;
using Save.Models;
using Statistics;
using UnityEngine;
using Zenject;

namespace Survival.Map
{
    public class RaftLocationController : IPanel, ILocation
    {
        private readonly LocationView _view;
        private readonly LevelManager _levelManager;
        private readonly AnalyticsManager _analitics;
        private readonly StatisticsManager _statistics;

        public RaftLocationController([Inject(Id = "Raft")] LocationView view, 
            LevelManager levelManager, AnalyticsManager analitics, StatisticsManager statistics)
        {
            _view = view;
            _levelManager = levelManager;
            _analitics = analitics;
            _statistics = statistics;
        }

        public string Uid => "Raft";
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

            // The label needs the view to be a RaftLocationView, and the cast below throws
            // otherwise.
            string buttonUid = GetButtonUid();

            ((RaftLocationView)_view).SetButtonName(buttonUid);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        public Vector3 GetPosition()
        {
           return _view.GetPosition();
        }

        private string GetButtonUid()
        {
            // StartNewGame only when the local launch count is 0 and no global launch entry
            // exists. Every other case gives Resume.
            if (_statistics.Get("player.gameLaunch") == 0 )
            {
                if (_statistics.GetGlobalEntry("player.gameLaunch") == null)
                {
                    return "StartNewGame";
                }
                return "Resume";
            }

            return "Resume";
        }

        public void OnButton()
        {
            //ANALITIX
            string result = TimeManager.CloseWindow();
            // Both events are sent before LoadScene starts the Game scene.
            _analitics.Event("window.look.Map", new()
            {
                {"Time", result}
            });
            _analitics.Event("game.session.start.playbutton");

            //LOCATION
            _levelManager.LoadScene("Game");
        }

        public void SetState(bool state)
        {
            _view.SetState(state);
        }
    }
}
