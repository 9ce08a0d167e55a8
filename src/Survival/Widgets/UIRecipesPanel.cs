/*
 * Builds the recipe list from parallel uid and title arrays: Listen reuses buttons made on earlier
 * calls, Select marks one button and unmarks the rest, and Unlisten drops every button's click
 * handler.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using UnityEngine;

namespace Survival.Widgets
{
    /// <summary>
    /// The crafting window's recipe list, one button per recipe.
    /// </summary>
    public class UIRecipesPanel : AbstractPanel
    {
        [SerializeField] private UIRecipeButton _prefab;

        private readonly List<UIRecipeButton> _buttons = new List<UIRecipeButton>();

        public void Listen(string[] uids, string[] titles, Action<int> onClick)
        {
            // The prefab is hidden and used only as a template, so it does not show up as an extra
            // entry.
            _prefab.gameObject.SetActive(false);
            for (var i = 0; i < uids.Length; i++)
            {
                // A new button is cloned only when the list is longer than any earlier one; with
                // five buttons and three recipes, no clone is made.
                if (_buttons.Count <= i)
                {
                    _buttons.Add(Instantiate(_prefab, transform, false));
                }

                // Copying i gives each closure its own index; with three recipes the clicks report
                // 0, 1 and 2.
                var index = i;
                _buttons[i].gameObject.SetActive(true);
                _buttons[i].Set(uids[i], titles[i], () => onClick(index));
            }
        }

        public void Unlisten()
        {
            foreach (var button in _buttons)
            {
                button.Unlisten();
            }
        }

        public void Select(int index)
        {
            for (var i = 0; i < _buttons.Count; i++)
            {
                _buttons[i].Select(i == index);
            }
        }
    }
}
