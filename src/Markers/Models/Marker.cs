/*
 * A marker's data is set once by the constructor, except WithArrow and SupportUid. Markers are
 * passed as the payload of the ListenMarker and UnlistenMarker signals.
 */
using System;
using UnityEngine;

namespace Markers.Models
{
    /// <summary>
    /// A map marker over a world position: its icon, style and colours, and what a click on it does.
    /// </summary>
    public class Marker
    {
        public readonly string Uid;
        public readonly string Icon;
        public readonly Vector3 Position;
        public readonly int Style;
        public readonly Color Color;
        public readonly Color OutlineColor;
        public readonly bool Pulse;
        public readonly bool ShowOnMap;
        public readonly bool Static;
        public readonly Action OnClick;

        /// <summary>
        /// These are the only writable fields and have no constructor parameters. They start as
        /// false and null and are set on the instance after it is built.
        /// </summary>
        public bool WithArrow;
        public string SupportUid;

        public Marker(string uid, string icon, Vector3 position, int style, Color color, Color outlineColor,
            bool pulse, bool showOnMap, bool isStatic, Action onClick = null)
        {
            Uid = uid;
            Icon = icon;
            Position = position;
            Style = style;
            Color = color;
            OutlineColor = outlineColor;
            Pulse = pulse;
            ShowOnMap = showOnMap;
            Static = isStatic;
            OnClick = onClick;
        }
    }
}
