using Acme.Cloud.DataService.Interfaces;
using Save.Models;

namespace Survival.Controllers
{
    /// <summary>
    /// Owns the player's record. It is read from the data service once, when the scene's
    /// container builds this manager; every caller then shares the same instance, so a change
    /// made anywhere is what Save writes back.
    /// </summary>
    public class PlayerManager
    {
        private const string SAVE_KEY = "Player.Data";

        private readonly IDataService _dataService;
        private PlayerJson _player;

        public PlayerManager(IDataService dataService)
        {
            _dataService = dataService;
            _player = _dataService.GetObject<PlayerJson>(SAVE_KEY);
        }

        /// <summary>
        /// True while there is no record, neither stored nor created in this scene.
        /// </summary>
        public bool IsNewPlayer
        {
            get { return _player == null; }
        }

        /// <summary>
        /// Starts a fresh record in memory; the stored one stays until Save.
        /// </summary>
        public PlayerJson Create()
        {
            _player = new PlayerJson();
            return _player;
        }

        public PlayerJson GetPlayerJson()
        {
            return _player;
        }

        public void Save()
        {
            if (_player == null)
            {
                return;
            }

            _dataService.SetObject(SAVE_KEY, _player);
            _dataService.Save();
        }
    }
}
