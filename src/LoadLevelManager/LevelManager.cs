using LoadLevelManager.Signals;
using UnityEngine.SceneManagement;

namespace LoadLevelManager
{
    /// <summary>
    /// Switches scenes. The scene that is left hears UnloadLevel first, so it can save.
    /// </summary>
    public class LevelManager
    {
        private readonly UnloadLevel _unloadLevel;

        public LevelManager(UnloadLevel unloadLevel)
        {
            _unloadLevel = unloadLevel;
        }

        public void LoadScene(string name)
        {
            _unloadLevel.Fire();
            SceneManager.LoadScene(name);
        }
    }
}
