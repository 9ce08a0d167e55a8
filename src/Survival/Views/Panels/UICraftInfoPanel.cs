using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Other.UISupport;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
    /// <summary>
    /// Details of the selected recipe: name, description, icon, one line per ingredient slot and
    /// the tool ("have/need"), and the craft button or what stands in its way.
    /// </summary>
    public class UICraftInfoPanel : AbstractPanel
    {
        /// <summary>
        /// One ingredient or tool line; Sprite is the icon's name.
        /// </summary>
        public class Icon
        {
            public string Sprite;
            public string Name;
            public int Require;
            public int Total;
        }

        [SerializeField] private Text _name;
        [SerializeField] private Text _description;
        [SerializeField] private Image _icon;
        [SerializeField] private Transform _ingredients;
        [SerializeField] private UISimpleButton _craft;
        [SerializeField] private UISimpleButton _inventory;
        [SerializeField] private Text _level;
        [SerializeField] private Text _unique;

        private readonly List<Text> _lines = new List<Text>();

        /// <summary>
        /// A craft click marks the start, crafts, then lets the manager re-evaluate the button.
        /// </summary>
        public void Listen(Action onCraftStart, Func<bool> onCraft, Action onInventory, Action onRefresh)
        {
            _craft.Listen(() =>
            {
                onCraftStart();
                onCraft();
                onRefresh();
            });
            _inventory.Listen(onInventory);
        }

        public override void Unlisten()
        {
            _craft.Unlisten();
            _inventory.Unlisten();
        }

        public void Deselect()
        {
            _name.text = string.Empty;
            _description.text = string.Empty;
            _icon.gameObject.SetActive(false);
            foreach (var line in _lines)
                line.gameObject.SetActive(false);
        }

        /// <summary>
        /// A null entry keeps its slot empty, so lines stay in slot order.
        /// </summary>
        public void SetInfo(string name, string description, string icon, Icon[] icons)
        {
            _name.text = name;
            _description.text = description;
            UISupport.SetSprite(_icon, icon);
            _icon.gameObject.SetActive(true);

            for (var i = 0; i < icons.Length; i++)
            {
                var line = Line(i);
                line.gameObject.SetActive(icons[i] != null);
                if (icons[i] != null)
                    line.text = $"{icons[i].Name} {icons[i].Total}/{icons[i].Require}";
            }

            for (var i = icons.Length; i < _lines.Count; i++)
                _lines[i].gameObject.SetActive(false);
        }

        private Text Line(int index)
        {
            while (_lines.Count <= index)
            {
                var line = new GameObject("_ingredient" + _lines.Count).AddComponent<Text>();
                line.transform.SetParent(_ingredients, false);
                _lines.Add(line);
            }

            return _lines[index];
        }

        public void SetCraft(bool canCraft)
        {
            _craft.gameObject.SetActive(true);
            _craft.Interactable = canCraft;
            _inventory.gameObject.SetActive(false);
            _level.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shown when the item is unique and already owned.
        /// </summary>
        public void SetLabel(bool show)
        {
            _unique.gameObject.SetActive(show);
        }

        /// <summary>
        /// The recipe needs a higher level: the level replaces the craft button.
        /// </summary>
        public void SetLevel(int level)
        {
            _level.text = level.ToString();
            _level.gameObject.SetActive(true);
            _craft.gameObject.SetActive(false);
            _inventory.gameObject.SetActive(false);
            _unique.gameObject.SetActive(false);
        }

        /// <summary>
        /// No room for the result: the way to the inventory replaces the craft button.
        /// </summary>
        public void SetInventoryButton()
        {
            _inventory.gameObject.SetActive(true);
            _craft.gameObject.SetActive(false);
            _level.gameObject.SetActive(false);
            _unique.gameObject.SetActive(false);
        }
    }
}
