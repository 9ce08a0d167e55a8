namespace UI.ContainerUI
{
    /// <summary>
    /// Keeps the namespace UI.ContainerUI that UIDropContainerPanel and UIStaticENSPanel imports;
    /// none of the types that lived here are used by the game's code, so nothing else is in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
