namespace Acme.Gui.Controllers.Panels
{
    /// <summary>
    /// The namespace ChristmasManager imports; nothing in it is called by the game's code.
    /// </summary>
    internal static class PanelControllers
    {
    }
}
