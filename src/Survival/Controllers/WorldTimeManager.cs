using Installers;
using Observer;
using Observer.Models;
using Save.Models;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    /// <summary>
    /// The world's clock: "WorldTime" is the time of day in seconds, wrapping at a day of 1440 s
    /// (a game minute a second), and "TotalPlayerTime" the seconds the player has played. Both
    /// are published through ObserverManager, run only while the game is not paused and are
    /// restored from the player's record.
    /// </summary>
    public class WorldTimeManager : ITickable
    {
        private const float DAY_LENGTH = 1440f;

        private Observable<float> _worldTime = new Observable<float>("WorldTime", true);
        private Observable<float> _totalPlayerTime = new Observable<float>("TotalPlayerTime", true);
        private bool _paused;

        public WorldTimeManager(ObserverManager observerManager, Pause pause)
        {
            observerManager.RegisterObservable(ref _worldTime);
            observerManager.RegisterObservable(ref _totalPlayerTime);
            pause.Listen(OnPause);
        }

        public void SetTime(PlayerJson player)
        {
            _worldTime.SetValue(player.CurrentWorldTime);
            _totalPlayerTime.SetValue(player.TotalPlayerTime);
        }

        public void Tick()
        {
            if (_paused)
            {
                return;
            }

            _worldTime.SetValue((_worldTime.Value + Time.deltaTime) % DAY_LENGTH);
            _totalPlayerTime.SetValue(_totalPlayerTime.Value + Time.deltaTime);
        }

        private void OnPause(bool paused)
        {
            _paused = paused;
        }
    }
}
