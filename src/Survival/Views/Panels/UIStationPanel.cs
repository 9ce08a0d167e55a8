using System;
using System.Linq;
using Acme.Gui.Abstractions;
using Construct.Model.Description;
using Containers;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
    /// <summary>
    /// What the station panels (fabric, collector, tree) share: the station's name, the grid of
    /// the storage the player works with, the recipe the station makes and the collect button.
    /// </summary>
    public abstract class UIStationPanel : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private UIDragContainerDisplay _container;
        [SerializeField] private Text _recipe;
        [SerializeField] private UISimpleButton _collect;

        private UIDragItem _dragItem;
        private IStorage _storage;

        protected void Listen(string name, Action onCollect, UIDragItem dragItem)
        {
            _header.text = name;
            _collect.Listen(onCollect);
            _dragItem = dragItem;
        }

        public override void Unlisten()
        {
            _collect.Unlisten();
        }

        public void ContainerListen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, IStorage storage)
        {
            _storage = storage;
            _container.Initialize(storage);
            _container.Listen(onClick, onDrag, _dragItem);
        }

        public void ContainerUnlisten(IStorage storage)
        {
            _container.Unlisten();
            _storage = null;
        }

        public virtual void Refresh(IStorage storage)
        {
            if (storage == _storage)
                _container.Refresh();
        }

        /// <summary>
        /// Shows what the station makes and from what, e.g. "Plank x2 <- Wood x1".
        /// </summary>
        public virtual void OpenCraftWindow(Recipe recipe)
        {
            if (recipe == null)
            {
                _recipe.text = string.Empty;
                return;
            }

            var needs = string.Join(", ", recipe.Consume
                .Where(x => !string.IsNullOrEmpty(x.Thing.Uid))
                .Select(x => x.Thing.Uid + " x" + x.Amount));
            _recipe.text = recipe.Result.Thing.Uid + " x" + recipe.Result.Amount +
                           (needs.Length > 0 ? " <- " + needs : string.Empty);
        }

        public void SetActiveCollect(bool active)
        {
            _collect.gameObject.SetActive(active);
        }
    }
}
