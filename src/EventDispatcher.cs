/*
 * Keeps an ordered list of callbacks for one event on one object. Dispatcher calls a snapshot of
 * that list, and CleanUp and RemoveAllListener both simply empty it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 单个对象上的事件：AddListener 注册回调，Dispatcher 依次调用。
/// 同一个回调只登记一次；回调里增删监听（包括 RemoveAllListener）不影响本次派发。
/// </summary>
public class EventDispatcher<T>
{
    public delegate void EventDispatcherDelegate(T e);

    private List<EventDispatcherDelegate> listenerList = new List<EventDispatcherDelegate>();

    public void AddListener(EventDispatcherDelegate handler)
    {
        if (handler == null) return;
        // Duplicates are found by delegate equality, so the same method on the same target is kept
        // once, while each new lambda counts as a new listener.
        if (!listenerList.Contains(handler))
        {
            listenerList.Add(handler);
        }
    }

    public void RemoveListener(EventDispatcherDelegate handler)
    {
        if (handler == null) return;
        listenerList.Remove(handler);
    }

    public void RemoveAllListener()
    {
        listenerList.Clear();
    }

    public int ListenerCount
    {
        get { return listenerList.Count; }
    }

    //派发
    public void Dispatcher(T e = default(T))
    {
        // Nothing is copied when no one listens.
        if (listenerList.Count == 0) return;
        // The listeners present when the dispatch starts are called, in the order they were added.
        EventDispatcherDelegate[] handlers = listenerList.ToArray();
        foreach (EventDispatcherDelegate handler in handlers)
        {
            handler(e);
        }
    }

    public void CleanUp()
    {
        listenerList.Clear();
    }
}
