using System;
using System.Collections;

namespace NetApi.Http
{
    /// <summary>
    /// One HTTP request, run as a coroutine by NetManager. OnCallback goes to the caller's listener,
    /// OnComplete to the manager.
    /// </summary>
    public abstract class BaseRequestTask
    {
        public const string METHOD_GET = "GET";
        public const string METHOD_POST = "POST";

        public float Timeout { get; set; }

        public event EventHandler<ResponseEventArgs> OnComplete;
        public event EventHandler<ResponseEventArgs> OnCallback;

        protected bool stopped;

        public abstract IEnumerator StartTask();

        public void StopTask()
        {
            stopped = true;
        }

        public void ClearEventHandlers()
        {
            OnComplete = null;
            OnCallback = null;
        }

        protected void Finish(ResponseEventArgs response)
        {
            if (OnCallback != null)
                OnCallback(this, response);
            if (OnComplete != null)
                OnComplete(this, response);
        }
    }
}
