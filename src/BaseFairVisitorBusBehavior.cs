/*
 * Base bus behavior state, with a static pool by behavior type and a shared horizontal move
 * routine. An entity gets an instance with GetBehavior, binds itself with EnterBehavior, ticks
 * Update every frame, and on a change calls ExitBehavior and then RecoveryBehavior to put the
 * instance back in the pool. Update runs whatever delegate is in fun. MoveToPos sets fun to
 * MoveFun, which steps the bus's anchored x each frame. When the target is reached, MoveFun
 * replaces fun with the supplied callback, so the callback runs on the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游客大巴行为状态基类
/// </summary>
public class BaseFairVisitorBusBehavior
{
    public FairVisitorBusBehaviorType type;
    protected FairVisitorBusEntity busEty;
    /// <summary>
    /// Per-frame step delegate. Subclasses and MoveToPos reassign it to chain steps, and null means
    /// the behavior is idle.
    /// </summary>
    protected Action fun;

    #region 移动参数
    /// <summary>
    /// targetX, moveDir (a signed speed), oriPos (a working copy of the position) and the arrival
    /// callback are shared between MoveToPos, MoveFun and RefreshMoveSpeed.
    /// </summary>
    private float targetX;
    private float moveDir;
    private Vector2 oriPos;
    private Action moveCallBackFun;
    #endregion

    #region 状态管理

    /// <summary>
    /// One pool for all bus entities. Each list holds the idle instances of a single behavior type.
    /// </summary>
    private static Dictionary<FairVisitorBusBehaviorType, List<BaseFairVisitorBusBehavior>> behaviorPool = new Dictionary<FairVisitorBusBehaviorType, List<BaseFairVisitorBusBehavior>>();
    private static BaseFairVisitorBusBehavior GetNewBehavior(FairVisitorBusBehaviorType type)
    {
        // Only visitorBus maps to a subclass. Any other type gets a plain base instance whose fun
        // stays null.
        switch (type)
        {
            case FairVisitorBusBehaviorType.visitorBus:
                return new FairVisitorBusBehavior();
        }
        return new BaseFairVisitorBusBehavior();
    }

    public static BaseFairVisitorBusBehavior GetBehavior(FairVisitorBusBehaviorType type)
    {
        List<BaseFairVisitorBusBehavior> behaviorList;
        if (!behaviorPool.TryGetValue(type, out behaviorList))
        {
            behaviorList = new List<BaseFairVisitorBusBehavior>();
            behaviorPool.Add(type, behaviorList);
        }

        BaseFairVisitorBusBehavior behavior;
        // Reuses the first pooled instance if there is one, otherwise builds a new one. A reused
        // instance keeps the field values it had when it was recovered.
        if (behaviorList.Count > 0)
        {
            behavior = behaviorList[0];
            behaviorList.RemoveAt(0);
        }
        else
        {
            behavior = GetNewBehavior(type);
        }

        return behavior;
    }

    /// <summary>
    /// Yields null when the instance for this type is not a T.
    /// </summary>
    public static T GetBehavior<T>(FairVisitorBusBehaviorType type) where T : BaseFairVisitorBusBehavior
    {
        return GetBehavior(type) as T;
    }

    public static void RecoveryBehavior(BaseFairVisitorBusBehavior behavior)
    {
        List<BaseFairVisitorBusBehavior> behaviorList;
        // The instance is filed under its own type field, which subclass constructors set, so it
        // is handed out again for that type.
        if (!behaviorPool.TryGetValue(behavior.type, out behaviorList))
        {
            behaviorList = new List<BaseFairVisitorBusBehavior>();
            behaviorPool.Add(behavior.type, behaviorList);
        }
        behaviorList.Add(behavior);
    }

    #endregion


    #region 基类接口

    public virtual void Update()
    {
        if (fun != null)
            fun.Invoke();
    }

    public virtual void EnterBehavior(FairVisitorBusEntity _busEty)
    {
        busEty = _busEty;
    }

    public virtual void ExitBehavior()
    {
        // Clearing fun stops any pending move or callback from running while the instance sits in
        // the pool.
        busEty = null;
        fun = null;
    }

    #endregion

    /// <summary>
    /// 移动到指定位置
    /// </summary>
    /// <param name="_targetX">移动的目标X轴位置</param>
    /// <param name="_moveCallBackFun">移动完毕回调</param>
    protected void MoveToPos(float _targetX, Action _moveCallBackFun)
    {
        targetX = _targetX;
        // The move starts from the current on-screen position. MoveFun advances this copy and
        // writes it back each frame.
        oriPos = busEty.transform.anchoredPosition;
        // A target equal to the current x takes the negative branch. MoveFun then sees x <= target
        // on its first frame, snaps to it and installs the callback.
        if (_targetX > oriPos.x)
        {
            moveDir = busEty.moveSpeed;
        }
        else
        {
            moveDir = -busEty.moveSpeed;
        }
        moveCallBackFun = _moveCallBackFun;
        fun = MoveFun;
    }

    /// <summary>
    /// 移动
    /// </summary>
    private void MoveFun()
    {
        // Example: speed 200 and deltaTime 0.02 give 4 units per frame.
        oriPos.x += Time.deltaTime * moveDir;

        if (moveDir > 0)
        {
            // An overshoot is clamped to targetX. The callback becomes fun and first runs on the
            // next Update, not during this one.
            if (oriPos.x >= targetX)
            {
                oriPos.x = targetX;

                if (moveCallBackFun != null)
                    fun = moveCallBackFun;
                else
                    fun = null;

                moveCallBackFun = null;
            }
        }
        else
        {
            if (oriPos.x <= targetX)
            {
                oriPos.x = targetX;

                if (moveCallBackFun != null)
                    fun = moveCallBackFun;
                else
                    fun = null;

                moveCallBackFun = null;
            }
        }

        // The position is written every frame, including the arrival frame with its clamped x.
        busEty.transform.anchoredPosition = oriPos;
    }

    /// <summary>
    /// Reapplies busEty.moveSpeed while keeping the current sign. A moveDir of zero is treated as
    /// leftward.
    /// </summary>
    public void RefreshMoveSpeed()
    {
        if (moveDir > 0)
            moveDir = busEty.moveSpeed;
        else
            moveDir = -busEty.moveSpeed;
    }
}
