/*
 * Runs the backpack's equipment panel. Listen fills the view from the injected equipment storage
 * and ties it to the shared selection, whose changes call the view's Refresh. The low-status
 * signal is subscribed once in the constructor, so the blink follows status changes whether or not
 * the panel is listening, and ResetBlink clears it on demand.
 */
using Containers;
using Survival.Controllers;
using Survival.Signals;
using Transform = UnityEngine.Transform;
using Zenject;

namespace Survival.Widgets
{
    /// <summary>
    /// The backpack window's info panel: the equipment cells, and a hint that blinks while a
    /// status is low until the window is left.
    /// </summary>
    public class DragInventoryManager : IBackpack
    {
        private readonly UIInventoryInfoPanel _view;
        private readonly SelectionManager _selection;
        private readonly UIDragItem _dragItem;
        private readonly IStorage _equipment;

        public DragInventoryManager(UIInventoryInfoPanel view, SelectionManager selection, UIDragItem dragItem,
            [Inject(Id = "equipment")] IStorage equipment, LowStatusSignal lowStatus)
        {
            _view = view;
            _selection = selection;
            _dragItem = dragItem;
            _equipment = equipment;
            lowStatus.Listen(OnLowStatus);
        }

        /// <summary>
        /// Virtual so that a subclass can report its own id while keeping the same behaviour.
        /// </summary>
        public virtual string Uid => "InventoryInfo";

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _view.Set("Equipment", _equipment);
            _view.Listen(_selection.OnClick, _selection.OnDrag, _dragItem);
            _selection.Listen(_view.Refresh);
            _selection.Refresh();
        }

        public void Unlisten()
        {
            // Removes the same method group that Listen added, so the selection stops refreshing
            // this view.
            _selection.Unlisten(_view.Refresh);
            _view.Unlisten();
        }

        public void ResetBlink()
        {
            _view.Blink(false, string.Empty);
        }

        private void OnLowStatus(bool low, string status)
        {
            _view.Blink(low, status);
        }
    }
}
