using Zenject;
using DataService = Acme.DataService.DictionaryDataService;

namespace Survival.GameOver
{
    /// <summary>
    /// Leaderboard of the game-over screen. Its records live in their own data service, which the
    /// installer gives the storage key "Leaderboard".
    /// </summary>
    public class Leaderboard
    {
        private readonly DataService _data;

        public Leaderboard(DiContainer container)
        {
            _data = container.Instantiate<DataService>();
        }
    }
}
