using UnityEngine;

/// <summary>
/// Back from a fair: fair attendees walk in along the street from the left (the execute manager
/// lines them up beyond x -440); the others, who saw them off in the street, walk back. All go
/// into the store and wait there; the store is closed right after the fair.
/// </summary>
public class SCOverFairBehavior : BaseStoreClerkBehavior
{
    public SCOverFairBehavior()
    {
        type = StoreClerkBehaviorType.overFair;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        clerkEty.ChangeLayer(-1, 6);
        MoveToPos(440f, EnterStoreCallBack, 200);
    }

    private void EnterStoreCallBack()
    {
        fun = null;
        clerkEty.ChangeLayer(-1, 0);
        clerkEty.ShowTalk(1);
    }
}
