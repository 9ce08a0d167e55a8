using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;

namespace InteractableTutorial
{
    /// <summary>
    /// Remembers which interactable hints the player has already been shown, under
    /// "InteractableTutorial.Data". Load restores them for a returning player; Clear forgets them
    /// for a new one.
    /// </summary>
    public class InteractableTutorialManager
    {
        private const string SAVE_KEY = "InteractableTutorial.Data";

        private readonly IDataService _dataService;
        private Data _data = new Data();

        public InteractableTutorialManager(IDataService dataService)
        {
            _dataService = dataService;
        }

        public void Load()
        {
            _data = _dataService.GetObject<Data>(SAVE_KEY) ?? new Data();
        }

        public void Clear()
        {
            _data = new Data();
            _dataService.SetObject(SAVE_KEY, _data);
            _dataService.Save();
        }

        [Serializable]
        private class Data
        {
            public List<string> Shown = new List<string>();
        }
    }
}
