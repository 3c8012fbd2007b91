/*
 * Applies the same pooling scheme to buses, keyed by StoreRogueBusBehaviorType. GetBehavior pops a
 * pooled object or makes one, and EnterBehavior attaches the bus entity. Update invokes fun each
 * frame, and ExitBehavior with RecoveryBehavior detach the object and file it back.
 * StoreRogueBusEntity.ChangeBehavior drives this cycle, and the static pool is shared by all
 * buses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 商店闲杂人等(小厢车)行为
/// </summary>
public class BaseStoreRogueBusBehavior
{
    /// <summary>
    /// Pool key used on recovery; subclasses such as SRBComeBehavior set it in their constructors.
    /// </summary>
    public StoreRogueBusBehaviorType type;
    /** @memberOf: 角色实体 */
    protected StoreRogueBusEntity busEty;
    /// <summary>
    /// Per-frame step that a subclass sets in EnterBehavior; Update skips it while null.
    /// </summary>
    protected Action fun;

    /** 行为缓存池 */
    private static Dictionary<StoreRogueBusBehaviorType, List<BaseStoreRogueBusBehavior>> behaviorPool 
        = new Dictionary<StoreRogueBusBehaviorType, List<BaseStoreRogueBusBehavior>>();

    public static BaseStoreRogueBusBehavior GetNewBehavior(StoreRogueBusBehaviorType type)
    {
        BaseStoreRogueBusBehavior tempBhv = null;
        // With only a default case, every requested type produces a base instance.
        switch (type)
        {
        /** 默认行为: 无 */
        default: 
            tempBhv = new BaseStoreRogueBusBehavior() ; break;
        }
        return tempBhv;
    }

    /** 获取行为*/
    public static BaseStoreRogueBusBehavior GetBehavior(StoreRogueBusBehaviorType type)
    {
        List<BaseStoreRogueBusBehavior> tempList;
        // Missing lists are created lazily both when taking and when returning objects.
        if (!behaviorPool.TryGetValue(type, out tempList))
        {
            tempList = new List<BaseStoreRogueBusBehavior>();
            behaviorPool.Add(type, tempList);
        }
        BaseStoreRogueBusBehavior temp;
        if (tempList.Count > 0)
        {
            // First in, first out: the earliest recovered object is reused.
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
    public static T GetBehavior<T>(StoreRogueBusBehaviorType type) where T : BaseStoreRogueBusBehavior
    {
        // The cast gives null if the pooled object is of another class.
        return GetBehavior(type) as T;
    }

    /** 回收行为对象 */
    public static void RecoveryBehavior(BaseStoreRogueBusBehavior behavior)
    {
        List<BaseStoreRogueBusBehavior> tempList;
        if (!behaviorPool.TryGetValue(behavior.type, out tempList))
        {
            tempList = new List<BaseStoreRogueBusBehavior>();
            behaviorPool.Add(behavior.type, tempList);
        }
        tempList.Add(behavior);
    }

    public virtual void Update()
    {
        if (fun != null)
        {

            fun();
        }

    }

    public virtual void EnterBehavior(StoreRogueBusEntity _busEty)
    {
        busEty = _busEty;
    }

    /// <summary>
    /// Also nulls busEty, so the object holds no entity while it sits in the pool.
    /// </summary>
    public virtual void ExitBehavior()
    {
        busEty = null;
        fun = null;
    }
}
