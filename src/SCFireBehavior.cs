using UnityEngine;

/// <summary>
/// A fired clerk leaves: says goodbye, walks backstage and out along the street to the left
/// edge, and is then taken off the store floor. The clerk's data is left to its owner.
/// </summary>
public class SCFireBehavior : BaseStoreClerkBehavior
{
    public SCFireBehavior()
    {
        type = StoreClerkBehaviorType.fire;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        clerkEty.isFire = true;
        clerkEty.ShowTalk(2);
        if (clerkEty.layerIndex == 6)
        {
            MoveToStreetCallBack();
        }
        else
        {
            MoveToBackstage(MoveToStreetCallBack);
        }
    }

    private void MoveToStreetCallBack()
    {
        clerkEty.ChangeLayer(-1, 6);
        MoveToPos(-440f, LeaveCallBack);
    }

    private void LeaveCallBack()
    {
        fun = null;
        // RecoveryClerk exits and pools this behaviour, so nothing may follow it here.
        clerkEty.mgr.RecoveryClerk(clerkEty);
    }
}
