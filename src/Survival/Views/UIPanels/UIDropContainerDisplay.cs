/*
 * Pool of cell widgets for a storage. Initialize hides every cell, then clears and activates one
 * for each storage slot, reusing inactive cells before instantiating and injecting new ones.
 * Refresh writes into a cell by index.
 */
using Acme.Helpers;
using Containers;
using Containers.Models;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Zenject;

namespace Survival.Views.UIPanels {
    public class UIDropContainerDisplay : MonoBehaviour {
        [SerializeField] private UIDropContainerCell _prefab;
        public readonly List<UIDropContainerCell> Cells = new List<UIDropContainerCell>();

        [Inject] private DiContainer _di;
        private Transform _container;

        public void Initialize(IStorage storage) {
            _container = transform;
            Build(storage.Length);
        }

        /// <summary>
        /// Deactivating everything first lets a smaller storage hide the surplus cells left from a
        /// larger one.
        /// </summary>
        private void Build(int count) {
            foreach (var cell in Cells) {
                cell.Deactivate();
            }

            for (int i = 0; i < count; i++) {
                var cell = Get();
                cell.Clear();
                cell.Activate();
            }
        }

        private UIDropContainerCell Get() {
            // Takes the first inactive cell. After Build deactivates all cells, they are reused in
            // list order, so cell i matches slot i.
            return Cells.FirstOrDefault(x => !x.gameObject.activeSelf) ?? Create();
        }

        private UIDropContainerCell Create() {
            var element = GameObject.Instantiate(_prefab, _container, false);
            _di.InjectGameObject(element.gameObject);
            Cells.Add(element);
            return element;
        }

        public void Refresh(int number, Sprite sprite, int count, string name, Color color) {
            // The index follows list order, which can extend past the storage length into
            // deactivated cells.
            Cells[number].Set(sprite, count, name, color);
        }
    }
}
