using System;
using Construct.Model.Description;
using Containers;
using Containers.Models;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
    /// <summary>
    /// The Christmas tree. Its craft window takes the toys (input grid, recipe, collect); its gift
    /// window shows the two rolled gifts and the coins. Video button 0 adds the coins, video
    /// button 1 the second gift; a watched one is switched off until the gift window opens again.
    /// </summary>
    public class UIChristmasPanel : UIStationPanel
    {
        [SerializeField] private Text _gift0;
        [SerializeField] private Text _gift1;
        [SerializeField] private Text _dublons;
        [SerializeField] private UISimpleButton _videoDublons;
        [SerializeField] private UISimpleButton _videoGift;
        [SerializeField] private UISimpleButton _takeGifts;

        private IStorage _gifts;

        private UISimpleButton[] Videos => new[] { _videoDublons, _videoGift };

        public void Listen(string name, Action onCollect, Action onTakeGifts, Action<int> onOpenCell,
            UIDragItem dragItem, IStorage gifts)
        {
            Listen(name, onCollect, dragItem);
            _gifts = gifts;
            _takeGifts.Listen(onTakeGifts);
            var videos = Videos;
            for (var i = 0; i < videos.Length; i++)
            {
                var index = i;
                videos[i].Listen(() => onOpenCell(index));
            }
        }

        public override void Unlisten()
        {
            base.Unlisten();
            _takeGifts.Unlisten();
            foreach (var video in Videos)
                video.Unlisten();
        }

        public override void Refresh(IStorage storage)
        {
            base.Refresh(storage);
            if (storage == _gifts)
                SetGifts(storage.Cells);
        }

        public override void OpenCraftWindow(Recipe recipe)
        {
            base.OpenCraftWindow(recipe);
            ShowGiftsWindow(false);
        }

        public void OpenTakeGiftsWindow(Cell[] gifts, int dublons)
        {
            SetGifts(gifts);
            _dublons.text = dublons.ToString();
            foreach (var video in Videos)
                video.gameObject.SetActive(true);
            ShowGiftsWindow(true);
        }

        /// <summary>
        /// Switches video button index off once its ad was watched; there is no animation, so
        /// instantly changes nothing.
        /// </summary>
        public void Deactivate(int index, bool instantly)
        {
            Videos[index].gameObject.SetActive(false);
        }

        public bool IsVideoButtonEnable(int index)
        {
            return Videos[index].gameObject.activeSelf;
        }

        private void SetGifts(Cell[] gifts)
        {
            _gift0.text = Gift(gifts[0]);
            _gift1.text = Gift(gifts[1]);
        }

        private static string Gift(Cell cell)
        {
            return cell.Thing == null ? string.Empty : cell.Thing.Uid.Uid + " x" + cell.Quantity;
        }

        private void ShowGiftsWindow(bool show)
        {
            _gift0.gameObject.SetActive(show);
            _gift1.gameObject.SetActive(show);
            _dublons.gameObject.SetActive(show);
            _takeGifts.gameObject.SetActive(show);
            if (!show)
            {
                foreach (var video in Videos)
                    video.gameObject.SetActive(false);
            }
        }
    }
}
