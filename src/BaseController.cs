/*
 * Singleton base for controllers: every subclass shares the one EventManager instance and
 * registers its events by overriding AddListener.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 控制器基类：单例，持有事件管理器，子类在 AddListener 里注册自己关心的事件。
/// </summary>
public class BaseController<T> : BaseSingle<T> where T : new()
{
    protected EventManager eventMgr = BaseSingle<EventManager>.GetInstance();

    //注册监听（子类重写）
    protected virtual void AddListener()
    {
    }
}
