namespace Escape.Signals
{
    /// <summary>
    /// Keeps the namespace Escape.Signals that InventoryObserver imports;
    /// none of the types that lived here are used by the game's code, so nothing else is in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
