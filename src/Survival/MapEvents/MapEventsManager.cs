using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;

namespace Survival.MapEvents
{
    /// <summary>
    /// Runs the island events: one at a time is started, runs for its EndTime on the real clock
    /// (also while the game is closed), can be finished early, and is finished for good when its
    /// rewards are taken. The running state is kept in the data service.
    /// </summary>
    public class MapEventsManager
    {
        private const string SaveKey = "MapEvents.Data";

        [Serializable]
        private class SavedEvents
        {
            public List<SavedEvent> Events = new List<SavedEvent>();
        }

        [Serializable]
        private class SavedEvent
        {
            public string Uid;
            public long StartTime;
        }

        private readonly LocationEventsSetting _setting;
        private readonly IDataService _dataService;

        public MapEventsManager(LocationEventsSetting setting, IDataService dataService)
        {
            _setting = setting;
            _dataService = dataService;
            Load();
        }

        /// <summary>
        /// Single throws for an unknown uid.
        /// </summary>
        public EventData GetEvent(string uid)
        {
            return _setting.Events.Single(x => x.Uid == uid);
        }

        /// <summary>
        /// True while any event is running or waits for its rewards to be taken.
        /// </summary>
        public bool IsEventStarted()
        {
            return _setting.Events.Any(x => x.IsStarted);
        }

        public void StartEvent(string uid)
        {
            GetEvent(uid).StartTime = DateTime.UtcNow.Ticks;
            Save();
        }

        /// <summary>
        /// Moves the start back by the event's length, so it has ended now.
        /// </summary>
        public void QuickFinishEvent(string uid)
        {
            var data = GetEvent(uid);
            data.StartTime = DateTime.UtcNow.Ticks - TimeSpan.FromSeconds(data.EndTime).Ticks - 1;
            Save();
        }

        public void FinishEvent(string uid)
        {
            GetEvent(uid).StartTime = 0;
            Save();
        }

        /// <summary>
        /// A new game: no event is running.
        /// </summary>
        public void Clear()
        {
            foreach (var data in _setting.Events)
            {
                data.StartTime = 0;
            }
            Save();
        }

        /// <summary>
        /// A roll in 0 .. MaxRandomAmount, both ends included.
        /// </summary>
        public int GetRandomAmount()
        {
            return UnityEngine.Random.Range(0, _setting.MaxRandomAmount + 1);
        }

        private void Load()
        {
            var saved = _dataService.GetObject<SavedEvents>(SaveKey);
            foreach (var data in _setting.Events)
            {
                var entry = saved?.Events.FirstOrDefault(x => x.Uid == data.Uid);
                data.StartTime = entry != null ? entry.StartTime : 0;
            }
        }

        private void Save()
        {
            var saved = new SavedEvents();
            foreach (var data in _setting.Events.Where(x => x.IsStarted))
            {
                saved.Events.Add(new SavedEvent { Uid = data.Uid, StartTime = data.StartTime });
            }
            _dataService.SetObject(SaveKey, saved);
            _dataService.Save();
        }
    }
}
