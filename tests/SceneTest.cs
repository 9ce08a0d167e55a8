/*
 * Gives each scene test a new temporary PROGRAM_DATA folder, and on dispose clears PROGRAM_OFFLINE
 * and shuts down and resets the shared Runner. The "Scenes" collection keeps these tests from
 * running in parallel, since they share environment variables and one host.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Each test starts from a fresh save folder, online, and ends with the scenes unloaded.</summary>
    [Collection("Scenes")]
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest()
        {
            var data = Path.Combine(Path.GetTempPath(), "raft-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("PROGRAM_DATA", data);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PROGRAM_OFFLINE", null);
            Runner.Shutdown();
            Runner.Reset();
        }

        /// <summary>
        /// Resolves from the container of the first SceneContext found among the loaded objects.
        /// </summary>
        protected static DiContainer Scene => Object.FindObjectOfType<SceneContext>().Container;

        protected static string Do(params string[] commands) => string.Concat(commands.Select(Runner.Command));
    }
}
