/// <summary>
/// EventManager 的事件回调
/// </summary>
public delegate void EventDelegate(EventData e);
