// Stand-in for the Unity engine's physics queries over colliders, and the fixed layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public bool enabled = true;

        public Collider() { all.Add(this); }

        internal virtual float Reach { get { return 0f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Reach { get { return radius; } }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Collider.all)
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (Vector3.Distance(c.transform.position, position) <= radius + c.Reach)
                    result.Add(c);
            }
            return result.ToArray();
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
