using Zenject;

namespace Acme.Localization.Signals
{
    public static class LocalizationSignal
    {
        /// <summary>
        /// Fired after the current language has changed, so shown texts can be read again.
        /// </summary>
        public class OnLanguageChanged : Signal<OnLanguageChanged>
        {
        }
    }
}
