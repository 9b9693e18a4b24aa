// Stand-in for the Unity engine's Resources folder: Resources.Load reads src/Resources (copied beside
// the program as Resources/) and gives .json, .csv, .txt and .bytes files as a TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }

        public byte[] bytes { get; private set; }
        public string text { get { return new StreamReader(new MemoryStream(bytes), true).ReadToEnd(); } }
    }

    public static class Resources
    {
        static readonly string[] TEXT_EXTENSIONS = { ".json", ".csv", ".txt", ".bytes" };

        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly System.Collections.Generic.Dictionary<string, GameObject> templates = new System.Collections.Generic.Dictionary<string, GameObject>();

        /// <summary>
        /// A text file as a TextAsset, a .prefab as a GameObject template; null when neither exists.
        /// </summary>
        public static Object Load(string path)
        {
            foreach (string ext in TEXT_EXTENSIONS)
            {
                string file = Path.Combine(RootPath, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file));
            }
            GameObject template;
            if (!templates.TryGetValue(path, out template))
            {
                string prefab = Path.Combine(RootPath, path + ".prefab");
                template = File.Exists(prefab) ? Prefabs.LoadTemplate(prefab, Path.GetFileName(path)) : null;
                templates[path] = template;
            }
            return template;
        }

        /// <summary>
        /// Missing art (textures, materials, sounds, sprites) is a blank object, never null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object loaded = Load(path);
            if (loaded == null && !typeof(GameObject).IsAssignableFrom(typeof(T)) && !typeof(TextAsset).IsAssignableFrom(typeof(T)))
            {
                loaded = (Object)Activator.CreateInstance(typeof(T), true);
                loaded.name = path;
            }
            return loaded as T;
        }
    }
}
