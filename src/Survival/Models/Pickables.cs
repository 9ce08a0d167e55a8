/*
 * Keeps hand-placed pickups in a serialized list and finds one by uid, giving the first match or
 * null when none matches; unlike ItemGenerator's entries these carry no weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Pickups that are placed by hand rather than drawn, looked up by uid.
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/Pickables", fileName = "Pickables")]
    public class Pickables : ScriptableObject
    {
        [SerializeField] private List<Entry> _pickables = new List<Entry>();

        public IPickable Get(string uid)
        {
            return _pickables.FirstOrDefault(x => x.Uid == uid);
        }

        /// <summary>
        /// Fields are set only in the asset and read through IPickable.
        /// </summary>
        [Serializable]
        public class Entry : IPickable
        {
            [SerializeField] private string _uid;
            [SerializeField] private bool _special;

            public string Uid => _uid;
            public bool Special => _special;
        }
    }
}
