/*
 * Resolves a pickable by uid, using the Pickables model entry when there is one and otherwise
 * asking the item generator.
 */
using Survival.Models;
using Spreadsheets;
using UnityEngine;

namespace Survival.Controllers
{
    public class PickablesManager
    {
        private readonly ItemGenerator _generators;
        private readonly Models.Pickables _pickables;

        public PickablesManager(ItemGenerator generators, Models.Pickables pickables)
        {
            _generators = generators;
            _pickables = pickables;
        }

        public IPickable Get(string uid)
        {
            return _pickables.Get(uid) ?? _generators.Get(uid);
        }
    }
}
