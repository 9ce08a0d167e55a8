namespace Acme.Gui.Popups
{
    /// <summary>
    /// Where an open window's view goes: windows under the HUD's interface (UIHudInterface),
    /// pop-ups above it under the HUD controller (UIHudController).
    /// </summary>
    public enum WindowLayer
    {
        Interface,
        PopUp
    }
}
