using System;
using Acme.Cloud.DataService.Interfaces;
using Acme.Joys;
using Acme.Localization.Controllers;

namespace Setting.Models
{
    /// <summary>
    /// The player's settings: volume, look sensitivity, vibration and graphics, kept under
    /// "Settings.Data" by Save, and the language, which the localization keeps itself. The
    /// sensitivity goes straight to the player's input.
    /// </summary>
    public class GameSettings
    {
        private const string SAVE_KEY = "Settings.Data";

        private readonly IDataService _dataService;
        private readonly LocalizationManager _localization;
        private readonly JoysPlayer _joys;
        private readonly Data _data;

        public GameSettings(IDataService dataService, LocalizationManager localization, JoysPlayerSettings joys)
        {
            _dataService = dataService;
            _localization = localization;
            _joys = joys.Joys;
            _data = _dataService.GetObject<Data>(SAVE_KEY) ?? new Data();
            _joys.Sensitivity = _data.Sensitivity;
        }

        public float Volume
        {
            get { return _data.Volume; }
            set { _data.Volume = value; }
        }

        public float Sensitivity
        {
            get { return _data.Sensitivity; }
            set
            {
                _data.Sensitivity = value;
                _joys.Sensitivity = value;
            }
        }

        public bool Vibration
        {
            get { return _data.Vibration; }
        }

        public bool Graphics
        {
            get { return _data.Graphics; }
        }

        /// <summary>
        /// Turns vibration on or off and returns the new state.
        /// </summary>
        public bool SetVibration()
        {
            _data.Vibration = !_data.Vibration;
            return _data.Vibration;
        }

        /// <summary>
        /// Switches between high (true) and low graphics and returns the new state.
        /// </summary>
        public bool SetGraphics()
        {
            _data.Graphics = !_data.Graphics;
            return _data.Graphics;
        }

        /// <summary>
        /// Moves to the next language of the localization table, after the last back to the first.
        /// </summary>
        public void NextLanguage()
        {
            var languages = _localization.Languages;
            var index = Array.IndexOf(languages, _localization.Language);
            _localization.SetLanguage(languages[(index + 1) % languages.Length]);
        }

        public void Save()
        {
            _dataService.SetObject(SAVE_KEY, _data);
            _dataService.Save();
        }

        [Serializable]
        private class Data
        {
            public float Volume = 1f;
            public float Sensitivity = 1f;
            public bool Vibration = true;
            public bool Graphics = true;
        }
    }
}
