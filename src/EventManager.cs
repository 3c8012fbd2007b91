/*
 * Maps event names to callback lists that Send walks with one EventData. A list is created on
 * first registration and kept even after it is emptied, which is why HasListener checks its count.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局事件管理：按事件名注册回调，Send 时把 EventData 交给该名下的每个回调。
/// 同一个回调在同一事件名下只登记一次；回调里增删监听不影响本次派发。
/// </summary>
public class EventManager : BaseSingle<EventManager>
{
    private Dictionary<string, List<EventDelegate>> listenerDic = new Dictionary<string, List<EventDelegate>>();

    public void AddListener(string eventName, EventDelegate handler)
    {
        // Null names or handlers are ignored rather than stored.
        if (eventName == null || handler == null) return;
        List<EventDelegate> list;
        if (!listenerDic.TryGetValue(eventName, out list))
        {
            list = new List<EventDelegate>();
            listenerDic.Add(eventName, list);
        }
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void RemoveListener(string eventName, EventDelegate handler)
    {
        if (eventName == null || handler == null) return;
        List<EventDelegate> list;
        if (listenerDic.TryGetValue(eventName, out list))
        {
            list.Remove(handler);
        }
    }

    public bool HasListener(string eventName)
    {
        List<EventDelegate> list;
        // An emptied list still exists in the dictionary, so the count is what tells whether
        // anyone listens.
        return eventName != null && listenerDic.TryGetValue(eventName, out list) && list.Count > 0;
    }

    //发送无参数事件
    public void Send(string eventName)
    {
        EventData e = new EventData(eventName);
        Send(e);
        // The EventData made here is used only for this call, so it is cleaned once all handlers
        // have run.
        e.CleanUp();
    }

    public void Send(EventData e)
    {
        if (e == null || e.eventName == null) return;
        List<EventDelegate> list;
        // Null events, unnamed events and names without listeners are ignored silently.
        if (!listenerDic.TryGetValue(e.eventName, out list) || list.Count == 0) return;
        // A copy is walked, so a handler may add or remove listeners (itself included).
        EventDelegate[] handlers = list.ToArray();
        foreach (EventDelegate handler in handlers)
        {
            // A listener removed by an earlier handler of this send is skipped.
            if (!list.Contains(handler)) continue;
            handler(e);
        }
    }
}
