/*
 * Shows the player's health, hunger and thirst as fill bars with their values, and shows the
 * experience progress, the level and a gain text that stays visible for a short time. Video
 * buttons offer to top up hunger and thirst. A hit signal that carries a position is forwarded to
 * the zone damage widget. Each restore button reports which status it restores and passes itself
 * back, so the caller can lock or hide it. Update hides the gain text once its time runs out.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Models;
using Survival.Signals;
using Survival.Widgets;
using Survival.Widgets.Enums;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Views.Panels
{
    /// <summary>
    /// HUD bars for health, hunger and thirst with the video top-up buttons, and the experience
    /// bar with the level and the last gain.
    /// </summary>
    public class UIHudStatusBar : AbstractPanel
    {
        [SerializeField] private Image _health;
        [SerializeField] private Text _healthValue;
        [SerializeField] private Image _hunger;
        [SerializeField] private Text _hungerValue;
        [SerializeField] private Image _thirst;
        [SerializeField] private Text _thirstValue;
        [SerializeField] private UISimpleButton _restoreHunger;
        [SerializeField] private UISimpleButton _restoreThirst;
        [SerializeField] private Image _expirienceProgress;
        [SerializeField] private Text _level;
        [SerializeField] private Text _expirience;
        [SerializeField] private float _expirienceShowTime = 2f;
        [SerializeField] private UIZoneDamage _zoneDamage;

        /// <summary>
        /// Time.time at which the gain text should be hidden; ShowExpirience sets it and Update
        /// checks it every frame.
        /// </summary>
        private float _expirienceHideAt;

        [Inject]
        private void Construct(DamageWithPosition damage)
        {
            // Only the damage amount and the attacker's position reach the widget; the attacker
            // uid is ignored.
            damage.Listen((uid, amount, position) => _zoneDamage.Act(amount, position));
        }

        public void Listen(Action<RestoringType, UISimpleButton> onRestore)
        {
            // The button is passed along with its type so the handler can lock or hide that same
            // button, for example through HungerRestoringLocked.
            _restoreHunger.Listen(() => onRestore(RestoringType.Hunger, _restoreHunger));
            _restoreThirst.Listen(() => onRestore(RestoringType.Thirst, _restoreThirst));
        }

        public override void Unlisten()
        {
            _restoreHunger.Unlisten();
            _restoreThirst.Unlisten();
        }

        public void Refresh(PlayerStatus status)
        {
            Set(_health, _healthValue, status.Health);
            Set(_hunger, _hungerValue, status.Hunger);
            Set(_thirst, _thirstValue, status.Thirst);
        }

        private static void Set(Image bar, Text value, Status status)
        {
            // The bar fill comes from the normalized status, while the label shows the raw Value.
            bar.fillAmount = status.Normalized();
            value.text = status.Value.ToString();
        }

        public void HungerRestoringActive(bool active)
        {
            SetRestoring(_restoreHunger, active);
        }

        public void ThirstRestoringActive(bool active)
        {
            SetRestoring(_restoreThirst, active);
        }

        /// <summary>
        /// A hidden button is unlocked again, so the next offer can be taken.
        /// </summary>
        private static void SetRestoring(UISimpleButton button, bool active)
        {
            // Hiding clears any lock set by HungerRestoringLocked or ThirstRestoringLocked, so the
            // button can be pressed when it is shown again; showing keeps the current lock.
            if (!active)
                button.Interactable = true;
            button.gameObject.SetActive(active);
        }

        /// <summary>
        /// After a failed video the button stays visible but cannot be pressed until it is next
        /// hidden.
        /// </summary>
        public void HungerRestoringLocked()
        {
            _restoreHunger.Interactable = false;
        }

        public void ThirstRestoringLocked()
        {
            _restoreThirst.Interactable = false;
        }

        public void ShowExpirience(string text)
        {
            _expirience.text = text;
            _expirience.gameObject.SetActive(true);
            // Each new gain restarts the timer: with the default 2 seconds, a gain shown at 10 and
            // another at 11 stays on screen until 13.
            _expirienceHideAt = Time.time + _expirienceShowTime;
        }

        public void SetProgress(float progress)
        {
            // The progress value is passed through unchanged; Unity clamps fillAmount to the range
            // 0 to 1.
            _expirienceProgress.fillAmount = progress;
        }

        public void SetLevel(int level)
        {
            _level.text = level.ToString();
        }

        private void Update()
        {
            // The text stays hidden until the next ShowExpirience call activates it again.
            if (_expirience.gameObject.activeSelf && Time.time >= _expirienceHideAt)
                _expirience.gameObject.SetActive(false);
        }
    }
}
