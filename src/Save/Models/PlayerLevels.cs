using System;
using UnityEngine;

namespace Save.Models
{
    /// <summary>
    /// The level table: the experience each level needs and the craft points it gives. Data in
    /// Resources/PlayerLevels.json.
    /// </summary>
    [CreateAssetMenu(menuName = "Game Data/PlayerLevels", fileName = "PlayerLevels")]
    public class PlayerLevels : ScriptableObject
    {
        public Level[] Levels = new Level[0];

        [Serializable]
        public class Level
        {
            public float Expirience;
            public int CraftPoints;
        }
    }
}
