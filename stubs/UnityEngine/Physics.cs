// Stand-in for the Unity engine's physics queries (OverlapSphere, Raycast) over sphere and box colliders,
// and the fixed layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    /// <summary>
    /// A collider takes part in queries while it is enabled, not destroyed and its object active.
    /// </summary>
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public bool enabled = true;

        public Collider() { all.Add(this); }

        /// <summary>
        /// The collider's point nearest to a world point (the point itself when inside).
        /// </summary>
        internal virtual Vector3 Closest(Vector3 point) { return transform.position; }

        /// <summary>
        /// Where along the ray (in world units) it enters the collider; a ray starting inside does
        /// not hit, as in Unity.
        /// </summary>
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0f; return false; }
    }

    /// <summary>
    /// A sphere at the transform's position; the largest axis of the world scale scales the radius.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.LossyScale();
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override Vector3 Closest(Vector3 point)
        {
            Vector3 offset = point - transform.position;
            float r = WorldRadius;
            return offset.sqrMagnitude <= r * r ? point : transform.position + offset.normalized * r;
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - transform.position;
            float r = WorldRadius;
            float b = Vector3.Dot(oc, ray.direction);
            float c = oc.sqrMagnitude - r * r;
            float d = b * b - c;
            distance = -b - Mathf.Sqrt(Mathf.Max(d, 0f));
            return c > 0f && d >= 0f && distance >= 0f;
        }
    }

    /// <summary>
    /// A box of the given size around center, in the transform's local space: the transform's
    /// position, rotation and scale (the whole parent chain) place it in the world.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Closest(Vector3 point)
        {
            Vector3 p = transform.ToLocal(point);
            Vector3 h = size * 0.5f;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, center.x - h.x, center.x + h.x),
                                    Mathf.Clamp(p.y, center.y - h.y, center.y + h.y),
                                    Mathf.Clamp(p.z, center.z - h.z, center.z + h.z));
            return q == p ? point : transform.ToWorld(q);
        }

        /// <summary>
        /// The slab test in local space: the local ray keeps the world ray's parameter, so the
        /// entry parameter is the world distance.
        /// </summary>
        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 o = transform.ToLocal(ray.origin) - center;
            Vector3 d = transform.ToLocal(ray.origin + ray.direction) - center - o;
            float[] origin = { o.x, o.y, o.z };
            float[] dir = { d.x, d.y, d.z };
            float[] half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1E-12f)
                {
                    if (origin[i] < -half[i] || origin[i] > half[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / dir[i];
                float t2 = (half[i] - origin[i]) / dir[i];
                enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            distance = enter;
            return enter >= 0f && enter <= exit;
        }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Live(int layerMask)
        {
            Collider.all.RemoveAll(c => c.destroyed);
            foreach (Collider c in Collider.all.ToArray())
                if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        /// <summary>
        /// The colliders that reach within radius of the position.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Live(layerMask))
                if ((c.Closest(position) - position).sqrMagnitude <= radius * radius)
                    result.Add(c);
            return result.ToArray();
        }

        /// <summary>
        /// The nearest collider the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            bool found = false;
            foreach (Collider c in Live(layerMask))
            {
                float distance;
                if (c.Hit(ray, out distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = c;
                    hitInfo.distance = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    found = true;
                }
            }
            return found;
        }
    }

    public static class LayerMask
    {
        // Layer 8 is left for the ground (ClientConst.LAYER_ZERO_LEVEL); the game's named layers follow.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ZeroLevel", "",
            "ClickableObject", "GlobalMapFog", "GlobalMapItem", "GUI", "GUITutorial", "Tooltips", "IslandMesh",
            "IslandGrid", "Buildings", "Units", "GlobalMapIslands", "GlobalMapChests"
        };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }
}
