// Stand-in for the Unity engine's rendering side: materials, renderers, sorting layers, particle
// systems, animation curves and gizmos. Nothing is drawn: materials keep the values set on them,
// renderers their sorting layer, particle systems whether they play; curves evaluate for real.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Blank art that keeps the shader values the game sets.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
    }

    public class Renderer : Component
    {
        Material instance;

        public int sortingLayerID;

        /// <summary>
        /// The renderer's own material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (instance == null)
                    instance = new Material { name = "Default-Material (Instance)" };
                return instance;
            }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    /// <summary>
    /// The project's sorting layers: their ids are their places in this table; an unknown name is 0.
    /// </summary>
    public static class SortingLayer
    {
        static readonly string[] names = { "Default", "Projectiles" };

        public static int NameToID(string name) { return System.Math.Max(0, System.Array.IndexOf(names, name)); }
    }

    /// <summary>
    /// Records whether it plays; a new system plays at once (Unity's playOnAwake). Its renderer
    /// comes with it.
    /// </summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        public ParticleSystem() { isPlaying = true; }

        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }
        public void Stop() { isPlaying = false; isPaused = false; }

        /// <summary>
        /// Removes the live particles; no particles are simulated here, so nothing changes.
        /// </summary>
        public void Clear() { }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>
    /// A curve through its keys, straight between neighbours and flat before the first key and after
    /// the last (Unity's tangents are not modelled). A prefab gives it as {"keys": [{"time": 0,
    /// "value": 0}, ...]}.
    /// </summary>
    public class AnimationCurve
    {
        Keyframe[] sorted = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])sorted.Clone(); }
            set
            {
                sorted = (Keyframe[])value.Clone();
                System.Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            if (sorted.Length == 0)
                return 0f;
            if (time <= sorted[0].time)
                return sorted[0].value;
            for (int i = 1; i < sorted.Length; i++)
            {
                Keyframe a = sorted[i - 1];
                Keyframe b = sorted[i];
                if (time <= b.time)
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return sorted[sorted.Length - 1].value;
        }
    }

    /// <summary>
    /// Editor drawing: nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
