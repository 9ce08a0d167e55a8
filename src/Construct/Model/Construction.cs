using System;
using Construct.Logic;
using Survival.Controllers;
using Survival.Widgets;
using UnityEngine;

namespace Construct.Model
{
    /// <summary>
    /// Data of a buildable piece: where it goes (Placement), what holds it up (SectionType), and
    /// for a station its kind, storage sizes, recipes and flag keys; a ladder can be climbed.
    /// </summary>
    [Serializable]
    public class Construction
    {
        public string Uid;
        public Air.Air Placement;
        public SectionType SectionType;
        public string StationKind;
        public int InputSize;
        public int OutputSize;
        public string[] Recipes = new string[0];
        public string[] Data = new string[0];
        /// <summary>
        /// A ladder: its collider is a trigger that lets the player climb.
        /// </summary>
        public bool Ladder;

        [NonSerialized] private GameObject _prefab;

        /// <summary>
        /// The piece's model: an inactive object named after the construction with a collider the
        /// player can stand on or bump into (floors are on the "Foundation" layer), and the tree's
        /// ChristmasTreeView; clones are switched on where they are built.
        /// </summary>
        public GameObject Prefab
        {
            get
            {
                if (_prefab == null)
                {
                    _prefab = new GameObject(Uid);
                    _prefab.SetActive(false);
                    var collider = _prefab.AddComponent<BoxCollider>();
                    switch (Placement)
                    {
                        case Air.Air.Ground:
                            _prefab.layer = LayerMask.NameToLayer("Foundation");
                            collider.size = new Vector3(1, 0.2f, 1);
                            collider.center = new Vector3(0, -0.1f, 0);
                            break;
                        case Air.Air.Wall:
                            collider.size = new Vector3(1, 1, 0.1f);
                            collider.center = new Vector3(0, 0.5f, 0);
                            break;
                        default:
                            collider.size = new Vector3(0.5f, 0.5f, 0.5f);
                            collider.center = new Vector3(0, 0.25f, 0);
                            break;
                    }

                    if (Ladder)
                    {
                        collider.isTrigger = true;
                        _prefab.AddComponent<LadderController>();
                    }

                    if (StationKind == "Christmas")
                    {
                        _prefab.AddComponent<ChristmasTreeView>();
                    }
                }

                return _prefab;
            }
        }

        /// <summary>
        /// The section this construction would make at location, turned by rotation degrees.
        /// </summary>
        public Section GetSection(GridPosition location, int rotation)
        {
            return new Section
            {
                Element = Uid,
                X = location.X,
                Y = location.Y,
                Z = location.Z,
                Orientation = Placement,
                Rotation = rotation
            };
        }
    }
}
