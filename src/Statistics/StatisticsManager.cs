using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Statistics.Models;
using Statistics.Signals;

namespace Statistics
{
    /// <summary>
    /// Keeps two sets of statistics, fed by the StatisticsAdd and StatisticsInc signals: the
    /// local one covers the current player's life and is cleared for a new player, the global one
    /// covers every game played on this install. A statistic also counts towards its group
    /// ("player.kill.X" towards "player.enemyKills", "player.loot.X" towards
    /// "resource.collected.all"). The global set is stored at each change, the local one by
    /// SaveLocal.
    /// </summary>
    public class StatisticsManager
    {
        private const string LOCAL_KEY = "Statistics.Local";
        private const string GLOBAL_KEY = "Statistics.Global";

        private static readonly Dictionary<string, string> Groups = new Dictionary<string, string>
        {
            { "player.kill.", "player.enemyKills" },
            { "player.loot.", "resource.collected.all" }
        };

        private readonly IDataService _dataService;
        private StatisticEntries _local;
        private readonly StatisticEntries _global;

        public StatisticsManager(IDataService dataService, StatisticsAdd statisticsAdd, StatisticsInc statisticsInc)
        {
            _dataService = dataService;
            _local = _dataService.GetObject<StatisticEntries>(LOCAL_KEY) ?? new StatisticEntries();
            _global = _dataService.GetObject<StatisticEntries>(GLOBAL_KEY) ?? new StatisticEntries();

            statisticsAdd.Listen(OnAdd);
            statisticsInc.Listen(OnInc);
        }

        /// <summary>
        /// The local total of a statistic, 0 when it was never counted.
        /// </summary>
        public double Get(string uid)
        {
            var entry = Find(_local, uid);
            return entry != null ? entry.Total : 0;
        }

        /// <summary>
        /// The local entry, or null when it was never counted.
        /// </summary>
        public StatisticEntry GetEntry(string uid)
        {
            return Find(_local, uid);
        }

        /// <summary>
        /// The local entry; a statistic never counted gives an empty entry.
        /// </summary>
        public StatisticEntry GetLocalEntry(string uid)
        {
            return Find(_local, uid) ?? new StatisticEntry { Uid = uid };
        }

        /// <summary>
        /// The global entry, or null when it was never counted on this install.
        /// </summary>
        public StatisticEntry GetGlobalEntry(string uid)
        {
            return Find(_global, uid);
        }

        public void SaveLocal()
        {
            _dataService.SetObject(LOCAL_KEY, _local);
            _dataService.Save();
        }

        public void ClearLocal()
        {
            _local = new StatisticEntries();
        }

        private void OnInc(string uid)
        {
            Count(uid, 1);
        }

        private void OnAdd(string uid, float amount)
        {
            Count(uid, amount);
        }

        private void Count(string uid, double amount)
        {
            Add(uid, amount);

            foreach (var group in Groups)
            {
                if (uid.StartsWith(group.Key))
                {
                    Add(group.Value, amount);
                }
            }

            _dataService.SetObject(GLOBAL_KEY, _global);
        }

        private void Add(string uid, double amount)
        {
            foreach (var entries in new[] { _local, _global })
            {
                var entry = Find(entries, uid);
                if (entry == null)
                {
                    entry = new StatisticEntry { Uid = uid };
                    entries.Entries.Add(entry);
                }

                entry.Count++;
                entry.Total += amount;
            }
        }

        private static StatisticEntry Find(StatisticEntries entries, string uid)
        {
            return entries.Entries.Find(x => x.Uid == uid);
        }
    }
}
