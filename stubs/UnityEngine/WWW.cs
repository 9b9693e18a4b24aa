// Stand-in for the Unity engine's WWW: real HTTP over HttpClient (GET, or POST of form fields),
// finished in the background; a coroutine polls isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool done;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpRequestMessage request = form == null
                ? new HttpRequestMessage(HttpMethod.Get, url)
                : new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
            client.SendAsync(request).ContinueWith(t =>
            {
                try
                {
                    HttpResponseMessage response = t.Result;
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.GetBaseException().Message;
                }
                done = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Empty in this stub: the request keeps running, while Unity's Dispose cancels a download
        /// still in progress.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
