using System;
using System.Collections.Generic;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// One island of the sea: where it lies, how long the swim takes, what it holds (loot
    /// containers, zombies), and its cooldown: while TimerId is a running game timer the island is
    /// being regrown, and it is Available again once the timer ends.
    /// </summary>
    [Serializable]
    public class IslandModel
    {
        public int id;
        public string IslandType;
        public string Description;
        public Vector3 Position;
        public int SwimTime;
        public int Enemies;
        public int TimerId;
        public bool Available = true;
        public List<DropContainersForIsland> Containers = new List<DropContainersForIsland>();

        public float Distance => Position.magnitude;
    }
}
