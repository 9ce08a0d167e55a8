using System;
using System.Collections.Generic;

namespace Survival.MapEvents
{
    /// <summary>
    /// One paid island event: its price in dublons, its length in seconds and the item uids it
    /// rewards. StartTime is its running state, set by MapEventsManager: 0 while not started,
    /// else the UTC ticks at which it started.
    /// </summary>
    [Serializable]
    public class EventData
    {
        public string Uid;
        public int DublonPrice;
        public float EndTime;
        public List<string> Rewards = new List<string>();

        [NonSerialized] public long StartTime;

        public bool IsStarted => StartTime != 0;

        /// <summary>
        /// Seconds until the event ends, 0 once it has ended, EndTime before it starts.
        /// </summary>
        public float GetRemainingTime()
        {
            if (!IsStarted)
                return EndTime;
            var passed = (float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - StartTime).TotalSeconds;
            return Math.Max(0f, EndTime - passed);
        }

        public bool IsFinished => IsStarted && GetRemainingTime() <= 0f;
    }
}
