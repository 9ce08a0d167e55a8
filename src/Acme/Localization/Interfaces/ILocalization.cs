namespace Acme.Localization.Interfaces
{
    /// <summary>
    /// Texts by key in the current language.
    /// </summary>
    public interface ILocalization
    {
        string Get(string key);
        string Get(string section, string key);
    }
}
