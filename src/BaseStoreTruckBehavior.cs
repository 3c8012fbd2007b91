/*
 * Keeps a per-type pool of truck behavior objects and runs the active one each frame. GetBehavior
 * hands out the oldest pooled instance of a type, or builds a new one through GetNewBehavior when
 * the pool for that type is empty. RecoveryBehavior files an instance back under its own type
 * field. Pooled instances are reused, so EnterBehavior has to set up all working state, and
 * ExitBehavior drops the truck and the frame action. Subclasses put their per-frame work in fun,
 * which Update calls while it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseStoreTruckBehavior
{
    // 行为类型
    public StoreTruckBehaviorType type;

    /// <summary>
    /// Static, so one pool is shared by every truck; the list for a type is created the first time
    /// that type is requested or returned.
    /// </summary>
    private static Dictionary<StoreTruckBehaviorType, List<BaseStoreTruckBehavior>> behaviorPool = new Dictionary<StoreTruckBehaviorType, List<BaseStoreTruckBehavior>>();

    public static BaseStoreTruckBehavior GetNewBehavior(StoreTruckBehaviorType type)
    {
        switch (type)
        {
            case StoreTruckBehaviorType.wait:
                return new BaseStoreTruckBehavior();
            case StoreTruckBehaviorType.come:
                return new STComeBehavior();
            case StoreTruckBehaviorType.leave:
                return new STLeaveBehavior();
            case StoreTruckBehaviorType.stocking:
                return new STStockingBehavior();
            default:
                return new BaseStoreTruckBehavior();
        }
    }

    public static BaseStoreTruckBehavior GetBehavior(StoreTruckBehaviorType type)
    {
        List<BaseStoreTruckBehavior> list;
        if (!behaviorPool.TryGetValue(type, out list))
        {
            list = new List<BaseStoreTruckBehavior>();
            behaviorPool.Add(type, list);
        }

        BaseStoreTruckBehavior behavior;
        // Takes from the front while RecoveryBehavior appends to the back, so instances are reused
        // in the order they were returned.
        if (list.Count > 0)
        {
            behavior = list[0];
            list.RemoveAt(0);
        }
        else
        {
            behavior = GetNewBehavior(type);
        }
        return behavior;
    }

    public static T GetBehavior<T>(StoreTruckBehaviorType type) where T : BaseStoreTruckBehavior
    {
        // The as cast gives null, not an exception, when the instance pooled under this type is
        // not a T.
        return GetBehavior(type) as T;
    }

    public static void RecoveryBehavior(BaseStoreTruckBehavior behavior)
    {
        List<BaseStoreTruckBehavior> list;
        if (!behaviorPool.TryGetValue(behavior.type, out list))
        {
            list = new List<BaseStoreTruckBehavior>();
            behaviorPool.Add(behavior.type, list);
        }

        list.Add(behavior);
    }

    public virtual void Update()
    {
        if (fun != null)
        {
            fun();
        }
    }

    protected StoreTruckEntity truckEty;
    protected Action fun;
    public virtual void EnterBehavior(StoreTruckEntity _truckEty)
    {
        truckEty = _truckEty;
    }

    public virtual void ExitBehavior()
    {
        truckEty = null;
        fun = null;
    }
}
