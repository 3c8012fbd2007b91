/*
 * Pools visitor behavior objects by behavior type and gives each one a per-frame action.
 * GetBehavior takes a pooled object or builds a new one, and EnterBehavior binds it to an entity.
 * Update then runs the current action each frame. ExitBehavior unbinds the object and
 * RecoveryBehavior returns it to the pool. The pool is static, so every entity shares it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 商店闲杂人等(Visitor)行为
/// </summary>
public class BaseStoreRogueBehavior
{
    /// <summary>
    /// Key under which RecoveryBehavior files this object; no constructor here sets it, so a base
    /// instance keeps the enum's default value.
    /// </summary>
    public StoreRogueBehaviorType type;
    /** @memberOf: 角色实体 */
    protected StoreRogueEntity rogueEty;
    /// <summary>
    /// Action that Update runs each frame; while it is null the behavior does nothing.
    /// </summary>
    protected Action fun;

    /** 行为缓存池 */
    private static Dictionary<StoreRogueBehaviorType, List<BaseStoreRogueBehavior>> behaviorPool 
        = new Dictionary<StoreRogueBehaviorType, List<BaseStoreRogueBehavior>>();

    public static BaseStoreRogueBehavior GetNewBehavior(StoreRogueBehaviorType type)
    {
        BaseStoreRogueBehavior tempBhv = null;
        // Every type falls to the default case, so a plain base instance is returned.
        switch (type)
        {
        /** 默认行为: 无 */
        default: 
            tempBhv = new BaseStoreRogueBehavior() ; break;
        }
        return tempBhv;
    }

    /** 获取行为*/
    public static BaseStoreRogueBehavior GetBehavior(StoreRogueBehaviorType type)
    {
        List<BaseStoreRogueBehavior> tempList;
        // The list for a type is created on first request, so an unseen type yields a fresh object
        // instead of failing.
        if (!behaviorPool.TryGetValue(type, out tempList))
        {
            tempList = new List<BaseStoreRogueBehavior>();
            behaviorPool.Add(type, tempList);
        }
        BaseStoreRogueBehavior temp;
        if (tempList.Count > 0)
        {
            // Reuses the earliest returned object first.
            temp = tempList[0];
            tempList.RemoveAt(0);
        }
        else
        {
            temp = GetNewBehavior(type);
        }
        return temp;
    }

    /** 获取指定行为对象 */
    public static T GetBehavior<T>(StoreRogueBehaviorType type) where T : BaseStoreRogueBehavior
    {
        // Yields null when the pooled object is not a T.
        return GetBehavior(type) as T;
    }

    /** 回收行为对象 */
    public static void RecoveryBehavior(BaseStoreRogueBehavior behavior)
    {
        List<BaseStoreRogueBehavior> tempList;
        if (!behaviorPool.TryGetValue(behavior.type, out tempList))
        {
            tempList = new List<BaseStoreRogueBehavior>();
            behaviorPool.Add(behavior.type, tempList);
        }
        // Appends without checking whether the object is already in the list.
        tempList.Add(behavior);
    }

    public virtual void Update()
    {
        if (fun != null)
        {

            fun();
        }

    }

    public virtual void EnterBehavior(StoreRogueEntity _truckEty)
    {
        rogueEty = _truckEty;
    }

    public virtual void ExitBehavior()
    {
        rogueEty = null;
        // Clearing fun keeps a pooled object inert until its next EnterBehavior sets a new action.
        fun = null;
    }
}
