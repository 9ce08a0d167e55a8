/*
 * An asset holding the list of buildable pieces. Find searches that list in order by uid,
 * returning the first match when uids repeat and null when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Construct.Model
{
    /// <summary>
    /// Every buildable piece, by uid.
    /// </summary>
    [CreateAssetMenu(menuName = "Construct/Constructions", fileName = "Constructions")]
    public class Constructions : ScriptableObject
    {
        [SerializeField] private List<Construction> _constructions = new List<Construction>();

        public Construction Find(string uid)
        {
            return _constructions.FirstOrDefault(x => x.Uid == uid);
        }
    }
}
