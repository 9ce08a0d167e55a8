/*
 * Keeps one health-bar widget for each damageable object, keyed by that object's base transform,
 * and repositions the widgets every late step. Create asks the view for a new inactive widget and
 * registers it. Remove destroys the widget and unregisters it. Widgets whose AvailableToShow is
 * false are left untouched. Any other widget is shown only when its target is in front of the
 * player and within 20 units of the camera, and it is placed at the target's screen point.
 */
using UnityEngine;
using Acme.Gui.Interfaces;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Spreadsheets.Stepables;
using Survival.Ai.Enemy;
using Survival.Views;
using Survival;
using DamageSystem.HealthBar;

namespace DamageSystem.HelthBar {

    public class HealthBarManager : ILateStepable, IPanel, Survival.IHud {

        private readonly UIHealthBarView _view;
        private readonly Camera _camera;
        private readonly Movement _player;

        private Dictionary<Transform, UIHealthBarPanel> _healthBars;
        private float _delta = 0;
        public string Uid => "HealthBars";
        /// <summary>
        /// Paused whenever the view's game object is inactive.
        /// </summary>
        public bool IsPaused => !_view.IsActive;

        public HealthBarManager(UIHealthBarView view, Movement player, Camera camera) {
            _view = view;
            _player = player;
            _camera = camera;
            _healthBars = new Dictionary<Transform, UIHealthBarPanel>();
        }

        public void LateStep() {
            UpdatePositons();
        }
        public void Attach(Transform parent) {
            _view.Attach(parent);
        }

        public void Detach() {
        }
        public void Listen() {
        }
        public void Unlisten() {
        }

        public UIHealthBarPanel Create(GameObject gameObject) {
            UIHealthBarPanel bar = _view.Create();
            Transform baseTransform = gameObject.GetComponent<BaseDamageableView>().BaseTransform;
            // Add throws if this base transform already has a bar, so an object gets one bar until
            // Remove. The object must also carry a BaseDamageableView.
            _healthBars.Add(baseTransform, bar);
            // The upward screen offset starts at 0 and becomes 0.2 on the first Create. It is
            // shared by every bar.
            _delta = 0.2f;
            return bar;
        }

        public void Remove(GameObject gameObject) {
            // Objects that are already destroyed, or that have no BaseDamageableView, are ignored.
            if (gameObject == null || gameObject.GetComponent<BaseDamageableView>()==null)
                return; 

            Transform baseTransform = gameObject.GetComponent<BaseDamageableView>().BaseTransform;
            if (_healthBars.ContainsKey(baseTransform)) {
                _healthBars[baseTransform].Destroy();
                _healthBars.Remove(baseTransform);
            }
        }

        private void UpdatePositons() {
            foreach (var item in _healthBars) {
                if (!item.Value.AvailableToShow)
                    continue;
                Vector3 deltaVector = item.Key.position - _player.transform.position;
                // The dot product of the player's facing with the unit direction to the target is
                // positive only when the target is less than 90 degrees from that facing, that is,
                // in front.
                float dot = Vector3.Dot(_player.transform.forward, deltaVector.normalized);
                // Distance is measured from the camera, not the player. A target 15 units ahead of
                // the player but 22 from the camera is hidden.
                float distance = Vector3.Distance(_camera.transform.position, item.Key.position);
                if ((dot > 0f) && distance <= 20f) {
                    item.Value.Show(true);
                    Vector3 position = _camera.WorldToScreenPoint(item.Key.position + Vector3.up * _delta);
                    item.Value.SetPosition(position);
                } else
                    item.Value.Show(false);
            }
        }

    }
}
