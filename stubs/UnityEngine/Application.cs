// Stand-in for UnityEngine.Application: version, identifier, the data folder (setting PROGRAM_DATA),
// internet reachability (setting PROGRAM_OFFLINE=1 means offline), OpenURL (prints it) and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        public static string version => "1.0";
        public static string identifier => "com.example.raftsurvival";

        public static string persistentDataPath
        {
            get
            {
                // With PROGRAM_DATA unset, the path falls back to .raft-survival under the home
                // folder, or under the temp folder when home is empty; Unity picks a platform
                // folder instead.
                var path = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    if (string.IsNullOrEmpty(home)) home = Path.GetTempPath();
                    path = Path.Combine(home, ".raft-survival");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("PROGRAM_OFFLINE") == "1"
                ? NetworkReachability.NotReachable
                : NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit() => EngineLoop.Quit();

        internal static void RaiseQuitting() => quitting?.Invoke();

        internal static void ResetHooks()
        {
            quitting = null;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }
}
