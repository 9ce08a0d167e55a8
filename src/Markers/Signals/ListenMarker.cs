using Markers.Models;
using Zenject;

namespace Markers.Signals
{
    /// <summary>
    /// Shows a marker.
    /// </summary>
    public class ListenMarker : Signal<Marker, ListenMarker> { }
}
