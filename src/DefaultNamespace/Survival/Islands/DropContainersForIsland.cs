using System;
using Survival.Controllers;
using Survival.Models;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    /// <summary>
    /// A loot container placed on an island: its model, its kind and its place beside the island's
    /// centre.
    /// </summary>
    [Serializable]
    public class DropContainersForIsland
    {
        public DropContainerModel Container;
        public DropContainerManager.Container.ContainerType Type;
        public Vector3 Offset;
    }
}
