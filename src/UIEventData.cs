/*
 * Carries the object whose UIEventListener got the pointer event and Unity's event data, under an
 * event name kept by EventData.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UIEventListener 交给处理函数的数据：哪个对象、哪种指针事件。
/// </summary>
public class UIEventData : EventData
{
    public GameObject target;
    public PointerEventData pointerData;

    public UIEventData(string name, GameObject target, PointerEventData pointerData) : base(name)
    {
        this.target = target;
        this.pointerData = pointerData;
    }
}
