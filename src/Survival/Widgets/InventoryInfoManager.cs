using Containers;
using Survival.Controllers;
using Survival.Signals;
using Zenject;

namespace Survival.Widgets
{
    /// <summary>
    /// The info panel as opened from the HUD and the crafting window.
    /// </summary>
    public class InventoryInfoManager : DragInventoryManager
    {
        public InventoryInfoManager(UIInventoryInfoPanel view, SelectionManager selection, UIDragItem dragItem,
            [Inject(Id = "equipment")] IStorage equipment, LowStatusSignal lowStatus)
            : base(view, selection, dragItem, equipment, lowStatus)
        {
        }

        public override string Uid => "InventoryInfoNEW";
    }
}
