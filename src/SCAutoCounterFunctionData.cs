/// <summary>
/// 自动收银台公共数据
/// </summary>
public class SCAutoCounterFunctionData : SCBaseCounterFunctionData
{
    public SCAutoCounterFunctionData():base(StoreCaseFunctionType.autoCounter)
    {
    }

    /// <summary>
    /// Serves any visitor already queued before subscribing, then relies on the HAS_VISITOR_PAYMENT
    /// event for later arrivals.
    /// </summary>
    public void SetupCounter()
    {
        FindPaymentVisitor();
        BaseSingle<EventManager>.GetInstance().AddListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
    }

    /// <summary>
    /// 当有结算中的访客
    /// </summary>
    /// <param name="e"></param>
    private void OnHasVisitorPaymentHandle(EventData e)
    {
        // The event is ignored while a payment is running; the next visitor is taken when
        // CompletePayment finishes instead.
        if (!isPaymenting)
        {
            FindPaymentVisitor();
        }
    }

    /// <summary>
    /// 查找并分配可以结算的访客
    /// </summary>
    private void FindPaymentVisitor()
    {
        // Takes the head of the shared wait queue and marks the counter busy before handing it
        // over. It then removes the visitor and asks for queue positions to be reset. With an
        // empty queue the counter stays idle.
        var waitToPaymentVisitorList = BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList;
        if (waitToPaymentVisitorList.Count > 0)
        {
            isPaymenting = true;
            waitToPaymentVisitorList[0].TakeCounter(this);
            waitToPaymentVisitorList.RemoveAt(0);
            BaseSingle<EventManager>.GetInstance().Send("RESET_PAYMENT_VISITOR_POS");
        }
    }

    public override float GetPaymentTime(StoreVisitorEntity visitorEty)
    {
        // The automatic counter takes a fixed time of 3 whatever the visitor.
        return 3;
    }

    /// <summary>
    /// 完成结算
    /// </summary>
    public override void CompletePayment(StoreVisitorEntity ety)
    {
        // The base call clears isPaymenting first, so FindPaymentVisitor can then chain straight
        // to the next queued visitor.
        base.CompletePayment(ety);
        FindPaymentVisitor();
    }

    /// <summary>
    /// 数据还原
    /// </summary>
    public override void CleanUp()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
        base.CleanUp();
    }

}
