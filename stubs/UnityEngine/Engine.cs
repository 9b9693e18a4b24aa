// Stand-in for the Unity engine's player loop. The host (examples/Player or a test) calls
// Engine.RunFrame: Awake and OnEnable run when a behaviour is added, Start before its first Update,
// then Update, coroutines, LateUpdate, and the objects destroyed during the frame go at its end.
// Message methods are found by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> keptOnLoad = new HashSet<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static int frameCount { get; private set; }
        internal static float realtime { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Add(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy)
                Awake(mb);
        }

        internal static void Remove(MonoBehaviour mb)
        {
            if (!behaviours.Remove(mb))
                return;
            if (mb.awoken && mb.isActiveAndEnabled)
                Send(mb, "OnDisable");
            mb.StopAllCoroutines();
            if (mb.awoken)
                Send(mb, "OnDestroy");
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken)
                return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (!mb.destroyed && mb.isActiveAndEnabled)
                Send(mb, "OnEnable");
        }

        internal static void ActiveChanged(MonoBehaviour mb)
        {
            if (!behaviours.Contains(mb))
                return;
            if (!mb.awoken)
            {
                if (mb.gameObject.activeInHierarchy)
                    Awake(mb);
                return;
            }
            if (mb.isActiveAndEnabled)
                Send(mb, "OnEnable");
            else
            {
                Send(mb, "OnDisable");
                if (!mb.gameObject.activeInHierarchy)
                    mb.StopAllCoroutines();
            }
        }

        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            // Unlike Unity, the step is not capped at Time.maximumDeltaTime, so a long step passed
            // in here reaches deltaTime, time and every WaitForSeconds timer in full.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Action[] actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in actions)
                action();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled)
                    continue;
                if (!mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
                if (!mb.destroyed && mb.isActiveAndEnabled)
                    Send(mb, "Update");
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                        break;
                    if (c.stepFrame != frameCount)
                        c.Step();
                    if (c.done)
                        mb.coroutines.Remove(c);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled)
                    Send(mb, "LateUpdate");

            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Object.DestroyImmediate(obj);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// The root objects of the loaded scenes, in creation order.
        /// </summary>
        public static GameObject[] GetRootObjects()
        {
            return roots.ToArray();
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method == null)
                return;
            object result;
            try
            {
                result = method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return;
            }
            // Any message that returns an IEnumerator is started as a coroutine here, Update and
            // Awake included. Unity accepts this only for messages such as Start and logs an error
            // for Update or Awake.
            if (result is IEnumerator)
                mb.StartCoroutine((IEnumerator)result);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// This stub reports only 0 before isDone and 1 after, and never reads
        /// allowSceneActivation. Unity's progress rises in between and halts at 0.9 while
        /// allowSceneActivation is false.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators, the innermost one stepped each frame.
    /// </summary>
    public class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float waitUntil;
        internal bool done;
        internal int stepFrame = -1;

        internal Coroutine(IEnumerator routine) { stack.Push(routine); }

        /// <summary>
        /// An exception ends the coroutine and is logged, as the engine does.
        /// </summary>
        internal void Step()
        {
            if (done || !Ready())
                return;
            stepFrame = Engine.frameCount;
            try
            {
                Advance();
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogError(e);
            }
        }

        void Advance()
        {
            waitingFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                    waitUntil = Time.time + ((WaitForSeconds)current).seconds;
                else
                    waitingFor = current;
                return;
            }
            done = true;
        }

        bool Ready()
        {
            if (Time.time < waitUntil)
                return false;
            if (waitingFor is AsyncOperation)
                return ((AsyncOperation)waitingFor).isDone;
            if (waitingFor is Coroutine)
                return ((Coroutine)waitingFor).done;
            return true;
        }
    }
}
