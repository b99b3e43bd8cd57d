// Stands in for the game's analytics service (GAME_STATS_URL, called by BIManager): login hands out
// a user id, a level start a battle id, the real-name check tests the ID number, and the other
// reports (level end, ad click/close, split events) are acknowledged. Every request is printed on
// one line prefixed "[stats]" and kept in StandInServers.StatsLog.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace StandIn.Servers
{
    class StatsServer
    {
        const string CheckChars = "10X98765432";
        static readonly int[] Weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };

        readonly string _basePath;
        readonly object _lock = new object();
        readonly HashSet<int> _userIds = new HashSet<int>();
        readonly HashSet<string> _battleIds = new HashSet<string>();
        readonly Random _random = new Random();

        public StatsServer(string basePath)
        {
            _basePath = basePath;
        }

        public void Handle(HttpListenerContext context)
        {
            Dictionary<string, string> query;
            string path = StandInServers.SplitUrl(context.Request.RawUrl, out query);
            var line = new StringBuilder(path);
            int n = 0;
            foreach (var pair in query)
                line.Append(n++ == 0 ? '?' : '&').Append(pair.Key).Append('=').Append(pair.Value);
            StandInServers.AddStatsLog(line.ToString());
            Console.WriteLine("[stats] " + line);

            string action = path.StartsWith(_basePath + "/") ? path.Substring(_basePath.Length) : "";
            object answer;
            switch (action)
            {
                case "/game/login":
                    answer = Login(Get(query, "platId"));
                    break;
                case "/game/start":
                    answer = Start(Get(query, "level"));
                    break;
                case "/game/end":
                    answer = End(Get(query, "battleId"));
                    break;
                case "/game/ad/click":
                case "/game/ad/close":
                case "/game/commonSplictReport":
                    answer = new { success = true, ret = 1, msg = "ok" };
                    break;
                case "/game/idcard":
                    answer = RealName(Get(query, "name"), Get(query, "idNum"));
                    break;
                default:
                    StandInServers.Reply(context, 404, JsonConvert.SerializeObject(new { success = false, ret = 0, msg = "unknown request" }));
                    return;
            }
            StandInServers.Reply(context, 200, JsonConvert.SerializeObject(answer));
        }

        static string Get(Dictionary<string, string> query, string key)
        {
            string value;
            return query.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// A returning player sends the id it was given as platId and gets it back; another non-empty
        /// platId maps to a stable id by hash; an empty one is a new player and gets a new id.
        /// </summary>
        object Login(string platId)
        {
            int userId;
            if (!int.TryParse(platId, out userId) || userId <= 0)
            {
                lock (_lock)
                {
                    if (platId.Length > 0)
                    {
                        uint hash = 2166136261;
                        foreach (byte b in Encoding.UTF8.GetBytes(platId))
                            hash = (hash ^ b) * 16777619;
                        userId = 10000000 + (int)(hash % 90000000);
                    }
                    else
                    {
                        do
                            userId = _random.Next(10000000, 100000000);
                        while (_userIds.Contains(userId));
                    }
                    _userIds.Add(userId);
                }
            }
            return new { userId = userId, platId = userId.ToString(), ret = 1, success = true };
        }

        object Start(string level)
        {
            int lv;
            if (!int.TryParse(level, out lv))
                return new { success = true, ret = 0, msg = "no level", battleId = "" };
            string battleId = Guid.NewGuid().ToString("N");
            lock (_lock)
                _battleIds.Add(battleId);
            return new { success = true, ret = 1, msg = "ok", battleId = battleId };
        }

        object End(string battleId)
        {
            bool known;
            lock (_lock)
                known = _battleIds.Remove(battleId);
            return known ? new { success = true, ret = 1, msg = "ok" } : new { success = true, ret = 0, msg = "unknown battleId" };
        }

        object RealName(string name, string idNum)
        {
            bool pass = name.Trim().Length > 0 && IsIdNumber(idNum);
            return new
            {
                success = true,
                ret = 1,
                msg = pass ? "ok" : "identity rejected",
                data = new { code = pass ? 0 : 1, body = pass ? "认证通过" : "姓名或身份证号不正确" }
            };
        }

        /// <summary>18 characters: 17 digits and the mod 11-2 check character.</summary>
        static bool IsIdNumber(string id)
        {
            if (id.Length != 18)
                return false;
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                if (id[i] < '0' || id[i] > '9')
                    return false;
                sum += (id[i] - '0') * Weights[i];
            }
            return char.ToUpperInvariant(id[17]) == CheckChars[sum % 11];
        }
    }
}
