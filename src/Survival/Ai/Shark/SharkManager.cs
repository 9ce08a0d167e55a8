/*
 * Loads the shark state once from the data service, falling back to a fresh record in which the
 * shark is alive, and writes it back under the same key when Save is called.
 */
using System;
using Acme.Cloud.DataService.Interfaces;

namespace Survival.Ai.Shark
{
    /// <summary>
    /// Keeps the shark's state with the player's save, under "Shark.Data".
    /// </summary>
    public class SharkManager
    {
        private const string SAVE_KEY = "Shark.Data";

        private readonly IDataService _dataService;
        private readonly Data _data;

        public SharkManager(IDataService dataService)
        {
            _dataService = dataService;
            _data = _dataService.GetObject<Data>(SAVE_KEY) ?? new Data();
        }

        public void Save()
        {
            // Unlike GameSettings.Save and StatisticsManager.SaveLocal, this sets the object
            // without calling the service's own Save.
            _dataService.SetObject(SAVE_KEY, _data);
        }

        [Serializable]
        private class Data
        {
            public bool IsAlive = true;
        }
    }
}
