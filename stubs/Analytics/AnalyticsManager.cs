// Stand-in for the analytics service: each event is written to the log with its values instead of
// being sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Acme.Analytics
{
    public class AnalyticsManager
    {
        public void Event(string name, Dictionary<string, object> parameters = null)
        {
            if (parameters == null || parameters.Count == 0)
            {
                Debug.Log("[Analytics] " + name);
                return;
            }

            Debug.Log("[Analytics] " + name + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
