using UnityEngine;

/// <summary>
/// A new hire arrives: walks in along the street from the left edge, greets, goes into the store
/// at the counter layer and is free for work.
/// </summary>
public class SCNewGayBehavior : BaseStoreClerkBehavior
{
    public SCNewGayBehavior()
    {
        type = StoreClerkBehaviorType.newGay;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        // The clerk manager puts a new hire on the street layer at x -440.
        if (clerkEty.layerIndex != 6)
        {
            clerkEty.ChangeLayer(-1, 6);
        }
        MoveToPos(0f, GreetCallBack);
    }

    private void GreetCallBack()
    {
        clerkEty.ShowTalk(1);
        MoveToPos(440f, EnterStoreCallBack);
    }

    private void EnterStoreCallBack()
    {
        clerkEty.ChangeLayer(-1, 0);
        ClerkFree();
    }
}
