/*
 * Game timers in milliseconds, advanced once a frame by Trunk.Update with the scaled frame time, so
 * a pause (Time.timeScale = 0) stops them as it stops the fight.
 * Ids start at 1, count up across all instances and are never reused, so a stale id (or the
 * 0 / -1 that callers keep in unset fields) never clears someone else's timer. A callback may clear
 * its own timer or any other; a timer added during an update first runs in a later frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimerManager
{
    private class Timer
    {
        public int Id;
        public float Interval;
        public float Elapsed;
        public bool Loop;
        public bool Cleared;
        public Action CallBack;
    }

    private static int lastId;

    private Dictionary<int, Timer> timerDic = new Dictionary<int, Timer>();
    private List<Timer> timers = new List<Timer>();
    private List<Timer> running = new List<Timer>();

    public int DoOnce(int ms, Action callBack)
    {
        return AddTimer(ms, false, callBack);
    }

    public int DoLoop(int ms, Action callBack)
    {
        return AddTimer(ms, true, callBack);
    }

    public int DoOnce<T1, T2>(int ms, Action<T1, T2> callBack, T1 arg1, T2 arg2)
    {
        return AddTimer(ms, false, () => callBack?.Invoke(arg1, arg2));
    }

    public void ClearTimer(int id)
    {
        Timer timer;
        if (timerDic.TryGetValue(id, out timer))
        {
            timer.Cleared = true;
            timerDic.Remove(id);
            timers.Remove(timer);
        }
    }

    public void ClearAll()
    {
        foreach (var timer in timers)
        {
            timer.Cleared = true;
        }
        timerDic.Clear();
        timers.Clear();
    }

    private int AddTimer(int ms, bool loop, Action callBack)
    {
        Timer timer = new Timer();
        timer.Id = ++lastId;
        timer.Interval = Mathf.Max(0, ms);
        timer.Loop = loop;
        timer.CallBack = callBack;
        timerDic.Add(timer.Id, timer);
        timers.Add(timer);
        return timer.Id;
    }

    /// <summary>
    /// Advances every timer by deltaMs; a loop whose interval passed more than once fires once per
    /// interval, a loop of 0 ms fires once a frame.
    /// </summary>
    public void Update(float deltaMs)
    {
        running.Clear();
        running.AddRange(timers);
        for (int i = 0; i < running.Count; i++)
        {
            Timer timer = running[i];
            if (timer.Cleared)
            {
                continue;
            }
            timer.Elapsed += deltaMs;
            while (!timer.Cleared && timer.Elapsed >= timer.Interval)
            {
                if (!timer.Loop)
                {
                    ClearTimer(timer.Id);
                }
                timer.Elapsed = timer.Interval > 0 ? timer.Elapsed - timer.Interval : 0;
                try
                {
                    timer.CallBack?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError("Timer " + timer.Id + ": " + e);
                }
                if (timer.Interval <= 0)
                {
                    break;
                }
            }
        }
        running.Clear();
    }
}
