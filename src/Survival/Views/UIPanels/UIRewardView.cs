using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIPanels
{
    /// <summary>
    /// Reward window of an island event: one line per reward, the balance, Take and Double.
    /// </summary>
    public class UIRewardView : AbstractPanel
    {
        [SerializeField] private Text _rewards;
        [SerializeField] private Text _dublon;
        [SerializeField] private Button _take;
        [SerializeField] private Button _double;

        private readonly List<string> _lines = new List<string>();

        public void SetReward(int index, string icon, string count)
        {
            while (_lines.Count <= index)
                _lines.Add(string.Empty);
            _lines[index] = icon + " x" + count;
            _rewards.text = string.Join("\n", _lines);
        }

        public void SetDublon(int dublon)
        {
            _dublon.text = dublon.ToString();
        }

        public void Listen(Action onTake, Action onDouble)
        {
            _take.onClick.AddListener(() => onTake());
            _double.onClick.AddListener(() => onDouble());
        }

        /// <summary>
        /// Also forgets the lines, so a reopened window shows only its new rewards.
        /// </summary>
        public override void Unlisten()
        {
            _take.onClick.RemoveAllListeners();
            _double.onClick.RemoveAllListeners();
            _lines.Clear();
        }
    }
}
