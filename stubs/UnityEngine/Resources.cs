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

        public static Object Load(string path)
        {
            foreach (string ext in TEXT_EXTENSIONS)
            {
                string file = Path.Combine(RootPath, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file));
            }
            return null;
        }
    }
}
