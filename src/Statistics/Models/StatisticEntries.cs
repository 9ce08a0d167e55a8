using System;
using System.Collections.Generic;

namespace Statistics.Models
{
    /// <summary>
    /// A saved set of statistics.
    /// </summary>
    [Serializable]
    public class StatisticEntries
    {
        public List<StatisticEntry> Entries = new List<StatisticEntry>();
    }
}
