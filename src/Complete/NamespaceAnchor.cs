namespace Complete
{
    /// <summary>
    /// Keeps the namespace Complete that HudControlsManager imports;
    /// none of the types that lived here are used by the game's code, so nothing else is in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
