using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// An item uid and a count to put into the backpack.
    /// </summary>
    public class AddItem : Signal<AddItem, string, int> { }
}
