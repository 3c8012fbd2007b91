using UnityEngine;

/// <summary>
/// Cashier at a manual counter: takes the first free counter, walks behind it and serves the
/// payment queue through the counter. Leaving the behaviour hands the counter back.
/// </summary>
public class SCPaymentBehavior : BaseStoreClerkBehavior
{
    /// <summary>
    /// 占用的收银台
    /// </summary>
    public SCManualCounterFunctionData occupyCounter;

    public SCPaymentBehavior()
    {
        type = StoreClerkBehaviorType.payment;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        MyStoreManager manager = BaseSingle<MyStoreManager>.GetInstance();
        if (manager.freeCounterList.Count > 0)
        {
            // Taken off the free list at once, so no second cashier is sent to the same counter.
            occupyCounter = manager.freeCounterList[0];
            manager.freeCounterList.RemoveAt(0);
            occupyCounter.RegisterClerk(clerkEty);
            if (clerkEty.layerIndex != 0)
            {
                MoveToBackstage(MoveToCounterLayerCallBack);
            }
            else
            {
                MoveToCounterLayerCallBack();
            }
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        if (occupyCounter != null)
        {
            if (occupyCounter.isPaymenting)
            {
                // A payment in progress still completes; the counter releases itself then, as
                // it finds no clerk.
                occupyCounter.RegisterClerk(null);
            }
            else
            {
                occupyCounter.UnRegisterClerk();
            }
            occupyCounter = null;
        }
        base.ExitBehavior();
    }

    /// <summary>
    /// 进入收银台层
    /// </summary>
    private void MoveToCounterLayerCallBack()
    {
        clerkEty.ChangeLayer(-1, 0);
        float targetX = occupyCounter.sfcEtyDA.itemUI.transfrom.anchoredPosition.x - 20f;
        MoveToPos(targetX, MoveToCounterCallBack);
    }

    /// <summary>
    /// 到达收银台，开始收银
    /// </summary>
    private void MoveToCounterCallBack()
    {
        fun = null;
        clerkEty.ShowTalk(7);
        // SetupCounter either hands the first waiting visitor to this counter or reports the
        // clerk free, so the clerk stays here but can be called to other work.
        occupyCounter.SetupCounter();
    }
}
