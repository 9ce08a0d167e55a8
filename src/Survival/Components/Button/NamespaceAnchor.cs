namespace Survival.Components.Button
{
    /// <summary>
    /// Keeps the namespace Survival.Components.Button that GameInstaller (as the alias Button) imports;
    /// none of the types that lived here are used by the game's code, so nothing else is in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
