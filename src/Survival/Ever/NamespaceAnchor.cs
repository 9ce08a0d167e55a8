namespace Survival.Ever
{
    /// <summary>
    /// Keeps the namespace Survival.Ever that BuilderPreviewManager imports;
    /// none of the types that lived here are used by the game's code, so nothing else is in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
