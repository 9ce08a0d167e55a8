// Stand-in for Unity's plain physics: colliders with a size (Box, Sphere, Capsule, CharacterController),
// Bounds, LayerMask, Physics.OverlapSphere and Raycast(All) over the live colliders, a blank Rigidbody.
// Trigger messages (OnTriggerEnter/Stay/Exit) are sent by EngineLoop each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool isTrigger { get; set; }

        /// <summary>Half size in local units, before the transform's scale.</summary>
        internal virtual Vector3 LocalExtents => new Vector3(0.5f, 0.5f, 0.5f);

        internal virtual Vector3 LocalCenter => Vector3.zero;

        internal bool Live => Object.IsAlive(this) && _enabled && gameObject.activeInHierarchy;

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var e = LocalExtents;
                // Extents are scaled per axis but never rotated, so a rotated collider keeps its
                // unrotated size; Unity's bounds grow to enclose the rotated shape.
                var size = new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z)) * 2f;
                return new Bounds(transform.TransformPoint(LocalCenter), size);
            }
        }

        /// <summary>
        /// Every shape but the sphere is tested as this box, so capsules and character controllers
        /// have square ends, unlike Unity's real shapes.
        /// </summary>
        internal virtual float DistanceTo(Vector3 point) => (float) Math.Sqrt(bounds.SqrDistance(point));

        internal virtual bool Ray(Ray ray, out float distance) => bounds.IntersectRay(ray, out distance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalExtents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalExtents => new Vector3(radius, radius, radius);
        private float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override float DistanceTo(Vector3 point) => Math.Max(0f, Vector3.Distance(point, transform.TransformPoint(center)) - WorldRadius);

        internal override bool Ray(Ray ray, out float distance)
        {
            var c = transform.TransformPoint(center);
            var r = WorldRadius;
            var oc = ray.origin - c;
            var b = Vector3.Dot(oc, ray.direction);
            var disc = b * b - (oc.sqrMagnitude - r * r);
            distance = 0f;
            if (disc < 0f) return false;
            var sq = (float) Math.Sqrt(disc);
            var t = -b - sq;
            if (t < 0f) t = -b + sq;
            if (t < 0f) return false;
            distance = t;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalExtents => direction == 0 ? new Vector3(height / 2f, radius, radius) : direction == 2 ? new Vector3(radius, radius, height / 2f) : new Vector3(radius, height / 2f, radius);
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public float skinWidth { get; set; } = 0.08f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalExtents => new Vector3(radius, height / 2f, radius);

        /// <summary>Moves by motion; a downward move stops on the top of a solid collider below.</summary>
        public void Move(Vector3 motion)
        {
            var start = transform.position;
            var target = start + motion;
            // Only level or downward moves are checked, and only against a collider straight
            // below; other motion passes through colliders, and no CollisionFlags come back,
            // unlike Unity's Move.
            if (motion.y <= 0f)
            {
                var bottom = transform.TransformPoint(center) + Vector3.down * (height / 2f * Math.Abs(transform.lossyScale.y));
                var reach = -motion.y + skinWidth;
                var ray = new Ray(bottom + Vector3.up * skinWidth, Vector3.down);
                if (Physics.RaycastSolid(ray, reach + skinWidth, this, out var hit))
                    target.y = start.y + (hit.point.y - bottom.y);
            }
            transform.position = target;
        }
    }

    /// <summary>Only marks a moving body (trigger messages need one on either side, as in Unity).</summary>
    public class Rigidbody : Component
    {
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get { return _origin; } set { _origin = value; } }
        public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
        public Vector3 GetPoint(float distance) => _origin + _direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct Bounds
    {
        private Vector3 _center;
        private Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        public Vector3 min => _center - _extents;
        public Vector3 max => _center + _extents;

        public bool Intersects(Bounds other) =>
            min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;

        public Vector3 ClosestPoint(Vector3 point) => Vector3.Min(Vector3.Max(point, min), max);

        public float SqrDistance(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude;

        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            var tMin = float.NegativeInfinity;
            var tMax = float.PositiveInfinity;
            for (var i = 0; i < 3; i++)
            {
                var o = ray.origin[i];
                var d = ray.direction[i];
                if (Math.Abs(d) < 1E-8f)
                {
                    if (o < min[i] || o > max[i]) return false;
                    continue;
                }
                var t1 = (min[i] - o) / d;
                var t2 = (max[i] - o) / d;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (tMax < 0f) return false;
            distance = tMin >= 0f ? tMin : 0f;
            return true;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        private static readonly List<string> _names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
        };

        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>Layers 0-7 are Unity's; other names get the next free layer on first use.</summary>
        public static int NameToLayer(string layerName)
        {
            var index = _names.IndexOf(layerName);
            if (index >= 0 && !string.IsNullOrEmpty(layerName)) return index;
            // Unity returns -1 for a name not set up in the Tag Manager; here an unknown name is
            // given a new layer, and -1 comes only once 32 layers are taken.
            if (_names.Count >= 32) return -1;
            _names.Add(layerName);
            return _names.Count - 1;
        }

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var n in layerNames)
            {
                var layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;

        public static bool queriesHitTriggers { get; set; } = true;

        private static IEnumerable<Collider> Live(int layerMask, QueryTriggerInteraction triggers)
        {
            return Object.FindObjectsOfType<Collider>()
                .Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0)
                .Where(c => !c.isTrigger || triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Live(layerMask, queryTriggerInteraction).Where(c => c.DistanceTo(position) <= radius).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            var hits = Hits(new Ray(origin, direction), maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal, null);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Hits(ray, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal, null);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);

        internal static bool RaycastSolid(Ray ray, float maxDistance, Collider ignore, out RaycastHit hit)
        {
            var hits = Hits(ray, maxDistance, AllLayers, QueryTriggerInteraction.Ignore, ignore);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        private static RaycastHit[] Hits(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction triggers, Collider ignore)
        {
            var list = new List<RaycastHit>();
            foreach (var c in Live(layerMask, triggers))
            {
                if (ignore != null && c.gameObject == ignore.gameObject) continue;
                // A ray starting inside a collider hits it here (a box at distance 0, a sphere
                // where the ray leaves it); Unity's raycasts skip colliders that contain the
                // origin.
                if (c.Ray(ray, out var distance) && distance <= maxDistance)
                {
                    var point = ray.GetPoint(distance);
                    list.Add(new RaycastHit { point = point, distance = distance, collider = c });
                }
            }
            // Hits come sorted nearest first; Unity's RaycastAll gives no guaranteed order.
            return list.OrderBy(h => h.distance).ToArray();
        }
    }
}
