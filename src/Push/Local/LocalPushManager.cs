/*
 * Turns a push index into a scheduled notification. The index picks a uid from Settings.Pushes,
 * and the uid builds the localization keys Push.{uid}.Title and Push.{uid}.Text. The provider then
 * schedules those texts under the enum's numeric id, after the given delay in minutes, and
 * CancelPush goes by the same id.
 */
using System;
using Acme.Localization.Controllers;
using UnityEngine;

namespace Push.Local
{
    /// <summary>
    /// Schedules and cancels local pushes through the device provider. A push is picked by its
    /// index in the settings; its title and text come from the localization table.
    /// </summary>
    public class LocalPushManager
    {
        [Serializable]
        public class Settings
        {
            public string[] Pushes = { "Return", "Journey" };
            public int ReturnPushIndex = 0;
            /// <summary>
            /// 24 * 60 is 1440 minutes, so by default the return reminder comes one day after
            /// quitting.
            /// </summary>
            public int ReturnMinutes = 24 * 60;
            public int JourneyPushIndex = 1;
        }

        private readonly LocalPushAndroidProvider _provider;
        private readonly LocalizationManager _localization;
        private readonly Settings _settings;

        public LocalPushManager(LocalPushAndroidProvider provider, LocalizationManager localization, Settings settings)
        {
            _provider = provider;
            _localization = localization;
            _settings = settings;
        }

        public void CreatePushByIndex(LocalPushIDs id, int index, int minutes)
        {
            // An index outside Pushes is logged and nothing is scheduled. With the defaults, index
            // 1 gives uid Journey and the keys Push.Journey.Title and Push.Journey.Text.
            if (index < 0 || index >= _settings.Pushes.Length)
            {
                Debug.LogError($"No push with index {index}");
                return;
            }

            var uid = _settings.Pushes[index];
            var title = _localization.Get($"Push.{uid}.Title");
            var text = _localization.Get($"Push.{uid}.Text");
            _provider.Schedule((int) id, title, text, minutes);
        }

        public void CancelPush(LocalPushIDs id)
        {
            _provider.Cancel((int) id);
        }
    }
}
