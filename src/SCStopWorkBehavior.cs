/*
 * When its routine runs, the clerk shows talk type 2 and is sent backstage with no arrival
 * callback.
 */
using UnityEngine;

public class SCStopWorkBehavior : BaseStoreClerkBehavior {

    public SCStopWorkBehavior()
    {
        type = StoreClerkBehaviorType.stopWork;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        fun = new System.Action(StopWork);
    }

    private void StopWork()
    {
        clerkEty.ShowTalk(2);
        MoveToBackstage(null);
    }
}
