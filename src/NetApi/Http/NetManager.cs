/*
 * Queues HTTP requests and runs them as coroutines, with at most threadsNum running at once, or no
 * limit when threadsNum is 0. Every Add*Request method goes through AddRequest. AddRequest builds
 * a RequestTaskWWW, subscribes the caller's listener and OnTaskComplete, then calls RecountQueue.
 * RecountQueue starts queued tasks in first-in order while slots are free, and OnTaskComplete
 * frees a slot and calls it again. Reset and OnDestroy call ClearEventHandlers on every queued and
 * active task, stop the active ones and empty both lists.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace NetApi.Http
{
    public class NetManager 
        : CachedBehaviour
    {
        /// <summary>
        /// Copied into each new task when it is created, so later changes affect only later
        /// requests.
        /// </summary>
        float timeout = 1;
        /// <summary>
        /// With the default of 1, requests run strictly one after another.
        /// </summary>
        int threadsNum = 1;


        List<BaseRequestTask> requestsQueue = new List<BaseRequestTask>();
        List<BaseRequestTask> activeRequests = new List<BaseRequestTask>();



		//-----------------------------------------------
        public string DefaultUri { get; set; }


        public float Timeout
        {
            get { return timeout; }
            set
            {
                // Zero and negative values are rejected.
                if (value <= 0)
                    throw new Exception("Timeout must be higher than zero!");
                timeout = value;
            }
        }


		// If set to 0, there will be no limit
        public int ThreadsNum
        {
            get { return threadsNum; }
            set
            {
                // Zero is allowed and means no limit; negative values throw.
                if (value < 0)
                    throw new Exception("Threads num must be higher or equals zero!");
                threadsNum = value;
            }
        }
        

        //-----------------------------------------------
        // creation routines

        static bool created = false;


        //-----------------------------------------------
        public static NetManager Create()
        {
            // Same static guard as BatchesManager: a second Create throws.
            if (created)
                throw new Exception("NetManager instance allready exists (it's singletone), consider to find it in Locator!");

            GameObject go = new GameObject("-NetManager");
            DontDestroyOnLoad(go);
            NetManager mgr = go.AddComponent<NetManager>();

            created = true;

            return mgr;
        }


        //-----------------------------------------------
        // main logic


        public void AddGetRequest(Dictionary<string, string> sendData, EventHandler<ResponseEventArgs> responseListener)
        {
            AddRequest(BaseRequestTask.METHOD_GET, DefaultUri, sendData, responseListener);
        }


        public void AddGetRequest(string uri, Dictionary<string, string> sendData, EventHandler<ResponseEventArgs> responseListener)
        {
            // Joins the two parts with exactly one slash, so "base/" and "/batch" give
            // "base/batch". Throws if DefaultUri is null.
            AddRequest(BaseRequestTask.METHOD_GET, DefaultUri.TrimEnd('/') + "/" + uri.TrimStart('/'), sendData, responseListener);
        }


		public void AddPostRequest(Dictionary<string, string> sendData, EventHandler<ResponseEventArgs> responseListener)
        {
            AddRequest(BaseRequestTask.METHOD_POST, DefaultUri, sendData, responseListener);
        }


        public void AddPostRequest(string uri, Dictionary<string, string> sendData, EventHandler<ResponseEventArgs> responseListener)
        {
            AddRequest(BaseRequestTask.METHOD_POST, DefaultUri.TrimEnd('/') + "/" + uri.TrimStart('/'), sendData, responseListener);
        }

	    //----

	    public void AddCdnRequest(string uri, EventHandler<ResponseEventArgs> responseListener)
	    {
		    // CDN requests use uri as given, not DefaultUri, and send no data.
		    AddRequest(BaseRequestTask.METHOD_GET, uri, null, responseListener);
	    }

	    //-----------------------------------------------

		// Adds task to queue (or starts it if possible)
        protected void AddRequest(string method, string uri, Dictionary<string, string> sendData, EventHandler<ResponseEventArgs> responseListener)
        {
			// Every request, GET or POST, is a RequestTaskWWW.
			BaseRequestTask bt = new RequestTaskWWW(method, uri, sendData);
            bt.Timeout = timeout;
            bt.OnComplete += OnTaskComplete;
            bt.OnCallback += responseListener;

            requestsQueue.Add(bt);
            // Starts the task at once if a slot is free; otherwise it waits in requestsQueue.
            RecountQueue();
        }


        public void OnTaskComplete(object task, ResponseEventArgs response)
        {
	        BaseRequestTask bt = (BaseRequestTask) task;
            // Frees this task's slot so RecountQueue can start the next queued task. The caller's
            // listener is attached separately through OnCallback.
            activeRequests.Remove(bt);
            RecountQueue();
        }


        /// <remarks>
        /// Checks the state of a queue to start a new process
        /// (when any of previous tasks were finished) 
        /// </remarks>
        public void RecountQueue()
        {
            // With threadsNum 2 and five queued tasks, two start now and the rest start one at a
            // time as tasks complete. With threadsNum 0, all five start at once.
            while (requestsQueue.Count > 0 && (activeRequests.Count < threadsNum || threadsNum == 0))
            {
                BaseRequestTask bt = requestsQueue[0];
                activeRequests.Add(bt);
                requestsQueue.Remove(bt);
                
                // The task runs as a coroutine on this component.
                StartCoroutine(bt.StartTask());
            }
        }
        

        //-----------------------------------------------
        public void Reset()
        {
            // Reset reuses the teardown in OnDestroy, which also runs base.OnDestroy.
            OnDestroy();
        }


        //-----------------------------------------------
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // removing all from queue
            while (requestsQueue.Count > 0)
            {
                BaseRequestTask bt = requestsQueue[0];
                // Tasks that never started only have their handlers cleared.
                bt.ClearEventHandlers();
                requestsQueue.Remove(bt);
            }

            // stoping all active requests
            while (activeRequests.Count > 0)
            {
                BaseRequestTask bt = activeRequests[0];
                // Handlers are cleared before StopTask.
                bt.ClearEventHandlers();
                bt.StopTask();
                activeRequests.Remove(bt);
			}
        }


        public override string ToString()
        {
            return name + ": Threads num = " + threadsNum + "; Default URL = " + DefaultUri +
                "; Active requests num = " + activeRequests.Count + "; Queued requests num = " + requestsQueue.Count;
        }
    }
}
