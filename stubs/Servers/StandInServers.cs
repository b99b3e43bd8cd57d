// Stands in for the game's two web services when they are pointed at this machine: the config
// file host that ConfigManager downloads its tables from (GAME_CONFIG_URL) and the analytics
// service that BIManager reports to (GAME_STATS_URL). A server starts only for an
// http://127.0.0.1:PORT/... setting; any other value is left to the real network.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace StandIn.Servers
{
    public static class StandInServers
    {
        static readonly object _lock = new object();
        static readonly Dictionary<string, HttpListener> _started = new Dictionary<string, HttpListener>();
        static readonly List<string> _statsLog = new List<string>();

        /// <summary>Request paths with their queries (decoded) that the stats server got, oldest first.</summary>
        public static List<string> StatsLog
        {
            get { lock (_statsLog) return new List<string>(_statsLog); }
        }

        internal static void AddStatsLog(string line)
        {
            lock (_statsLog) _statsLog.Add(line);
        }

        /// <summary>
        /// Starts the config server (serving configsDir/&lt;Name&gt;.json) and the stats server for the
        /// settings that point at 127.0.0.1. Calling it again with the same settings does nothing.
        /// </summary>
        public static void StartFromEnvironment(string configsDir)
        {
            Start(Environment.GetEnvironmentVariable("GAME_CONFIG_URL"), basePath => new ConfigServer(configsDir, basePath).Handle);
            Start(Environment.GetEnvironmentVariable("GAME_STATS_URL"), basePath => new StatsServer(basePath).Handle);
        }

        static void Start(string url, Func<string, Action<HttpListenerContext>> makeHandler)
        {
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
                return;
            if (uri.Scheme != "http" || uri.Host != "127.0.0.1")
                return;
            string prefix = "http://127.0.0.1:" + uri.Port + "/";
            lock (_lock)
            {
                if (_started.ContainsKey(prefix))
                    return;
                var listener = new HttpListener();
                listener.Prefixes.Add(prefix);
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException e)
                {
                    Console.Error.WriteLine($"[servers] cannot listen on {prefix}: {e.Message}");
                    return;
                }
                _started[prefix] = listener;
                Action<HttpListenerContext> handler = makeHandler(uri.AbsolutePath.TrimEnd('/'));
                var thread = new Thread(() => Serve(listener, handler)) { IsBackground = true, Name = "StandIn " + prefix };
                thread.Start();
            }
        }

        static void Serve(HttpListener listener, Action<HttpListenerContext> handler)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    handler(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[servers] " + e.Message);
                    try
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        internal static void Reply(HttpListenerContext context, int status, string json)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The path of a request (percent-decoded) and its query as name/value pairs.</summary>
        internal static string SplitUrl(string rawUrl, out Dictionary<string, string> query)
        {
            query = new Dictionary<string, string>();
            int q = rawUrl.IndexOf('?');
            string path = q < 0 ? rawUrl : rawUrl.Substring(0, q);
            if (q >= 0)
            {
                foreach (string pair in rawUrl.Substring(q + 1).Split('&'))
                {
                    if (pair.Length == 0)
                        continue;
                    int eq = pair.IndexOf('=');
                    string key = Decode(eq < 0 ? pair : pair.Substring(0, eq));
                    query[key] = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
                }
            }
            return Decode(path);
        }

        static string Decode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
