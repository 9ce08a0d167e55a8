/*
 * Shows a container's loot through a drag display and hands the video and take buttons to the
 * caller's callbacks. SetInventory binds a storage to the display, and Refresh redraws it after
 * the storage's contents change.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views.UIView
{
    /// <summary>
    /// The loot of a container, taken as it is or doubled after a video.
    /// </summary>
    public class UIDoubleRewardView : AbstractPanel
    {
        [SerializeField] private UIDragContainerDisplay _inventory;
        [SerializeField] private UISimpleButton _video;
        [SerializeField] private UISimpleButton _take;

        public void Listen(Action onVideo, Action onTake)
        {
            _video.Listen(onVideo);
            _take.Listen(onTake);
        }

        public override void Unlisten()
        {
            _video.Unlisten();
            _take.Unlisten();
        }

        /// <summary>
        /// Call this before Refresh, so the display knows which storage to draw.
        /// </summary>
        public void SetInventory(IStorage storage)
        {
            _inventory.Initialize(storage);
        }

        public void Refresh()
        {
            _inventory.Refresh();
        }
    }
}
