/*
 * Runs a store's checkout counter. SetupCounter marks it working, serves the first waiting visitor
 * at once, then listens for FAIR_HAS_VISITOR_PAYMENT. When that event arrives, an idle working
 * counter pulls the head of waitToPaymentVisitorList. Serving moves the clerk off the execute
 * manager's free list, and an empty queue puts it back. CompletePayment either calls
 * payCompleteFun or serves the next visitor.
 */
using System;
using System.Collections.Generic;

public class FairStoreCounterEntity
{
    public FairStoreEntity storeEty;
    public FairClerkEntity clerkEty;
    public bool isWorking;
    public bool isPaymenting;
    public Action payCompleteFun;
    public FairStoreCounterEntity(FairStoreEntity _storeEty)
    {
        storeEty = _storeEty;
    }
    /// <summary>
    /// 注册
    /// </summary>
    public void RegisterClerk(FairClerkEntity _clerk)
    {
        clerkEty = _clerk;
    }
    /// <summary>
    /// 不在工作
    /// </summary>
    public void ShutdownCounter()
    {
        clerkEty = null;
        isWorking = false;
        isPaymenting = false;
        payCompleteFun = null;
        // The listener is removed before the event is sent, so this counter does not react to its
        // own broadcast; the event carrying this store's data reaches the remaining listeners.
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
        EventData ed = new EventData("FAIR_HAS_VISITOR_PAYMENT");
        ed.SetParameter("fsDA", storeEty.data);
        ed.Send();
        ed.CleanUp();
    }
    /// <summary>
    /// 开始工作
    /// </summary>
    public void SetupCounter()
    {
        isWorking = true;
        FindPaymentVisitor();
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
    }
    private void OnHasVisitorPaymentHandle(EventData e)
    {
        if(!isPaymenting && IsWork)
        {
            FindPaymentVisitor();
        }
    }
    private void FindPaymentVisitor()
    {
        List<FVPaymentBehavior> list = storeEty.data.waitToPaymentVisitorList;
        if(list.Count > 0)
        {
            isPaymenting = true;
            // The head visitor takes the counter and is dequeued; the others are told to reset
            // their queue positions.
            list[0].TakeCounter(this);
            list.RemoveAt(0);
            foreach(FVPaymentBehavior item in list)
            {
                item.ResetWaitPos();
            }
            storeEty.executeMgr.RemoveClerkFree(clerkEty);
        }
        else
        {
            storeEty.executeMgr.ClerkFree(clerkEty);
        }
    }
    public bool IsWork
    {
        get
        {
            return isWorking;
        }
    }
    /// <summary>
    /// 支付时间
    /// </summary>
    public float GetPaymentTime(FairVisitorEntity visitorEty)
    {
        // The visitor argument is not used; the time depends only on the clerk's data.
        return FairFormulaUtility.FairClerkPaymentTime(clerkEty.clerkDA);
    }
    /// <summary>
    /// 支付完成回调
    /// </summary>
    public void CompletePayment(FairVisitorEntity ety)
    {
        isPaymenting = false;
        if(payCompleteFun != null)
        {
            payCompleteFun();
        }
        else
        {
            FindPaymentVisitor();
        }
    }
    public void CleanUp()
    {
        clerkEty = null;
        payCompleteFun = null;
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
    }
}
