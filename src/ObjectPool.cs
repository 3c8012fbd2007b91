/*
 * Pooled instances are kept on a stack, so Get hands back the most recently released object first
 * and only constructs a new T when the stack is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池: ListPool 等用它复用对象。Get 时池空则 new 一个, Release 放回池中。
/// </summary>
public class ObjectPool<T> where T : new()
{
    private readonly Stack<T> stack = new Stack<T>();
    private readonly Action<T> onGet;
    private readonly Action<T> onRelease;

    /// <summary>总共创建过的数量</summary>
    public int countAll { get; private set; }
    /// <summary>借出未还的数量</summary>
    public int countActive { get { return countAll - countInactive; } }
    /// <summary>池中空闲的数量</summary>
    public int countInactive { get { return stack.Count; } }

    public ObjectPool(Action<T> _onGet, Action<T> _onRelease)
    {
        onGet = _onGet;
        onRelease = _onRelease;
    }

    public T Get()
    {
        T element;
        if (stack.Count > 0)
        {
            element = stack.Pop();
        }
        else
        {
            element = new T();
            // countAll counts constructions only, so countActive is constructions minus idle
            // objects; for example, 3 built and 1 returned gives 2 active.
            countAll++;
        }
        // onGet runs on reused and newly built objects alike.
        if (onGet != null)
        {
            onGet(element);
        }
        return element;
    }

    public void Release(T element)
    {
        // 同一个对象放回两次会被借出两次, 所以拒绝
        if (stack.Count > 0 && stack.Contains(element))
        {
            Debug.LogError("ObjectPool: the object is already in the pool.");
            return;
        }
        // onRelease runs before the push, so the next Get receives the object as onRelease left
        // it.
        if (onRelease != null)
        {
            onRelease(element);
        }
        stack.Push(element);
    }
}
