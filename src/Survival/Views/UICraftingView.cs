/*
 * Hosts the crafting window: two ICrafting panels are attached under the recipe and info
 * containers, and the close button runs the caller's callback until Unlisten drops it.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Interfaces;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views
{
    /// <summary>
    /// The crafting window: the recipe list and the recipe details side by side.
    /// </summary>
    public class UICraftingView : AbstractPanel
    {
        [SerializeField] private Transform _recipes;
        [SerializeField] private Transform _info;
        [SerializeField] private UISimpleButton _close;

        public void AttachRecipes(ICrafting panel)
        {
            panel.Attach(_recipes);
        }

        public void AttachInfo(ICrafting panel)
        {
            panel.Attach(_info);
        }

        /// <summary>
        /// Uses no field of this view, so any panel can be passed, and the view keeps no record of
        /// which panel sits where.
        /// </summary>
        public void DetachPanel(ICrafting panel)
        {
            panel.Detach();
        }

        public void Listen(Action onClose)
        {
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
        }
    }
}
