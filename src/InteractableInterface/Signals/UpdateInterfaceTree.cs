using Zenject;

namespace InteractableInterface.Signals
{
    /// <summary>
    /// The set of HUD elements changed (a panel appeared, a popup closed), so the interface tree
    /// is rebuilt.
    /// </summary>
    public class UpdateInterfaceTree : Signal<UpdateInterfaceTree> { }
}
