// Stand-in for the Android local-notification provider: no device here, so it keeps what is
// scheduled and logs every schedule and cancel.
using System.Collections.Generic;
using UnityEngine;

namespace Push.Local
{
    public class LocalPushAndroidProvider
    {
        private readonly HashSet<int> _scheduled = new HashSet<int>();

        /// <summary>Schedules push 'id' to show in the given number of minutes (replacing an earlier one).</summary>
        public void Schedule(int id, string title, string text, int minutes)
        {
            _scheduled.Add(id);
            Debug.Log("[Push] scheduled #" + id + " in " + minutes + " min: " + title + " | " + text);
        }

        public void Cancel(int id)
        {
            _scheduled.Remove(id);
            Debug.Log("[Push] cancelled #" + id);
        }
    }
}
