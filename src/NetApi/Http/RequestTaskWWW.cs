/*
 * Builds a WWW request, posting postData as form fields or, for any other method, appending it to
 * the URI as an escaped query string. It then polls once per frame until the download is done,
 * StopTask is called or Timeout seconds of real time pass. A stopped task reports nothing;
 * otherwise Finish receives a timeout, the WWW error, or status 200 with the body bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NetApi.Http
{
    /// <summary>
    /// A request over the engine's WWW: POST of form fields, or GET when there is nothing to post.
    /// Fails when no answer came within Timeout seconds.
    /// </summary>
    public class RequestTaskWWW : BaseRequestTask
    {
        readonly string method;
        readonly string uri;
        readonly Dictionary<string, string> postData;

        public RequestTaskWWW(string method, string uri, Dictionary<string, string> postData)
        {
            this.method = method;
            this.uri = uri;
            this.postData = postData;
        }

        public override IEnumerator StartTask()
        {
            WWW www;
            if (method == METHOD_POST)
            {
                WWWForm form = new WWWForm();
                if (postData != null)
                    foreach (var field in postData)
                        form.AddField(field.Key, field.Value);
                www = new WWW(uri, form);
            }
            else
            {
                string query = string.Empty;
                if (postData != null)
                    foreach (var field in postData)
                        query += (query.Length == 0 ? "?" : "&") + Uri.EscapeDataString(field.Key) + "=" + Uri.EscapeDataString(field.Value);
                www = new WWW(uri + query);
            }

            // Real time is used, so the deadline runs the same whatever Time.timeScale is.
            float deadline = Time.realtimeSinceStartup + Timeout;
            while (!www.isDone && !stopped && Time.realtimeSinceStartup < deadline)
                yield return null;

            if (stopped)
                yield break;

            if (!www.isDone)
                Finish(new ResponseEventArgs(new TimeoutException("Request timed out: " + uri)));
            else if (www.error != null)
                Finish(new ResponseEventArgs(new Exception(www.error + ": " + uri)));
            else
                Finish(new ResponseEventArgs(200, www.bytes));
            www.Dispose();
        }
    }
}
