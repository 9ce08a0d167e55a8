// Stand-in for the I2 Localization plugin (namespace I2.Loc). The two island windows only import
// the namespace; the game's texts go through Acme.Localization.LocalizationManager.
namespace I2.Loc
{
    /// <summary>Holds the namespace; nothing in the project calls into it.</summary>
    public static class I2Plugin
    {
    }
}
