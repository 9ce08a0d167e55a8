/*
 * View for the break window. Set builds one cell per storage slot, and Listen fills the header and
 * icon and wires the break button. Refresh fills a cell by index, so Set must run first.
 */
using Acme.Gui.Abstractions;
using Containers;
using Containers.Models;
using Survival.Widgets.UI.Button;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIPanels {
    public class UIDropContainerClosedPanel : AbstractPanel {
        [SerializeField] private Text _header;
        [SerializeField] private UIDropContainerDisplay _inventory;

        [SerializeField] private UISimpleButton _onBreak;

        [SerializeField] private Image _image;

        public void Set(IStorage storage) {
            _inventory.Initialize(storage);
        }

        public void Listen(string header, Sprite sprite, Action onBreak) {
            _header.text = header;
            _image.sprite = sprite;
            _onBreak.Listen(onBreak);
        }

        public void Refresh(int number, Sprite sprite, int count, string name, Color color) {
            _inventory.Refresh(number, sprite, count, name, color);
        }
    }
}
