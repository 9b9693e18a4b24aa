// Stand-in for the Unity engine: Application, Time, Debug and the engine enums the game reads.
// The host (examples/Player or a test) sets the paths and the device language.
using System;

namespace UnityEngine
{
    public enum SystemLanguage { English, Russian, Unknown }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer, WebGLPlayer }

    public enum TextureFormat { DXT5, ETC_RGB4 }

    public static class Application
    {
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Security");
        public static string dataPath = AppContext.BaseDirectory;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        /// <summary>
        /// The frame steps the host passed to Engine.RunFrame, not scaled by timeScale.
        /// </summary>
        public static float unscaledTime;
        /// <summary>
        /// Scales the frame step the host passes to Engine.RunFrame into deltaTime and time.
        /// </summary>
        public static float timeScale = 1f;
        public static float maximumDeltaTime = 1f / 3f;
        public static float realtimeSinceStartup { get { return Engine.realtime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
