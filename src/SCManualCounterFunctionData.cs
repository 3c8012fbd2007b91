/*
 * A checkout counter worked by a clerk. RegisterClerk attaches the clerk. SetupCounter then pulls
 * visitors from the shared payment queue and listens for new ones. UnRegisterClerk returns the
 * counter to the store's free list and stops listening. Each finished payment applies
 * clerk-specific feedback changes, experience and fatigue, then either runs payCompleteFun or
 * pulls the next visitor. isWorking gates the event-driven pulls, and isPaymenting, shared with
 * the base class, keeps a second visitor from being taken mid-payment.
 */
using System.Collections.Generic;

/// <summary>
/// 人工收银台公共数据
/// </summary>
public class SCManualCounterFunctionData : SCBaseCounterFunctionData
{

    /// <summary>
    /// 结算店员
    /// </summary>
    private StoreClerkEntity clerkEty;

    public bool isWorking;

    /// <summary>
    /// 完成结算
    /// </summary>
    public System.Action payCompleteFun;

    public SCManualCounterFunctionData():base(StoreCaseFunctionType.counter)
    {
        isWorking = false;
    }

    /// <summary>
    /// 注册收银店员
    /// </summary>
    /// <param name="_clerk"></param>
    public void RegisterClerk(StoreClerkEntity _clerk)
    {
        // Only stores the clerk; nothing is served until SetupCounter runs.
        clerkEty = _clerk;
    }

    /// <summary>
    /// 注销收银店员
    /// </summary>
    public void UnRegisterClerk()
    {
        // Resets all working state and drops any pending completion callback.
        clerkEty = null;
        isWorking = false;
        isPaymenting = false;
        payCompleteFun = null;
        // Only a counter still attached to its case is offered back as free.
        if (sfcEtyDA != null)
        {
            BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Add(this);
            BaseSingle<EventManager>.GetInstance().Send("HAS_FREE_COUNTER");
        }
        BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
    }

    public void SetupCounter()
    {
        isWorking = true;
        // isWorking is set even when the clerk or case is missing, but in that case no visitor is
        // pulled and no listener is added.
        if (clerkEty != null && sfcEtyDA != null)
        {
            FindPaymentVisitor();
            BaseSingle<EventManager>.GetInstance().AddListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
        }
    }

    /// <summary>
    /// 当有结算中的访客
    /// </summary>
    /// <param name="e"></param>
    private void OnHasVisitorPaymentHandle(EventData e)
    {
        if (!isPaymenting && IsWork)
        {
            FindPaymentVisitor();
        }
    }

    /// <summary>
    /// 查找并分配可以结算的访客
    /// </summary>
    private void FindPaymentVisitor()
    {
        var waitToPaymentVisitorList = BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList;
        if (waitToPaymentVisitorList.Count > 0)
        {
            isPaymenting = true;
            waitToPaymentVisitorList[0].TakeCounter(this);
            waitToPaymentVisitorList.RemoveAt(0);
            BaseSingle<EventManager>.GetInstance().Send("RESET_PAYMENT_VISITOR_POS");
            // The clerk is taken off the free list while serving and put back when the queue is
            // empty, so FindPaymentVisitor needs a registered clerk.
            clerkEty.mgr.executeMgr.RemoveClerkFree(clerkEty);
        }
        else
        {
            clerkEty.mgr.executeMgr.ClerkFree(clerkEty);
        }
    }

    /// <summary>
    /// 是否在工作
    /// </summary>
    public bool IsWork
    {
        get
        {
            return isWorking;
        }
    }

    /// <summary>
    /// 获得结算时间
    /// </summary>
    /// <param name="ety"></param>
    public override float GetPaymentTime(StoreVisitorEntity visitorEty)
    {
        // A wxCounter uses its own formula without a clerk. Other counters need a clerk and
        // visitor info, or the time is 0.
        if(SCType == StoreCaseFunctionType.wxCounter)
        {
            return ClerkFormulaUtility.StoreWXPaymentTime();
        }
        
        if (clerkEty != null && clerkEty.clerkDA != null && visitorEty.svEtyDA != null && visitorEty.svEtyDA.sviDA != null)
        {
            return ClerkFormulaUtility.StoreClerkPaymentTime(clerkEty.clerkDA, visitorEty.svEtyDA.sviDA);
        }
        return 0;
    }

    /// <summary>
    /// 完成结算
    /// </summary>
    public override void CompletePayment(StoreVisitorEntity ety)
    {
        base.CompletePayment(ety);
        // A counter whose clerk was removed during the payment is released instead of serving on.
        if (clerkEty == null)
        {
            UnRegisterClerk();
            return;
        }

        // A clerk who waives negative feedback for this visitor type marks the visitor instead of
        // changing the score. Otherwise a matching clerk trait adds to the stored feedBackValue: 3
        // plus 2 gives 5.
        if (clerkEty.clerkDA.Has收银时免除负面评价(ety.svEtyDA.sviDA.vVO))
        {
            ety.svEtyDA.SetExecuteData("noFeedBackValue", 1);
        }
        else
        {
            int extraValue;
            if (clerkEty.clerkDA.TryGet收银时增加喜爱度(ety.svEtyDA.sviDA.vVO, out extraValue))
            {
                int oldValue;
                ety.svEtyDA.TryGetExecuteData<int>("feedBackValue", out oldValue);
                ety.svEtyDA.SetExecuteData("feedBackValue", oldValue + extraValue);
            }
        }

        //外观变化
        clerkEty.ShowTalk(8);

        //经验获得
        clerkEty.AddExpWithId(1);

        //疲劳变化
        if (clerkEty.clerkDA.IsTired == false)
        {
            // Hit points drop by 1 per checkout only while the clerk is not already tired.
            clerkEty.MinusHp( 1 );
        }
        // A callback set by the caller replaces the automatic pull of the next visitor.
        if (payCompleteFun != null)
        {
            payCompleteFun();
        }
        else
        {
            FindPaymentVisitor();
        }
    }

    /// <summary>
    /// 数据还原
    /// </summary>
    public override void CleanUp()
    {
        if (clerkEty != null)
        {
            // The clerk is freed and sent back to waiting before the counter leaves the free list
            // and stops listening.
            clerkEty.mgr.executeMgr.ClerkFree(clerkEty);
            clerkEty.ChangeBehavior(StoreClerkBehaviorType.wait);
            clerkEty = null;
        }
        payCompleteFun = null;
        BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Remove(this);
        BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
        base.CleanUp();
    }

}
