/*
 * Time helpers. TimerStr formats seconds as [hh:]mm:ss, and two getters pass through Trunk's
 * current time and today's start time in seconds. GetTime is a coroutine that fetches the current
 * UTC time from a public time service and only logs the date. TimerStr reuses one static
 * StringBuilder and static h, m and s fields on every call.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Game.Util
{
    public class TimerUtil
    {
        const string TimeUrl = "http://worldtimeapi.org/api/timezone/UTC";
        private static StringBuilder stringBuilder = new StringBuilder();
        private static int s;
        private static int m;
        private static int h;

        /// <summary>
        /// E.g. 3725 gives h 1, m 2, s 5 and "01:02:05"; 125 gives "02:05" with no hour part; hours
        /// of 10 or more print as they are.
        /// </summary>
        public static string TimerStr(int time)
        {
            stringBuilder.Clear();
            h = time / 60 / 60;
            m = (time - h * 60 * 60) / 60;
            s = (time - h * 60 * 60 - m * 60) % 60;
            if (h >= 1)
            {
                stringBuilder.Append(h >= 10 ? h.ToString() : "0" + h.ToString());
                stringBuilder.Append(":");
            }
            stringBuilder.Append((m >= 10 ? "" : "0") + m.ToString());
            stringBuilder.Append(":");
            stringBuilder.Append((s >= 10 ? "" : "0") + s.ToString());
            return stringBuilder.ToString();
        }
        public static long GetTodayZeroSeconds()
        {
            return Trunk.currentZeroTime;
        }

        public static long GetNowSeconds()
        {
            return Trunk.CurrentTime;
        }
        /// <summary>
        /// Must be run with StartCoroutine. The using block disposes the request, and the result is
        /// only logged, never returned.
        /// </summary>
        public static IEnumerator GetTime()
        {
            using (UnityWebRequest request = UnityWebRequest.Get(TimeUrl))
            {
                yield return request.SendWebRequest();
                if (request.result == UnityWebRequest.Result.Success)
                {
                    System.DateTime now = ExtractDateTimeFromJson(request.downloadHandler.text);
                    System.DateTime date = now.Date;
                    Debug.Log("当前日期: " + date.ToString("yyyy-MM-dd"));
                }
                else
                {
                    Debug.LogError("获取时间失败: " + request.error);
                }
            }
        }
        /// <summary>
        /// JsonUtility needs the Serializable attribute and a field named datetime that matches the
        /// JSON key.
        /// </summary>
        [System.Serializable]
        private class TimeString
        {
            public string datetime;
        }
        private static System.DateTime ExtractDateTimeFromJson(string json)
        {
            TimeString response = JsonUtility.FromJson<TimeString>(json);
            // The value is parsed and then converted to UTC, so the logged date is the UTC date.
            return System.DateTime.Parse(response.datetime).ToUniversalTime();
        }
    }
}
