using System;
using Acme.Gui.Abstractions;
using Containers;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// View of the backpack's main panel: a header, the backpack grid, the belt grid, a Use
    /// button for the selected thing and an Extend button for the backpack.
    /// </summary>
    public class UIDragInventoryPanel : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private UIDragContainerDisplay _main;
        [SerializeField] private UIDragContainerDisplay _belt;
        [SerializeField] private Button _use;
        [SerializeField] private Button _extend;

        public void Set(string header, IStorage main, IStorage belt)
        {
            _header.text = header;
            _main.Initialize(main);
            _belt.Initialize(belt);
        }

        public void Listen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, UIDragItem dragItem, Action onUse, Action onExtend)
        {
            _main.Listen(onClick, onDrag, dragItem);
            _belt.Listen(onClick, onDrag, dragItem);
            _use.onClick.RemoveAllListeners();
            _use.onClick.AddListener(() => onUse());
            _extend.onClick.RemoveAllListeners();
            _extend.onClick.AddListener(() => onExtend());
        }

        public void Unlisten()
        {
            _main.Unlisten();
            _belt.Unlisten();
            _use.onClick.RemoveAllListeners();
            _extend.onClick.RemoveAllListeners();
        }

        public void Refresh()
        {
            _main.Refresh();
            _belt.Refresh();
        }
    }
}
