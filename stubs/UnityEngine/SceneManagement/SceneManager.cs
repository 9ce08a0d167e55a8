// Stand-in for UnityEngine.SceneManagement: LoadScene hands the scene name to the host, which switches
// at the end of the frame; GetActiveScene names the loaded scene and lists its root objects.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static string _active = string.Empty;

        public static Scene GetActiveScene() => new Scene(_active);

        public static void LoadScene(string sceneName) => EngineLoop.PendingScene = sceneName;

        /// <summary>Called by the host when it has set a scene up.</summary>
        public static void SetActiveSceneName(string name) => _active = name;
    }

    public struct Scene
    {
        private readonly string _name;

        internal Scene(string name) { _name = name; }

        public string name => _name;

        public GameObject[] GetRootGameObjects()
        {
            var keep = _name == "DontDestroyOnLoad";
            return EngineLoop.Roots().Where(go => keep == go.KeepOnLoad).ToArray();
        }
    }
}
