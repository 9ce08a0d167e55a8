/*
 * Keeps the return reminder off while the game runs. Initialize cancels the push under id First
 * and subscribes to the installer's quit event. That event reschedules the push from the settings'
 * index and minutes, and Dispose unsubscribes.
 */
using System;
using Zenject;

namespace Push.Local
{
    /// <summary>
    /// The return reminder: cancelled while the game runs, scheduled again when the game quits.
    /// </summary>
    public class LocalPushController : IInitializable, IDisposable
    {
        private readonly LocalPushManager _pushManager;
        private readonly LocalPushManager.Settings _settings;

        public LocalPushController(LocalPushManager pushManager, LocalPushManager.Settings settings)
        {
            _pushManager = pushManager;
            _settings = settings;
        }

        public void Initialize()
        {
            _pushManager.CancelPush(LocalPushIDs.First);
            Installers.SurvivalInstaller.OnQuit += OnQuit;
        }

        private void OnQuit()
        {
            _pushManager.CreatePushByIndex(LocalPushIDs.First, _settings.ReturnPushIndex, _settings.ReturnMinutes);
        }

        public void Dispose()
        {
            // The quit event is reached through the type and outlives this object. Without
            // unsubscribing, it would keep holding and calling this controller.
            Installers.SurvivalInstaller.OnQuit -= OnQuit;
        }
    }
}
