/*
 * Turns Unity pointer down and up events on one GameObject into calls of onDownHandler and
 * onUpHandler. Each call gets a new UIEventData naming the object and the event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 挂在 UI 对象上的按下/抬起监听：UIEventListener.Get(go).onDownHandler = ...
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action<UIEventData> onDownHandler;
    public Action<UIEventData> onUpHandler;

    //获取（没有则添加）
    public static UIEventListener Get(GameObject go)
    {
        // An existing listener is reused, so calling Get again on the same object keeps one
        // component and the handlers already set on it.
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDownHandler != null)
        {
            onDownHandler(new UIEventData("POINTER_DOWN", gameObject, eventData));
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUpHandler != null)
        {
            onUpHandler(new UIEventData("POINTER_UP", gameObject, eventData));
        }
    }
}
