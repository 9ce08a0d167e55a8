using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A special item uid that was used up or expired.
    /// </summary>
    public class RemoveSpecialItem : Signal<string, RemoveSpecialItem> { }
}
