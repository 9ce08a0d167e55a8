using Survival.Views.PrimitiveView.Models;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// An icon and a line to show on the HUD, e.g. "+25 Dublon".
    /// </summary>
    public class ScreenMessage : Signal<ItemAdd, ScreenMessage> { }
}
