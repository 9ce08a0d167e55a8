namespace Acme.Gui.Controllers.Panels
{
    /// <summary>Holds the namespace ChristmasManager imports.</summary>
    internal static class PanelControllers
    {
    }
}
