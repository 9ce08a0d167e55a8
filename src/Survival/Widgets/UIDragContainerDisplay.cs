/*
 * Shows the slots of an IStorage as a pool of draggable cell widgets parented under this
 * transform. Initialize stores the storage and builds one active cell per slot, reusing inactive
 * pooled cells before instantiating new ones. Refresh then copies each slot's item icon, quantity,
 * durability and selection onto the cell with the same index. Each created cell gets its own
 * ItemObjectDescription at the matching index of a parallel list, so Cells and _descriptions stay
 * aligned. Listen wires click and drag handlers by cell index and needs Initialize to have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Helpers;
using Containers;
using DefaultNamespace;
using DefaultNamespace.Survival.Tutorials;
using InteractableDescription.Views;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Widgets
{
    public class UIDragContainerDisplay : MonoBehaviour
    {
        [SerializeField] private UIDragItemCell _prefab;
        
        private readonly List<ItemObjectDescription> _descriptions = new List<ItemObjectDescription>();
        private IStorage _storage;
        
        [Inject] private DiContainer _di;
        
        private Transform _container;
        
        public readonly List<UIDragItemCell> Cells = new List<UIDragItemCell>();

        public void Initialize(IStorage storage)
        {
            _storage = storage;
            _container = transform;
            Build(storage.Length);
        }
        
        /// <summary>
        /// Hides every pooled cell first, then activates count of them. Get takes the first
        /// inactive cell each time, so with 10 pooled cells and 6 slots, cells 0 to 5 are shown and
        /// 6 to 9 stay hidden. With 4 pooled cells and 6 slots, all 4 are reused and 2 are created.
        /// </summary>
        private void Build(int count)
        {
            // Deactivate all others
            foreach (var cell in Cells)
            {
                GameObjectHelpers.Deactivate(cell);
            }
            
            for (var i = 0; i < count; i++)
            {
                var cell = Get();
                cell.Clear();
                GameObjectHelpers.Activate(cell);
            }
        }

        /// <summary>
        /// Falls back to Create only when no pooled cell is inactive, so the pool grows only as far
        /// as the largest storage built.
        /// </summary>
        private UIDragItemCell Get()
        {
            return Cells.FirstOrDefault(x => !x.gameObject.activeSelf) ?? Create();
        }

        private UIDragItemCell Create()
        {
            var cell = UnityEngine.Object.Instantiate(_prefab, _container, false);

            // The description is added in the same step as the cell, so _descriptions[i] always
            // belongs to Cells[i].
            var description = cell.gameObject.AddComponent<ItemObjectDescription>();
            _descriptions.Add(description);

            _di.InjectGameObject(cell.gameObject);
            Cells.Add(cell);
            
            return cell;
        }

        /// <summary>
        /// Storage slot i is written to Cells[i] and _descriptions[i], which relies on Build having
        /// made at least as many cells as the storage has slots.
        /// </summary>
        public void Refresh()
        {
            for (var i = 0; i < _storage.Cells.Length; i++)
            {
                var model = _storage.Cells[i];
                
                if (model.Thing == null)
                {
                    Cells[i].Clear();

                    _descriptions[i].SetItem(null);
                }

                else
                {
                    _descriptions[i].SetItem(model.Thing);
                    
                    if (Cells[i] == null) continue;
                    if (model is null) continue;
                    if (model.Thing.Icon is null) continue;
                    
                    Cells[i].Set(model.Thing.Icon, model.Quantity.ToString(), model.DurabilityPercent);
                    
                    if (model.Selected)
                    {
                        Cells[i].Select();
                        continue;
                    }

                    Cells[i].Deselect();
                }
            }
        }

        /// <summary>
        /// Each cell receives its own list index, so a callback reports the slot position together
        /// with the current storage.
        /// </summary>
        public void Listen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, UIDragItem dragItem)
        {
            
            for (var i = 0; i < Cells.Count; i++)
            {
                Cells[i].Listen(i, onClick, onDrag, dragItem, _storage);
 
            }
        }

        public void Unlisten()
        {
            foreach (var cell in Cells)
            {
                cell.Unlisten();
            }
        }
    }
}
