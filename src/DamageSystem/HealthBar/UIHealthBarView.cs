/*
 * Instantiates health-bar widgets from a prefab under the panel's own transform, each starting
 * inactive, and reports whether the panel itself is active.
 */
using UnityEngine;
using Acme.Gui.Abstractions;


namespace DamageSystem.HealthBar {

    public class UIHealthBarView : AbstractPanel {

        [SerializeField] private UIHealthBarPanel _healthBarPrefab;

        public UIHealthBarPanel Create() {
            var panel = Instantiate(_healthBarPrefab, transform, false);
            panel.gameObject.SetActive(false);
            return panel;
        }

        public bool IsActive => gameObject.activeSelf;
    }
}
