using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Closes the top window and goes back to the one under it.
    /// </summary>
    public class OnBack : Signal<OnBack>
    {
    }
}
