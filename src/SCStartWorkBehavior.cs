/*
 * On its first update the clerk shows talk type 1 and is released at once through ClerkFree.
 */
using UnityEngine;

public class SCStartWorkBehavior : BaseStoreClerkBehavior
{

    public SCStartWorkBehavior()
    {
        type = StoreClerkBehaviorType.startWork;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        fun = new System.Action(StartWork);
    }

    private void StartWork()
    {
        clerkEty.ShowTalk(1);
        ClerkFree();
    }
}
