using Containers;
using Survival.Controllers;
using Survival.Windows;
using Transform = UnityEngine.Transform;
using Zenject;

namespace Survival.Widgets
{
    /// <summary>
    /// The backpack window's main panel: the (extendable) backpack and the belt. Things move by
    /// clicking a cell and then another; Use eats or drinks the picked thing; Extend opens the
    /// backpack extension popup.
    /// </summary>
    public class DragInventoryManagerExtendable : IBackpack
    {
        private readonly UIDragInventoryPanel _view;
        private readonly SelectionManager _selection;
        private readonly UIDragItem _dragItem;
        private readonly IStorage _backpack;
        private readonly IStorage _belt;
        private readonly Consumator _consumator;
        private readonly InventoryObserver.Transitions _transitions;

        public DragInventoryManagerExtendable(UIDragInventoryPanel view, SelectionManager selection, UIDragItem dragItem,
            [Inject(Id = "backpack")] IStorage backpack, [Inject(Id = "belt")] IStorage belt, Consumator consumator,
            InventoryObserver.Transitions transitions)
        {
            _view = view;
            _selection = selection;
            _dragItem = dragItem;
            _backpack = backpack;
            _belt = belt;
            _consumator = consumator;
            _transitions = transitions;
        }

        public string Uid => "DragInventoryExtendable";

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        /// <summary>
        /// The grids are rebuilt on every opening, because the backpack may have grown since.
        /// </summary>
        public void Listen()
        {
            _view.Set("Backpack", _backpack, _belt);
            _view.Listen(_selection.OnClick, _selection.OnDrag, _dragItem, OnUse, _transitions.NotEnoughSpace.Fire);
            _selection.Listen(_view.Refresh);
            _backpack.Listen(_view.Refresh);
            _belt.Listen(_view.Refresh);
            _selection.Refresh();
        }

        public void Unlisten()
        {
            _selection.Unlisten(_view.Refresh);
            _backpack.Unlisten(_view.Refresh);
            _belt.Unlisten(_view.Refresh);
            _view.Unlisten();
        }

        private void OnUse()
        {
            _consumator.Consume(_selection.Selected);
            _selection.Refresh();
        }
    }
}
