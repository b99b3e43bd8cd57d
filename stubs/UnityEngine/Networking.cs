/*
 * Stand-in for UnityWebRequest (UnityEngine.Networking) and the old UnityEngine.WWW: real HTTP GETs
 * through System.Net.Http.HttpClient on a background task, 10 s timeout, no retries. Only loopback
 * hosts (127.0.0.1, localhost) are reached; any other host fails at once as a connection error.
 * The first time a caller (or the frame loop) asks whether a request is done, it waits for the
 * response, so a request always finishes on the frame after it was sent, however slow the machine.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    /// <summary>What one GET brought back.</summary>
    internal sealed class HttpGetResult
    {
        public bool Connected;
        public string Text;
        public string Error;
    }

    internal static class StandInHttp
    {
        static readonly TimeSpan timeout = TimeSpan.FromSeconds(10);
        static readonly HttpClient client = new HttpClient { Timeout = timeout };

        public static Task<HttpGetResult> Get(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return Task.FromResult(new HttpGetResult { Error = "Cannot resolve destination host" });
            if (!uri.IsLoopback)
                return Task.FromResult(new HttpGetResult { Error = "Cannot connect to destination host (the stand-in reaches only 127.0.0.1)" });
            return Task.Run(() => Fetch(uri));
        }

        static async Task<HttpGetResult> Fetch(Uri uri)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false))
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    int code = (int)response.StatusCode;
                    string statusLine = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                    return new HttpGetResult
                    {
                        Connected = true,
                        Text = text,
                        Error = response.IsSuccessStatusCode ? null : statusLine
                    };
                }
            }
            catch (TaskCanceledException)
            {
                return new HttpGetResult { Error = "Request timeout" };
            }
            catch (HttpRequestException e)
            {
                return new HttpGetResult { Error = "Cannot connect to destination host: " + e.Message };
            }
        }

        /// <summary>The finished result; waits for the response if it has not come yet.</summary>
        public static HttpGetResult Finish(Task<HttpGetResult> task)
        {
            if (!task.Wait(timeout + TimeSpan.FromSeconds(5)))
                return new HttpGetResult { Error = "Request timeout" };
            return task.Result;
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        Task<HttpGetResult> pending;

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }

        public bool isDone
        {
            get
            {
                if (pending == null)
                    return result != Result.InProgress;
                HttpGetResult r = StandInHttp.Finish(pending);
                pending = null;
                error = r.Error;
                downloadHandler.text = r.Text ?? "";
                result = !r.Connected ? Result.ConnectionError
                    : r.Error != null ? Result.ProtocolError
                    : Result.Success;
                return true;
            }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (pending == null && result == Result.InProgress)
                pending = StandInHttp.Get(url);
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>The response is plain text in memory: nothing to free.</summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone => webRequest.isDone;
    }
}

namespace UnityEngine
{
    /// <summary>The old one-shot GET: starts at construction, a coroutine can yield on it.</summary>
    public class WWW : CustomYieldInstruction
    {
        Task<HttpGetResult> pending;
        string text_;
        string error_;

        public WWW(string url)
        {
            pending = StandInHttp.Get(url);
        }

        public bool isDone
        {
            get
            {
                if (pending != null)
                {
                    HttpGetResult r = StandInHttp.Finish(pending);
                    pending = null;
                    text_ = r.Text ?? "";
                    error_ = r.Error;
                }
                return true;
            }
        }

        public override bool keepWaiting => !isDone;

        /// <summary>Null or empty when the request succeeded.</summary>
        public string error => isDone ? error_ : null;
        public string text => isDone ? text_ : "";
    }
}
