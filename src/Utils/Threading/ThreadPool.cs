/*
 * Runs tasks on the .NET thread pool and delivers their callbacks on Unity's main thread. Each
 * constructor call creates a GameObject whose Update drains the static callback queue, and the
 * workers and that drain share lockObject. Callbacks run in the order their tasks finished, and a
 * callback runs only after its task returns without throwing.
 */
using System;
using System.Threading;
using Utils.Ds;
using UnityEngine;

namespace Utils.Threading
{
    public class ThreadPool
    {
        static Queue<Action> callbackQueue = new Queue<Action>();

        private static object lockObject = new object();
        
        public ThreadPool()
        {
            // All instances share one static queue, so when there are several pools, each
            // behaviour may run any pool's callbacks.
            var go = new GameObject();
            var behaviour = go.AddComponent<ThreadPoolBehaviour>();
            behaviour.Init(callbackQueue);
        }

        public void AddTask(Action task, Action callback = null)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(stateObject => 
            {
                task();
                if (callback != null)
                {
                    Monitor.Enter(lockObject);
                    callbackQueue.Enqueue(callback);
                    Monitor.Exit(lockObject);
                }
            });
        }

        public class ThreadPoolBehaviour : CachedBehaviour
        {
            private Queue<Action> callbackQueue;

            public void Init(Queue<Action> callbackQueue)
            {
                this.callbackQueue = callbackQueue;
            }

            private void Update()
            {
                while (callbackQueue.Count > 0)
                {
                    Monitor.Enter(lockObject);
                    Action callback = callbackQueue.Dequeue();
                    Monitor.Exit(lockObject);
                    // The callback is invoked after the lock is released, so workers are not
                    // blocked while it runs.
                    callback();
                }
            }
        }
    }
}
