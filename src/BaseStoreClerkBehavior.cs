/*
 * Pools clerk behaviour objects by StoreClerkBehaviorType and gives every behaviour a shared
 * per-frame step. GetBehavior reuses a pooled object of the requested type or builds one through
 * GetNewBehavior. RecoveryBehavior puts an object back under its own type field. An instance holds
 * its clerk from EnterBehavior to ExitBehavior, and Update runs whatever Action is stored in fun.
 * A move sets fun to MoveFun until the target x is reached, then to the caller's callback, which
 * Update keeps running until something replaces fun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseStoreClerkBehavior
{
    /// <summary>
    /// One list of idle instances per behaviour type; it is static, so every clerk shares it.
    /// </summary>
    private static Dictionary<StoreClerkBehaviorType, List<BaseStoreClerkBehavior>> behaviorPool = new Dictionary<StoreClerkBehaviorType, List<BaseStoreClerkBehavior>>();
    /// <summary>
    /// Types without a case fall back to a plain base instance, whose Update does nothing unless
    /// fun is set.
    /// </summary>
    public static BaseStoreClerkBehavior GetNewBehavior(StoreClerkBehaviorType type)
    {
        switch (type)
        {
            case StoreClerkBehaviorType.wait:
                return new SCWaitBehavior();
            case StoreClerkBehaviorType.payment:
                return new SCPaymentBehavior();
            case StoreClerkBehaviorType.shelves:
                return new SCShelvesBehavior();
            case StoreClerkBehaviorType.dischargeCargo:
                return new SCDischargeCargoBehavior();
            case StoreClerkBehaviorType.buildingCase:
                return new SCBuildingCaseBehavior();
            case StoreClerkBehaviorType.buildingFrontCase:
                return new SCBuildingFrontCaseBehavior();
            case StoreClerkBehaviorType.newGay:
                return new SCNewGayBehavior();
            case StoreClerkBehaviorType.fire:
                return new SCFireBehavior();
            case StoreClerkBehaviorType.startWork:
                return new SCStartWorkBehavior();
            case StoreClerkBehaviorType.stopWork:
                return new SCStopWorkBehavior();
            case StoreClerkBehaviorType.startTravel:
                return new SCStartTravelBehavior();
            case StoreClerkBehaviorType.overTravel:
                return new SCOverTravelBehavior();
            case StoreClerkBehaviorType.startFair:
                return new SCStartFairBehavior();
            case StoreClerkBehaviorType.overFair:
                return new SCOverFairBehavior();
            case StoreClerkBehaviorType.tired:
                return new SCTiredBehavior();
            case StoreClerkBehaviorType.rest:
                return new SCRestBehavior();
            case StoreClerkBehaviorType.Lazy:
                return new SCLazyBehavior();
            default:
                return new BaseStoreClerkBehavior();
        }
    }

    public static BaseStoreClerkBehavior GetBehavior(StoreClerkBehaviorType type)
    {
        List<BaseStoreClerkBehavior> list;
        // The list is created on first use so the take below always has one to read.
        if (behaviorPool.TryGetValue(type, out list) == false)
        {
            list = new List<BaseStoreClerkBehavior>();
            behaviorPool.Add(type, list);
        }
        BaseStoreClerkBehavior behavior;
        // The first stored instance is reused first. With an empty list a fresh object is built,
        // so the call always returns something.
        if (list.Count > 0)
        {
            behavior = list[0];
            list.RemoveAt(0);
        }
        else
        {
            behavior = BaseStoreClerkBehavior.GetNewBehavior(type);
        }
        return behavior;
    }

    public static T GetBehavior<T>(StoreClerkBehaviorType type) where T : BaseStoreClerkBehavior
    {
        // The as-cast yields null when the object is not a T, e.g.
        // GetBehavior<SCWaitBehavior>(StoreClerkBehaviorType.payment).
        return BaseStoreClerkBehavior.GetBehavior(type) as T;
    }

    /// <summary>
    /// Keys by the object's own type field, so only GetBehavior calls for that value get it back;
    /// nothing is reset here.
    /// </summary>
    public static void RecoveryBehavior(BaseStoreClerkBehavior behavior)
    {
        List<BaseStoreClerkBehavior> list;
        if (behaviorPool.TryGetValue(behavior.type, out list) == false)
        {
            list = new List<BaseStoreClerkBehavior>();
            behaviorPool.Add(behavior.type, list);
        }
        list.Add(behavior);
    }

    public StoreClerkBehaviorType type;
    protected StoreClerkEntity clerkEty;
    /// <summary>
    /// The current per-frame step; null means Update does nothing.
    /// </summary>
    protected Action fun;

    public virtual void Update()
    {
        if (this.fun != null)
        {
            this.fun.Invoke();
        }
    }

    public virtual void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        this.clerkEty = _clerkEty;
    }

    /// <summary>
    /// Clearing fun and the pending move callback stops a reused instance from resuming an old move
    /// for another clerk.
    /// </summary>
    public virtual void ExitBehavior()
    {
        this.clerkEty = null;
        this.fun = null;
        this.moveCallBackFun = null;
    }

    /// <summary>
    /// 员工空闲
    /// </summary>
    protected void ClerkFree()
    {
        // The clerk goes idle if it is not tired, or if the finance-card effect or the clerk's
        // habit effect lets it skip the pause; otherwise it switches to the tired behaviour.
        if (this.clerkEty.clerkDA.IsTired == false
            || BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has财政卡效果(StoreEffectType.财政卡_开源_下午茶)
            || clerkEty.clerkDA.Has特殊癖好效果(StoreEffectType.癖好_员工进入疲劳时不再停顿))
        {
            if (clerkEty.clerkDA.Has特殊癖好效果(StoreEffectType.癖好_行为_员工偷懒))
            {
                // With int bounds Random.Range excludes 3, so i is 0, 1 or 2. A clerk with this
                // habit turns lazy one time in three and returns before the store executor hears
                // that it is free.
                int i = UnityEngine.Random.Range(0, 3);
                if (i == 0)
                {
                    clerkEty.ChangeBehavior(StoreClerkBehaviorType.Lazy);
                    return;
                }
            }
            //门店执行器让员工空闲
            this.clerkEty.mgr.executeMgr.ClerkFree(this.clerkEty);
            //行为切换到等待
            this.clerkEty.ChangeBehavior(StoreClerkBehaviorType.wait);
        }
        else
        {
            this.clerkEty.ChangeBehavior(StoreClerkBehaviorType.tired);
        }
    }

    #region *** 员工移动  ***
    private float targetX;
    private float moveDir;
    private Vector2 oriPos;
    private Action moveCallBackFun;

    /// <summary>
    /// 移动到后台
    /// </summary>
    protected void MoveToBackstage(Action _moveCallBackFun)
    {
        // On layer 6 the target is always x 440. Elsewhere the side of the origin picks the edge:
        // x in (0, 440] goes to 440, and x in [-440, 0], including 0, goes to -440. Beyond ±440 no
        // move starts and the callback is never run.
        if (this.clerkEty.layerIndex == 6)
        {
            this.MoveToPos(440f, _moveCallBackFun);
        }
        else
        {
            Vector2 vec = this.clerkEty.GetCurrPosition();
            if (vec.x > 0 && vec.x <= 440f)
            {
                this.MoveToPos(440f, _moveCallBackFun);
            }
            else if (vec.x <= 0 && vec.x >= -440f)
            {
                this.MoveToPos(-440f, _moveCallBackFun);
            }
        }
    }

    /// <summary>
    /// 移动到目标X
    /// </summary>
    /// <param name="_targetX"></param>
    /// <param name="_moveCallBackFun"></param>
    protected void MoveToPos(float _targetX, Action _moveCallBackFun)
    {
        this.targetX = _targetX;
        // The start position is read once, and MoveFun advances this copy and writes it back. So y
        // stays fixed, and any outside position change made during the move is overwritten.
        this.oriPos = this.clerkEty.GetCurrPosition();
        // The sign of moveDir holds the direction. A target equal to the current x takes the
        // negative branch, and MoveFun then arrives on its first call.
        if (_targetX > this.oriPos.x)
        {
            this.moveDir = this.clerkEty.moveSpeed;
        }
        else
        {
            this.moveDir = -this.clerkEty.moveSpeed;
        }
        this.moveCallBackFun = _moveCallBackFun;
        this.fun = this.MoveFun;
    }

    /// <summary>
    /// 移动到目标X
    /// </summary>
    /// <param name="_targetX"></param>
    /// <param name="_moveCallBackFun"></param>
    /// <param name="speed"></param>
    protected void MoveToPos(float _targetX, Action _moveCallBackFun, float speed)
    {
        // Same as the other overload but with an explicit speed. A later RefreshMoveSpeed swaps it
        // for the clerk's moveSpeed and keeps the sign.
        this.targetX = _targetX;
        this.oriPos = this.clerkEty.GetCurrPosition();
        if (_targetX > this.oriPos.x)
        {
            this.moveDir = speed;
        }
        else
        {
            this.moveDir = -speed;
        }
        this.moveCallBackFun = _moveCallBackFun;
        this.fun = this.MoveFun;
    }

    /// <summary>
    /// 移动
    /// </summary>
    private void MoveFun()
    {
        // Example: moveDir 2 with a 0.25 s frame takes x from 439.9 to 440.4, which is clamped
        // back to the target 440, so the clerk never overshoots.
        this.oriPos.x += Time.deltaTime * moveDir;
        if (this.moveDir > 0f)
        {
            if (this.oriPos.x >= this.targetX)
            {
                this.oriPos.x = this.targetX;
                if (this.moveCallBackFun != null)
                {
                    // From the next Update on, the callback runs every frame in place of the move
                    // until it changes fun itself.
                    this.fun = this.moveCallBackFun;
                }
                else
                {
                    this.fun = null;
                }
                this.moveCallBackFun = null;
            }
        }
        else
        {
            if (this.oriPos.x <= this.targetX)
            {
                this.oriPos.x = this.targetX;
                if (this.moveCallBackFun != null)
                {
                    this.fun = this.moveCallBackFun;
                }
                else
                {
                    this.fun = null;
                }
                this.moveCallBackFun = null;
            }
        }
        this.clerkEty.SetCurrPosition(this.oriPos);
    }


    /// <summary>
    /// 更新移动速度
    /// </summary>
    public void RefreshMoveSpeed(){
        // Keeps the current direction with the clerk's present moveSpeed; a moveDir of 0 counts as
        // leftward.
        if (this.moveDir > 0f)
        {
            this.moveDir = clerkEty.moveSpeed;
        }
        else
        {
            this.moveDir = -clerkEty.moveSpeed;
        }
    }
    #endregion 
}
