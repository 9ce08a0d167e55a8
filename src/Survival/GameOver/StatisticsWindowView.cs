using System;
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.GameOver
{
    /// <summary>
    /// Game-over statistics: the death reason as heading, then survival time, enemy kills and
    /// resources collected, and the Next button.
    /// </summary>
    public class StatisticsWindowView : AbstractPanel
    {
        [SerializeField] private Text _heading;
        [SerializeField] private Text _time;
        [SerializeField] private Text _kills;
        [SerializeField] private Text _resources;
        [SerializeField] private Button _next;

        public void SetHeading(string heading)
        {
            _heading.text = heading;
        }

        /// <summary>
        /// Values come in the order survival time, enemy kills, resources collected.
        /// </summary>
        public void Show(long[] stats)
        {
            _time.text = stats[0].ToString();
            _kills.text = stats[1].ToString();
            _resources.text = stats[2].ToString();
        }

        /// <summary>
        /// Replaces an earlier handler, so Next answers once.
        /// </summary>
        public void Listen(Action onNext)
        {
            _next.onClick.RemoveAllListeners();
            _next.onClick.AddListener(() => onNext());
        }

        public override void Unlisten()
        {
            _next.onClick.RemoveAllListeners();
        }
    }
}
