using System;
using UnityEngine;

namespace Construct.Model
{
    /// <summary>
    /// One built piece of the raft: which construction (Element), where on the grid and in the
    /// world, and how it is placed and turned.
    /// </summary>
    [Serializable]
    public class Section
    {
        public string Uid;
        public string Element;
        public int X;
        public int Y;
        public int Z;
        public Vector3 Position;
        public Air.Air Orientation;
        public float Rotation;
    }
}
