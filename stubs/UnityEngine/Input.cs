// Stand-in for the Unity engine's input: one pointer (mouse or finger) that the host presses,
// moves and releases; Down and Up hold for the frame in which they happened. Fingers for a pinch:
// each touch's phase holds for the frame in which it happened, and a lifted one goes after it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool held;
        static bool down;
        static bool up;
        static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>
        /// The host's part: a finger goes down or moves to a screen position, or is lifted there.
        /// </summary>
        public static void SetTouch(int fingerId, Vector3 position, bool touching)
        {
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            var touch = new Touch { fingerId = fingerId, position = new Vector2(position.x, position.y) };
            touch.phase = !touching ? TouchPhase.Ended : (i < 0 ? TouchPhase.Began : TouchPhase.Moved);
            if (i < 0)
                touches.Add(touch);
            else
                touches[i] = touch;
        }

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

        internal static void EndFrame()
        {
            down = false;
            up = false;
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
            {
                Touch touch = touches[i];
                touch.phase = TouchPhase.Stationary;
                touches[i] = touch;
            }
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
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
