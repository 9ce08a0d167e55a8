namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// Marks a window that opens over the window under it: the one under it stays shown (it only
    /// stops listening) and the pop-up goes to the pop-up layer above the interface.
    /// </summary>
    public interface IPopUp
    {
    }
}
