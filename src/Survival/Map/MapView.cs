using System;
using Acme.Gui.Abstractions;
using Acme.Joys;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
    /// <summary>
    /// The map's screen, under which the locations and the event panel are attached; dragging its
    /// touchpad pans the map, and its quit button asks to leave the game.
    /// </summary>
    public class MapView : AbstractPanel
    {
        [SerializeField] private Touchpad _pan;
        [SerializeField] private Button _quit;

        public void Listen(JoysPlayer joys, Action onQuit)
        {
            _pan.Listen(joys.Yaw, joys.Pitch);
            _quit.onClick.AddListener(() => onQuit());
        }

        public override void Unlisten()
        {
            _pan.Unlisten();
            _quit.onClick.RemoveAllListeners();
        }
    }
}
