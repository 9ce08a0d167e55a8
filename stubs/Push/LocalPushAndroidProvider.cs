// Stand-in for the Android local-notification provider: no device here, so it logs every schedule
// and cancel.
using UnityEngine;

namespace Push.Local
{
    public class LocalPushAndroidProvider
    {
        /// <summary>Schedules push 'id' to show in the given number of minutes (replacing an earlier one).</summary>
        public void Schedule(int id, string title, string text, int minutes)
        {
            Debug.Log("[Push] scheduled #" + id + " in " + minutes + " min: " + title + " | " + text);
        }

        public void Cancel(int id)
        {
            Debug.Log("[Push] cancelled #" + id);
        }
    }
}
