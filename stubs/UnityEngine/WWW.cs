// A stand-in for the Unity engine: its web request, doing the real request through HttpClient.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        static readonly HttpClient _client = new HttpClient();

        volatile bool _isDone;

        /// <summary>
        /// A GET of the url.
        /// </summary>
        public WWW(string url)
        {
            _ = Load(() => _client.GetAsync(url));
        }

        /// <summary>
        /// A POST of the form's fields, form-urlencoded.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            _ = Load(() => _client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
        }

        public bool isDone
        {
            get { return _isDone; }
        }

        /// <summary>
        /// Null on a 2xx answer, else its status, such as "404 Not Found", or the failure's message.
        /// </summary>
        public string error { get; private set; }

        public string text { get; private set; }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        async Task Load(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                using (HttpResponseMessage response = await send().ConfigureAwait(false))
                {
                    text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            _isDone = true;
        }
    }
}
