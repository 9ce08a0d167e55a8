/*
 * Extends the station panel with a video button: Listen wires the base station callbacks first and
 * then the video, and Unlisten clears both in the same pairing.
 */
using System;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIPanels
{
    /// <summary>
    /// A workstation: its output grid, its recipe, collect, and a video that doubles the output.
    /// </summary>
    public class UIFabricPanel : UIStationPanel
    {
        [SerializeField] private UISimpleButton _video;
        [SerializeField] private Image _noInternet;

        public void Listen(string name, Action onCollect, Action onVideo, UIDragItem dragItem)
        {
            Listen(name, onCollect, dragItem);
            _video.Listen(onVideo);
        }

        public override void Unlisten()
        {
            base.Unlisten();
            _video.Unlisten();
        }

        /// <summary>
        /// The two flags are independent, so the video button and the no-internet image can both
        /// show, both hide, or show one alone.
        /// </summary>
        public void ShowButtonSpeedUp(bool active, bool noInternet)
        {
            _video.gameObject.SetActive(active);
            _noInternet.gameObject.SetActive(noInternet);
        }
    }
}
