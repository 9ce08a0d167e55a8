using Acme.Gui.Abstractions;

namespace Survival.GameOver
{
    /// <summary>
    /// Window that holds the boxes.
    /// </summary>
    public class BoxesWindowView : AbstractPanel
    {
    }
}
