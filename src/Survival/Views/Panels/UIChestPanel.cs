using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
    /// <summary>
    /// A chest: its grid of cells, with cells locked until a video opens them (lock i is the
    /// station's "Cell{i}" flag). Blink highlights the locks while the panel is open.
    /// </summary>
    public class UIChestPanel : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private UIDragContainerDisplay _container;
        [SerializeField] private UISimpleButton _openCell0;
        [SerializeField] private UISimpleButton _openCell1;
        [SerializeField] private Image _blink;

        private UISimpleButton[] Locks => new[] { _openCell0, _openCell1 };

        public void Set(IStorage storage)
        {
            _container.Initialize(storage);
        }

        public void Listen(string name, Action<int, IStorage> onClick, Action<int, IStorage> onDrag,
            Action<int> onVideo, UIDragItem dragItem)
        {
            _header.text = name;
            _container.Listen(onClick, onDrag, dragItem);
            var locks = Locks;
            for (var i = 0; i < locks.Length; i++)
            {
                var index = i;
                locks[i].gameObject.SetActive(true);
                locks[i].Listen(() => onVideo(index));
            }
        }

        public override void Unlisten()
        {
            _container.Unlisten();
            foreach (var cellLock in Locks)
                cellLock.Unlisten();
        }

        public void Refresh()
        {
            _container.Refresh();
        }

        /// <summary>
        /// Opens lock index; there is no opening animation, so instantly changes nothing.
        /// </summary>
        public void Deactivate(int index, bool instantly)
        {
            Locks[index].gameObject.SetActive(false);
        }

        public void Blink()
        {
            _blink.gameObject.SetActive(Array.Exists(Locks, x => x.gameObject.activeSelf));
        }

        public void Off()
        {
            _blink.gameObject.SetActive(false);
        }
    }
}
