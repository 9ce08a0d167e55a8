/*
 * Shows the pause settings and sends each change to the callbacks given in Listen, while the
 * setters push stored values back into the sliders and labels. Listen and Unlisten cover the same
 * six controls, so closing the window leaves no button or slider handler behind.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views
{
    /// <summary>
    /// The pause window with the settings: volume and look sensitivity sliders, language,
    /// vibration and graphics switches. Sensitivity is shown offset by -0.5 (PauseManager).
    /// </summary>
    public class UIPauseView : AbstractPanel
    {
        [SerializeField] private Slider _volume;
        [SerializeField] private Slider _sensitivity;
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _language;
        [SerializeField] private UISimpleButton _vibration;
        [SerializeField] private Text _vibrationState;
        [SerializeField] private UISimpleButton _graphics;
        [SerializeField] private Text _graphicsState;

        public void Listen(Action onClose, Action<float> onVolume, Action<float> onSensitivity, Action onLanguage,
            Action onVibration, Action onGraphics)
        {
            _close.Listen(onClose);
            _language.Listen(onLanguage);
            _vibration.Listen(onVibration);
            _graphics.Listen(onGraphics);
            // Slider events are cleared before adding, so a repeated Listen without Unlisten still
            // leaves one handler per slider instead of firing the callback twice.
            _volume.onValueChanged.RemoveAllListeners();
            _volume.onValueChanged.AddListener(value => onVolume(value));
            _sensitivity.onValueChanged.RemoveAllListeners();
            _sensitivity.onValueChanged.AddListener(value => onSensitivity(value));
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _language.Unlisten();
            _vibration.Unlisten();
            _graphics.Unlisten();
            _volume.onValueChanged.RemoveAllListeners();
            _sensitivity.onValueChanged.RemoveAllListeners();
        }

        /// <summary>
        /// Setting value raises onValueChanged when the value differs, so calling this after Listen
        /// sends the volume back to onVolume.
        /// </summary>
        public void SetVolume(float volume)
        {
            _volume.value = volume;
        }

        /// <summary>
        /// The slider spans the offset range -0.5..0.5, set before the value so it is not clamped.
        /// </summary>
        public void SetSensivity(float sensitivity)
        {
            _sensitivity.minValue = -0.5f;
            _sensitivity.maxValue = 0.5f;
            // For example, 0.7 would be clamped to 0.5, and 0.2 is kept as it is; a listened
            // callback hears any change.
            _sensitivity.value = sensitivity;
        }

        public void SetVibration(bool on)
        {
            // The label text is literal, and the flag itself is not stored here, so the caller has
            // to pass it again on every change.
            _vibrationState.text = on ? "On" : "Off";
        }

        public void SetGraphics(bool high)
        {
            _graphicsState.text = high ? "High" : "Low";
        }
    }
}
