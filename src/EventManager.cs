/*
 * Routes client events by code to callbacks. Each ClientEventCode maps to one EventData holding a
 * multicast delegate, so several listeners can share a code, and EventTrigger runs them all in the
 * order they were added. Init must be called before any other method, because the dictionary is
 * created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    Dictionary<ClientEventCode, EventData> eventDataDic;
    public void Init() 
    {
        eventDataDic = new Dictionary<ClientEventCode, EventData>();
    }

    public void AddListener(ClientEventCode eventCode, Action<object[]> callBack)
    {
        // Adding to an existing code appends to its delegate. Adding the same callback twice makes
        // it run twice per trigger.
        if (eventDataDic.ContainsKey(eventCode))
        {
            Debug.Log($"{eventCode} has Contains");
            eventDataDic[eventCode].AddEvent(callBack);
        }
        else
        {
            EventData eventData = new EventData(callBack);
            eventDataDic.Add(eventCode, eventData);
        }
    }

    public void RemoveListener(ClientEventCode eventCode)
    {
        if(eventDataDic.ContainsKey(eventCode))
        {
            // Drops every listener registered under this code at once; single listeners cannot be
            // removed.
            eventDataDic.Remove(eventCode);
        }
        else
        {
            Debug.Log($"{eventCode} has Not Contains");
        }
    }

    public void EventTrigger(ClientEventCode eventCode, params object[] tags)
    {
        EventData eventData = null;
        // Triggering a code with no listeners does nothing.
        if(eventDataDic.TryGetValue(eventCode, out eventData))
        {
            eventData.EventTrigger(tags);
        }
    }
}

public class EventData
{
    Action<object[]> callBack;
    public EventData(Action<object[]> callBack)
    {
        this.callBack += callBack;
    }

    /// <summary>
    /// 添加事件
    /// </summary>
    /// <param name="callBack"></param>
    public void AddEvent(Action<object[]> callBack)
    {
        this.callBack += callBack;
    }

    public void EventTrigger(params object[] tags)
    {
        callBack?.Invoke(tags);
    }
}
