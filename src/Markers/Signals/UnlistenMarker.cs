using Markers.Models;
using Zenject;

namespace Markers.Signals
{
    /// <summary>
    /// Removes a marker shown by ListenMarker.
    /// </summary>
    public class UnlistenMarker : Signal<Marker, UnlistenMarker> { }
}
