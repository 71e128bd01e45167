// Stand-in for Unity's API: UnityWebRequest doing real HTTP in the background. The setting WEB_REQUEST_BASE_URL
// (for example http://127.0.0.1:5080), when set, replaces the scheme, host and port of every request.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public WWWForm() { }

        public void AddField(string in_fieldName, string in_value) { fields.Add(new KeyValuePair<string, string>(in_fieldName, in_value)); }
    }
}

namespace UnityEngine.Networking
{
    public sealed class DownloadHandler
    {
        internal string body = "";

        public string text { get { return body; } }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public sealed class UnityWebRequest
    {
        readonly string url;
        readonly WWWForm form;
        volatile bool finished;
        long status;

        public int timeout;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isDone { get { return finished; } }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return status >= 400; } }

        UnityWebRequest(string in_url, WWWForm in_form) { url = in_url; form = in_form; }

        public static UnityWebRequest Get(string in_uri) { return new UnityWebRequest(in_uri, null); }

        public static UnityWebRequest Post(string in_uri, WWWForm in_form) { return new UnityWebRequest(in_uri, in_form); }

        internal static string Target(string in_url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("WEB_REQUEST_BASE_URL");
            if (string.IsNullOrEmpty(baseUrl)) { return in_url; }
            var uri = new Uri(in_url);
            return baseUrl.TrimEnd('/') + uri.PathAndQuery;
        }

        /// <summary>
        /// Every call starts a new request on a worker thread, while Unity throws
        /// InvalidOperationException when the same request is sent a second time.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using var client = new HttpClient();
                    // With timeout 0 the HttpClient default of 100 seconds still applies, while in
                    // Unity 0 means the request has no time limit.
                    if (timeout > 0) { client.Timeout = TimeSpan.FromSeconds(timeout); }
                    HttpResponseMessage response = form == null
                        ? await client.GetAsync(Target(url))
                        : await client.PostAsync(Target(url), new FormUrlEncodedContent(form.fields));
                    status = (long)response.StatusCode;
                    downloadHandler.body = await response.Content.ReadAsStringAsync();
                    if (status >= 400) { error = "HTTP/1.1 " + status + " " + response.ReasonPhrase; }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e is TaskCanceledException ? "Request timeout" : e.Message;
                }
                finally
                {
                    op.done = true;
                    finished = true;
                }
            });
            return op;
        }
    }
}
