namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A window that takes an argument when it opens; Open runs before Show and Listen.
    /// </summary>
    public interface IOpen<in T>
    {
        void Open(T value);
    }
}
