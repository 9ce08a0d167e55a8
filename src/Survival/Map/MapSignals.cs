using Zenject;

namespace Survival.Map
{
    /// <summary>
    /// Signals of the Map scene.
    /// </summary>
    public static class MapSignals
    {
        public class ZoomIn : Signal<ZoomIn> { }

        /// <summary>
        /// A click beside the open panel, closing it.
        /// </summary>
        public class Misclick : Signal<Misclick> { }
    }
}
