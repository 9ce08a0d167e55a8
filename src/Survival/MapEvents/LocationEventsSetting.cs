using System.Collections.Generic;
using UnityEngine;

namespace Survival.MapEvents
{
    /// <summary>
    /// The island events on offer and the spread of their reward amounts.
    /// </summary>
    [CreateAssetMenu(menuName = "Settings/Location events", fileName = "LocationEventsSetting")]
    public class LocationEventsSetting : ScriptableObject
    {
        public List<EventData> Events = new List<EventData>();

        /// <summary>
        /// A reward's random roll lies in 0 .. MaxRandomAmount.
        /// </summary>
        public int MaxRandomAmount = 4;
    }
}
