/*
 * Shows one island event's name, description and price, and switches its buttons by the event's
 * state. SetEvent stores the data and the start flag. After that, Update reapplies the state every
 * frame while the panel is active, so the countdown and the Reward button follow the event without
 * further calls. Listen adds the click handlers and Unlisten removes them.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.MapEvents;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
    /// <summary>
    /// Panel of one island event. Before a start it shows the price and Start (only while no
    /// event runs); while the event runs, the time left and SpeedUp; once it has ended, Reward.
    /// </summary>
    public class EventPanel : AbstractPanel
    {
        [SerializeField] private Text _name;
        [SerializeField] private Text _description;
        [SerializeField] private Text _price;
        [SerializeField] private Text _time;
        [SerializeField] private Text _dublon;
        [SerializeField] private Button _start;
        [SerializeField] private Button _reward;
        [SerializeField] private Button _speedUp;
        [SerializeField] private Button _close;

        private EventData _data;
        /// <summary>
        /// Kept from SetEvent. Start is shown only when this is true and the event hasn't started.
        /// </summary>
        private bool _canStart;

        public void Listen(Action onStart, Action onReward, Action onSpeedUp, Action onClose)
        {
            _start.onClick.AddListener(() => onStart());
            _reward.onClick.AddListener(() => onReward());
            _speedUp.onClick.AddListener(() => onSpeedUp());
            _close.onClick.AddListener(() => onClose());
        }

        public override void Unlisten()
        {
            _start.onClick.RemoveAllListeners();
            _reward.onClick.RemoveAllListeners();
            _speedUp.onClick.RemoveAllListeners();
            _close.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Only deactivates the object. _data stays set, so the state is refreshed again as soon as
        /// the panel is reactivated.
        /// </summary>
        public override void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetDublon(int dublon)
        {
            _dublon.text = dublon.ToString();
        }

        /// <summary>
        /// canStart is true while no event is running.
        /// </summary>
        public void SetEvent(string name, string description, EventData data, bool canStart)
        {
            gameObject.SetActive(true);
            _name.text = name;
            _description.text = description;
            _price.text = data.DublonPrice.ToString();
            _data = data;
            _canStart = canStart;
            RefreshState();
        }

        private void Update()
        {
            // Nothing to show before the first SetEvent.
            if (_data != null)
                RefreshState();
        }

        private void RefreshState()
        {
            bool running = _data.IsStarted && !_data.IsFinished;
            _start.gameObject.SetActive(_canStart && !_data.IsStarted);
            _price.gameObject.SetActive(!_data.IsStarted);
            _speedUp.gameObject.SetActive(running);
            _time.gameObject.SetActive(running);
            _reward.gameObject.SetActive(_data.IsFinished);

            if (running)
            {
                // Rounded up so a partial second still counts. For example, 3725.2 s becomes 3726
                // and is shown as 01:02:06.
                var left = (int)Math.Ceiling(_data.GetRemainingTime());
                _time.text = (left / 3600).ToString("D2") + ":" + (left % 3600 / 60).ToString("D2") + ":" +
                             (left % 60).ToString("D2");
            }
        }
    }
}
