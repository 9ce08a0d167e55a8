/*
 * Drives the in-game HUD. Listen binds the joystick and touchpad to the player's input axes and
 * every button to a caller callback, and Unlisten undoes the same set. Setters switch the action
 * icon, blink, power bar, dublon offer and map and home buttons. ShowItemGet and Update run a
 * timed notice that hides itself, and Awake hides the optional parts.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Joys;
using Other.UISupport;
using Survival.Signals;
using Survival.Views.PrimitiveView.Models;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// The HUD's controls: the movement joystick and the look touchpad that write the player's
    /// input, the action button with its icon, blink and power bar, the window buttons, the dublon
    /// offer and the "item received" line.
    /// </summary>
    public class UIHudControlsPanel : AbstractPanel
    {
        /// <summary>
        /// Reports press (pointer down) and release (pointer up); its click, which follows the
        /// release of a tap, runs the click callback.
        /// </summary>
        public class ActionButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
        {
            /// <summary>
            /// Held between Listen and Unlisten; while it is null, presses are ignored.
            /// </summary>
            private Action<bool, PointerEventData> _onPress;
            private UnityEngine.UI.Button _button;

            public void Listen(Action<bool, PointerEventData> onPress, Action onClick)
            {
                _onPress = onPress;
                // The Button is found or added once and then cached, so repeated Listen calls
                // reuse it.
                if (_button == null)
                {
                    _button = GetComponent<UnityEngine.UI.Button>();
                    if (_button == null)
                        _button = gameObject.AddComponent<UnityEngine.UI.Button>();
                }

                // Clearing first keeps a single click handler, so a second Listen replaces the old
                // callback instead of adding to it.
                _button.onClick.RemoveAllListeners();
                _button.onClick.AddListener(() => onClick());
            }

            public void Unlisten()
            {
                _onPress = null;
                // Guards an Unlisten that comes before any Listen, when no Button has been fetched
                // yet.
                if (_button != null)
                    _button.onClick.RemoveAllListeners();
            }

            public void OnPointerDown(PointerEventData eventData)
            {
                // Press and release go to the same callback, told apart by the bool: true on down,
                // false on up.
                if (_onPress != null)
                    _onPress(true, eventData);
            }

            public void OnPointerUp(PointerEventData eventData)
            {
                if (_onPress != null)
                    _onPress(false, eventData);
            }
        }

        [SerializeField] private Joystick _move;
        [SerializeField] private Touchpad _look;
        [SerializeField] private ActionButton _action;
        [SerializeField] private Image _actionIcon;
        [SerializeField] private Image _blink;
        [SerializeField] private UIProgressBarHideable _power;
        [SerializeField] private UISimpleButton _pause;
        [SerializeField] private UISimpleButton _map;
        [SerializeField] private UISimpleButton _backpack;
        [SerializeField] private UISimpleButton _crafting;
        [SerializeField] private UISimpleButton _home;
        [SerializeField] private UISimpleButton _exit;
        [SerializeField] private UISimpleButton _dublon;
        [SerializeField] private Text _dublonTime;
        [SerializeField] private Text _dublonDescription;
        [SerializeField] private Transform _belt;
        [SerializeField] private Image _itemGetIcon;
        [SerializeField] private Text _itemGet;
        [SerializeField] private float _itemGetShowTime = 2f;

        private float _itemGetHideAt;

        public Touchpad LookTouchpad => _look;

        /// <summary>
        /// These parts start hidden and come back only through their setters: the dublon button and
        /// time through SetDublonButton, the description through ShowDublonDescription, the blink
        /// through SetBlink, and the item line through ShowItemGet.
        /// </summary>
        private void Awake()
        {
            _dublon.gameObject.SetActive(false);
            _dublonTime.gameObject.SetActive(false);
            _dublonDescription.gameObject.SetActive(false);
            _blink.gameObject.SetActive(false);
            _itemGet.gameObject.SetActive(false);
            _itemGetIcon.gameObject.SetActive(false);
        }

        public void Listen(JoysPlayer player, Action onPause, Action onMap, Action onBackpack,
            Action onCrafting, Action onAction, Action<bool, PointerEventData> onPress, Action onDublon,
            Action onHome, Action onExit)
        {
            // The joystick's two axes feed the player's sideways and straight movement, and the
            // touchpad's two axes feed yaw and pitch.
            _move.Listen(player.Sideways, player.Straight);
            _look.Listen(player.Yaw, player.Pitch);
            // The action button reports each press and release to onPress, and a completed tap to
            // onAction.
            _action.Listen(onPress, onAction);
            _pause.Listen(onPause);
            _map.Listen(onMap);
            _backpack.Listen(onBackpack);
            _crafting.Listen(onCrafting);
            _dublon.Listen(onDublon);
            _home.Listen(onHome);
            _exit.Listen(onExit);
        }

        public override void Unlisten()
        {
            _move.Unlisten();
            _look.Unlisten();
            _action.Unlisten();
            _pause.Unlisten();
            _map.Unlisten();
            _backpack.Unlisten();
            _crafting.Unlisten();
            _dublon.Unlisten();
            _home.Unlisten();
            _exit.Unlisten();
        }

        /// <summary>
        /// A screen opened over the HUD stops the action button's blink.
        /// </summary>
        public void OnScreenStateChange(ScreenState state)
        {
            // Only a change to a screen other than None clears the blink; returning to None leaves
            // it off until SetBlink(true) is called.
            if (state != ScreenState.None)
                SetBlink(false);
        }

        public void OnHideBelt(bool hide)
        {
            // The parameter is inverted: true hides the belt.
            _belt.gameObject.SetActive(!hide);
        }

        public void ShowButtons(bool map, bool home)
        {
            _map.gameObject.SetActive(map);
            _home.gameObject.SetActive(home);
        }

        public void SetAction(string icon)
        {
            UISupport.SetSprite(_actionIcon, icon);
        }

        public void SetBlink(bool blink)
        {
            _blink.gameObject.SetActive(blink);
        }

        public void SetPower(float power)
        {
            _power.Set(power);
        }

        /// <summary>
        /// Turning the offer off also closes its description, so no description stays after its
        /// button is gone; turning it on leaves the description hidden until ShowDublonDescription
        /// is called.
        /// </summary>
        public void SetDublonButton(bool active)
        {
            _dublon.gameObject.SetActive(active);
            _dublonTime.gameObject.SetActive(active);
            if (!active)
                DublonClose();
        }

        public void SetDublonTime(string time)
        {
            _dublonTime.text = time;
        }

        public void ShowDublonDescription()
        {
            _dublonDescription.gameObject.SetActive(true);
        }

        public void DublonClose()
        {
            _dublonDescription.gameObject.SetActive(false);
        }

        public void ShowItemGet(ItemAdd item)
        {
            _itemGetIcon.sprite = item.Icon;
            _itemGet.text = item.Text;
            _itemGetIcon.gameObject.SetActive(true);
            _itemGet.gameObject.SetActive(true);
            // Each call restarts the timer. With the 2 s default, a notice shown at time 10 hides
            // at 12, and a second notice at 11 pushes that to 13.
            _itemGetHideAt = Time.time + _itemGetShowTime;
        }

        private void Update()
        {
            // The time is checked only while the line is visible, and the icon and text hide
            // together.
            if (_itemGet.gameObject.activeSelf && Time.time >= _itemGetHideAt)
            {
                _itemGet.gameObject.SetActive(false);
                _itemGetIcon.gameObject.SetActive(false);
            }
        }
    }
}
