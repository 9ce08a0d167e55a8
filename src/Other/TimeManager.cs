using System;
using System.Globalization;
using UnityEngine;

namespace Other
{
    /// <summary>
    /// Times for the analytics, in rounded whole seconds.
    /// </summary>
    public static class TimeManager
    {
        private static float _lastClose;

        public static string RoundTime(double seconds)
        {
            return ((long)Math.Round(seconds)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The time since the previous window was closed (or since the start), rounded; the next
        /// window's time starts now.
        /// </summary>
        public static string CloseWindow()
        {
            var now = Time.realtimeSinceStartup;
            var result = RoundTime(now - _lastClose);
            _lastClose = now;
            return result;
        }
    }
}
