using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A special item uid (e.g. "Dublon", "DublonStatic") that became available.
    /// </summary>
    public class AddSpecialItem : Signal<string, AddSpecialItem> { }
}
