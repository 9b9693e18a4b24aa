// Stand-in for the Unity engine's input: one pointer (mouse or finger) that the host presses,
// moves and releases; Down and Up hold for the frame in which they happened.
namespace UnityEngine
{
    public static class Input
    {
        static bool held;
        static bool down;
        static bool up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        /// <summary>
        /// The host's part: the pointer goes down, moves or goes up at a screen position.
        /// </summary>
        public static void Press(Vector3 position) { mousePosition = position; held = true; down = true; }
        public static void Move(Vector3 position) { mousePosition = position; }
        public static void Release(Vector3 position) { mousePosition = position; held = false; up = true; }

        internal static void EndFrame() { down = false; up = false; }
    }


    public static class Screen
    {
        public static int width = 1280;
        public static int height = 800;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
