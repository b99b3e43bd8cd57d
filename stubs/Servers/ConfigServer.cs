// Stands in for the config file host that ConfigManager downloads its 15 tables from
// (GAME_CONFIG_URL + Name + ".json"): GET <base path>/<Name>.json answers the file Configs/<Name>.json.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace StandIn.Servers
{
    class ConfigServer
    {
        readonly string _dir;
        readonly string _basePath;

        public ConfigServer(string configsDir, string basePath)
        {
            _dir = configsDir;
            _basePath = basePath;
        }

        public void Handle(HttpListenerContext context)
        {
            Dictionary<string, string> query;
            string path = StandInServers.SplitUrl(context.Request.RawUrl, out query);
            if (context.Request.HttpMethod == "GET" && path.StartsWith(_basePath + "/"))
            {
                string name = path.Substring(_basePath.Length + 1);
                if (Regex.IsMatch(name, @"^\w+\.json$"))
                {
                    string file = Path.Combine(_dir, name);
                    if (File.Exists(file))
                    {
                        StandInServers.Reply(context, 200, File.ReadAllText(file));
                        return;
                    }
                }
            }
            StandInServers.Reply(context, 404, "{\"error\":\"not found\"}");
        }
    }
}
