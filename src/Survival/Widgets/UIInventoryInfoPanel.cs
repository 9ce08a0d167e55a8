/*
 * Fills the backpack's info side: Set writes the header and binds the equipment grid to its
 * storage, Listen and Unlisten pass the click, drag and shared drag-picture handlers to that grid,
 * and Blink sets the hint text and shows or hides it.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// View of the backpack's info panel: a header, the equipment grid, and a hint that blinks
    /// while a status is low.
    /// </summary>
    public class UIInventoryInfoPanel : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private UIDragContainerDisplay _equipment;
        [SerializeField] private Text _blink;

        /// <summary>
        /// The hint starts hidden, so it appears only after Blink is called with on set to true.
        /// </summary>
        private void Awake()
        {
            _blink.gameObject.SetActive(false);
        }

        public void Set(string header, IStorage equipment)
        {
            _header.text = header;
            _equipment.Initialize(equipment);
        }

        public void Listen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, UIDragItem dragItem)
        {
            _equipment.Listen(onClick, onDrag, dragItem);
        }

        public void Unlisten()
        {
            _equipment.Unlisten();
        }

        public void Refresh()
        {
            _equipment.Refresh();
        }

        public void Blink(bool on, string text)
        {
            _blink.text = text;
            _blink.gameObject.SetActive(on);
        }
    }
}
