using System;
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.GameOver
{
    /// <summary>
    /// Respawn choice after death: back on the raft with the gear after a video, or back on the raft
    /// without it.
    /// </summary>
    public class RespawnWindowView : AbstractPanel
    {
        [SerializeField] private Text _header;
        [SerializeField] private Text _videoLabel;
        [SerializeField] private Text _respawnLabel;
        [SerializeField] private Button _video;
        [SerializeField] private Button _respawn;

        public void SetTexts(string header, string video, string respawn)
        {
            _header.text = header;
            _videoLabel.text = video;
            _respawnLabel.text = respawn;
        }

        public void Listen(Action onVideo, Action onRespawn)
        {
            _video.onClick.AddListener(() => onVideo());
            _respawn.onClick.AddListener(() => onRespawn());
        }

        public override void Unlisten()
        {
            _video.onClick.RemoveAllListeners();
            _respawn.onClick.RemoveAllListeners();
        }
    }
}
