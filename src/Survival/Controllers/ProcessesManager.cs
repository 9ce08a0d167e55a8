/*
 * Tracks how many processes are running against a slot limit and saves that state through the data
 * service under one key. StartProcess refuses once Count reaches Max, and RemoveProcess stops at
 * zero. BuyProcess adds a slot, up to MAX_FINISH, and starts a BUY_TIMER game timer whose id is
 * stored. When the end-game timer signal reports that id, the slot is taken back, but never below
 * MAX_START. Every change is saved at once, and Load falls back to fresh data when nothing usable
 * is stored.
 */
using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Installers;
using Survival.Signals;
using UnityEngine;

namespace Survival.Controllers
{
    public class ProcessesManager
    {
        private const int MAX_START = 3;
        private const int MAX_FINISH = 6;
        private const int BUY_TIMER = 86400;
        private const string SAVE_CURRENT = "data.processes";
        
        private readonly IDataService _dataService;
        private readonly Acme.Utils.GameTimer _gameTimer;
        private readonly EndGameTimer _endGameTimer;
        
        private Data _data;

        public ProcessesManager(IDataService dataService, Acme.Utils.GameTimer gameTimer, Installers.EndGameTimer endGameTimer)
        {
            _dataService = dataService;
            _gameTimer = gameTimer;
            _endGameTimer = endGameTimer;

            Load();
            
            _endGameTimer.Listen(OnEndTimer);
        }

        public bool IsLimit()
        {
            // Count can exceed Max after a bought slot expires, and this still reports the limit
            // as reached.
            return _data.Count >= _data.Max;
        }

        public bool StartProcess()
        {
            if (IsLimit())
            {
                return false;
            }
            
            _data.Count++;
            
            Save();
            
            return true;
        }

        public void RemoveProcess()
        {
            if (_data.Count == 0)
            {
                return;
            }
            
            _data.Count--;
            Save();
        }

        public bool BuyProcess()
        {
            // With MAX_START 3 and MAX_FINISH 6, at most three slots can be bought while earlier
            // purchases are still active.
            if (_data.Max >= MAX_FINISH)
            {
                return false;
            }
            
            _data.Max++;
            var id = _gameTimer.Start(BUY_TIMER, false);
            _data.TimerIds.Add(id);
            
            Save();
            
            return true;
        }

        public int GetCurrent()
        {
            return _data.Count;
        }
        
        public int GetMax()
        {
            return _data.Max;
        }

        public int GetMaxFinish()
        {
            return MAX_FINISH;
        }

        private void OnEndTimer(int id)
        {
            // Only ids started by this manager are handled; other timers pass through without
            // effect.
            for (var i = 0; i < _data.TimerIds.Count; i++)
            {
                if (_data.TimerIds[i] == id)
                {
                    if (_data.Max > MAX_START)
                    {
                        _data.Max--;
                    }
                    
                    _data.TimerIds.RemoveAt(i);
                    
                    Save();
                    
                    return;
                }
            }
        }
        
        private void Save()
        {
            if (_data == null)
            {
                return;
            }
            _dataService.SetObject(SAVE_CURRENT, _data);
            _dataService.Save();
            Debug.Log($"[{nameof(ProcessesManager)}] processes = {_data.Count}");
        }

        private void Load()
        {
            if (_dataService.Has(SAVE_CURRENT))
            {
                // A stored value that deserializes to null also falls through to the defaults.
                _data = _dataService.GetObject<Data>(SAVE_CURRENT);
                if (_data != null)
                {
                    return;
                }
            }

            _data = new Data();
        }

        [Serializable]
        private class Data
        {
            public int Max;
            public int Count;
            /// <summary>
            /// Ids of the active purchase timers, one per bought slot.
            /// </summary>
            public List<int> TimerIds;

            public Data()
            {
                Count = 0;
                Max = MAX_START;
                TimerIds = new List<int>();
            }
        }
    }
}
