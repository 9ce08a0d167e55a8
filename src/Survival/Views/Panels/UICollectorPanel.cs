using System;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
    /// <summary>
    /// The collector: its output grid, where output cells 2 and 3 stay locked until a video opens
    /// them (lock i covers cell i + 2), and a video that doubles the gathered output.
    /// </summary>
    public class UICollectorPanel : UIStationPanel
    {
        [SerializeField] private UISimpleButton _video;
        [SerializeField] private UISimpleButton _openCell0;
        [SerializeField] private UISimpleButton _openCell1;
        [SerializeField] private Image _noInternet;

        private UISimpleButton[] Locks => new[] { _openCell0, _openCell1 };

        /// <summary>
        /// Per lock, true once it is opened.
        /// </summary>
        public bool[] Available => Array.ConvertAll(Locks, x => !x.gameObject.activeSelf);

        public void Listen(string name, Action onCollect, Action onVideo, Action<int> onOpenCell, UIDragItem dragItem)
        {
            Listen(name, onCollect, dragItem);
            _video.Listen(onVideo);
            var locks = Locks;
            for (var i = 0; i < locks.Length; i++)
            {
                var index = i;
                locks[i].gameObject.SetActive(true);
                locks[i].Listen(() => onOpenCell(index));
            }
        }

        public override void Unlisten()
        {
            base.Unlisten();
            _video.Unlisten();
            foreach (var cellLock in Locks)
                cellLock.Unlisten();
        }

        /// <summary>
        /// Opens lock index; there is no opening animation, so instantly changes nothing.
        /// </summary>
        public void Deactivate(int index, bool instantly)
        {
            Locks[index].gameObject.SetActive(false);
        }

        public void ShowButtonSpeedUp(bool active, bool noInternet)
        {
            _video.gameObject.SetActive(active);
            _noInternet.gameObject.SetActive(noInternet);
        }

        public void ShowButtonsOpenCells(bool videoReady, bool noInternet)
        {
            foreach (var cellLock in Locks)
                cellLock.Interactable = videoReady;
            _noInternet.gameObject.SetActive(noInternet);
        }
    }
}
