/*
 * Runs persistent countdown timers that survive scene loads and are saved through the injected
 * data service after every change. Timers are kept as start-tick and length-in-ticks pairs. Update
 * fires the end event for each expired timer and drops it. The pause signal freezes timers created
 * with pause support by stamping a pause tick, and on resume shifts their start forward by the
 * paused span. Load must run before Update or OnPause touch the list, which the Unity Start
 * callback arranges.
 */
using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Acme.Utils;
using Installers;
using UnityEngine;
using Zenject;

namespace Acme.Utils
{
    public class GameTimer : MonoBehaviour
    {
        [Inject] private IDataService _dataService;
        [Inject] private Pause _onPause;
        [Inject] private EndGameTimer _endGameTimer;
        [Serializable]
        private class GameTimers
        {
            public List<GameTime> Timers = new List<GameTime>();
        }

        [Serializable]
        private class GameTime
        {
            public int Id;
            /// <summary>
            /// Holds the length in ticks, not seconds, as set by the public Start method.
            /// </summary>
            public long Seconds;
            public bool WithPause;
            public long StartTime;
            /// <summary>
            /// Zero means not paused, and Update and GetRemainingTime both rely on this.
            /// </summary>
            public long PauseTime;

            public GameTime(long seconds, bool withPause)
            {
                Seconds = seconds;
                WithPause = withPause;
                StartTime = GetTicksNow();
            }

            private long GetTicksNow()
            {
                return DateTime.Now.Ticks;
            }
        }
        
        private const string SAVE_KEY = "gametimers.timersforsave";
        private GameTimers _timers;

        private void Start()
        {
            // Loading first lets Update iterate the list from its first frame.
            Load();
            DontDestroyOnLoad(this);
            _onPause.Listen(OnPause);
        }

        /// <summary>
        /// Loads lazily so that timers can be created before the Unity Start callback has run.
        /// </summary>
        public int Start(float seconds, bool withPause = true)
        {
            if (_timers == null || _timers.Timers == null)
            {
                Load();
            }
            Debug.Log("Create timer with length " + seconds);
            // Converts to ticks at 10,000,000 per second, so 1.5 seconds gives 15,000,000.
            long ticks = (long)Mathf.Round(seconds * TimeSpan.TicksPerSecond); 
            // The new id is one above the largest existing id, so ids 1 and 4 give 5, and an empty
            // list gives 1.
            int newId = 1;
            foreach (GameTime existing in _timers.Timers)
            {
                if (existing.Id >= newId)
                {
                    newId = existing.Id + 1;
                }
            }
            _timers.Timers.Add(new GameTime(ticks, withPause));
            _timers.Timers[_timers.Timers.Count - 1].Id = newId;
            Save();
            return _timers.Timers[_timers.Timers.Count - 1].Id;
        }

        public float GetRemainingTime(int id)
        {
            Debug.Log("Find id=" + id + " ," + "timer count= " + _timers.Timers.Count);
            for (int i = 0; i < _timers.Timers.Count; i++)
            {
                Debug.Log("в списке=" + _timers.Timers[i].Id);
            }
            // An unknown id gives null here, IndexOf returns -1, and the method returns 0.
            GameTime gameTime = _timers.Timers.Find(x => x.Id == id);

            int result = _timers.Timers.IndexOf(gameTime);
            Debug.Log("Found = " + result);
            if (result == -1)
            {
                return 0;
            }
            
            Debug.Log("StartTime=" + gameTime.StartTime + ", " + "Seconds=" + gameTime.Seconds + ","+ "real=" + GetTicksNow());
            
            // A paused timer measures against its pause tick, so the value stays frozen. For
            // example, start 0, length 50,000,000 and now 20,000,000 give 3. Integer division
            // truncates to whole seconds.
            return (gameTime.StartTime + gameTime.Seconds - (gameTime.PauseTime != 0 ? gameTime.PauseTime : GetTicksNow()))/TimeSpan.TicksPerSecond;
        }

        private void Update()
        {
            if (_timers.Timers.Count == 0)
            {
                return;
            }
            for (int i = 0; i >= 0  && i < _timers.Timers.Count; i++)
            {
                // Skips only pausable timers that are currently paused.
                if ((_timers.Timers[i].WithPause && _timers.Timers[i].PauseTime == 0) || !_timers.Timers[i].WithPause)
                {
                    if (_timers.Timers[i].StartTime + _timers.Timers[i].Seconds < GetTicksNow())
                    {
                        _endGameTimer.Fire(_timers.Timers[i].Id);
                        Debug.Log("timer end = " + _timers.Timers[i].Id + ","+_timers.Timers[i].Seconds);
                        // Stepping the index back after RemoveAt keeps the next timer from being
                        // skipped.
                        _timers.Timers.RemoveAt(i);
                        i--;
                    
                        Save();    
                    }
                }
                
                
            }
            
        }
        
        public void StopTimer(int timerId)
        {
            if (_timers.Timers.Count == 0)
            {
                return;
            }

            // Unknown ids are ignored without saving.
            int index = _timers.Timers.FindIndex(x => x.Id == timerId);
            if (index != -1)
            {
                _timers.Timers.RemoveAt(index);
                Save();   
            }
        }

        private long GetTicksNow()
        {
            return DateTime.Now.Ticks;
        }

        private void OnPause(bool isPause)
        {
            Debug.Log("ispause=" + isPause);
            if (isPause)
            {
                foreach (GameTime gameTime in _timers.Timers)
                {
                    if (gameTime.WithPause)
                    {
                        gameTime.PauseTime = GetTicksNow();
                    }
                }
                Save();
            }
            else
            {
                foreach (GameTime gameTime in _timers.Timers)
                {
                    if (gameTime.WithPause && gameTime.PauseTime !=0)
                    {
                        // Shifts the start by the paused span. For example, start 0, length 100,
                        // paused at 30 and resumed at 50 gives start 20, so the timer ends at 120.
                        gameTime.StartTime = gameTime.StartTime + (GetTicksNow() - gameTime.PauseTime);
                        gameTime.PauseTime = 0;
                    }
                }
                Save();
            }

        }

        private void Save()
        {
            _dataService.SetObject(SAVE_KEY, _timers);
            
        }

        private void Load()
        {
            Debug.Log("try load");
            // Resets to an empty collection first, so a missing key leaves no timers rather than
            // null.
            _timers = new GameTimers();
            
            if (_dataService.Has(SAVE_KEY) == false)
            {
                Debug.Log("load failed");
                return;
            }

            _timers = _dataService.GetObject<GameTimers>(SAVE_KEY);

            if (_timers.Timers == null)
            {
                Debug.Log("load empty");
                _timers = new GameTimers();
            }

            Debug.Log("load count=" + _timers.Timers.Count);
        }
        
    }
}
