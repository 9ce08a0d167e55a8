using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A plain text line for the HUD console.
    /// </summary>
    public class AddMessage : Signal<string, AddMessage> { }
}
