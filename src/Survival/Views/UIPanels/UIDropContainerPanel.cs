/*
 * Panel for an opened drop container. Set hands the storage to the inventory display, and Listen
 * fills the header text and image and wires the take-all button. Refresh forwards one slot's
 * number, sprite, count, name and color to that display.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using Containers;
using UI.ContainerUI;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIPanels
{
    public class UIDropContainerPanel : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private UIDropContainerDisplay _inventory;
        [SerializeField] private UISimpleButton _onTakeAll;
        [SerializeField] private Image _image;

        public void Set(IStorage storage)
        {
            _inventory.Initialize(storage);
        }
        public void Listen(string header, Sprite sprite, Action onTakeAll)
        {
            _header.text = header;
            _image.sprite = sprite;
            _onTakeAll.Listen(onTakeAll);
        }
        public void Refresh(int number, Sprite sprite, int count, string name, Color color)
        {
            _inventory.Refresh(number, sprite, count, name, color);
        }


    }
}
