using System;
using System.Collections.Generic;
using System.Linq;
using Survival.Ai.Enemy;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// The kinds of island with their picture, place, swim time, zombies and loot containers; the
    /// zombie they hold; the cooldown of a visited island; and the icon of each trophy.
    /// </summary>
    [CreateAssetMenu(menuName = "Settings/Island prefabs", fileName = "IslandPrefabs")]
    public class IslandPrefabs : ScriptableObject
    {
        [Serializable]
        public class Island
        {
            public string Type;
            public string Picture;
            public string Description;
            public Vector3 Position;
            public int SwimTime;
            public int Enemies;
            public List<string> Containers = new List<string>();
        }

        [Serializable]
        public class TrophyIcon
        {
            public string Uid;
            public string Icon;
        }

        public List<Island> Islands = new List<Island>();
        public EnemyModel Enemy = new EnemyModel();
        public EnemyModel Swimmer = new EnemyModel();
        public float Cooldown = 3600f;
        public List<TrophyIcon> Icons = new List<TrophyIcon>();

        public Island Get(string type)
        {
            return Islands.First(x => x.Type == type);
        }

        public string GetPicture(string islandType)
        {
            return Get(islandType).Picture;
        }

        /// <summary>
        /// The icon of each trophy uid, in the same order; an empty slot stays null and a uid
        /// without an icon of its own is its own icon name.
        /// </summary>
        public string[] GetImages(string[] trophies)
        {
            return trophies.Select(uid =>
            {
                if (uid == null)
                    return null;
                var icon = Icons.FirstOrDefault(x => x.Uid == uid);
                return icon != null ? icon.Icon : uid;
            }).ToArray();
        }
    }
}
