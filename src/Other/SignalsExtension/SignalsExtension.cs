namespace Other.SignalsExtension
{
    /// <summary>
    /// The namespace BackToRaftPopupManager imports; nothing in it is called by the game's code.
    /// </summary>
    internal static class SignalsExtension
    {
    }
}
