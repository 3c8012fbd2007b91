using UnityEngine;

/// <summary>
/// A clerk back from a trip walks in along the street from the left (the execute manager lines
/// the group up beyond x -440), goes into the store and is free for work.
/// </summary>
public class SCOverTravelBehavior : BaseStoreClerkBehavior
{
    public SCOverTravelBehavior()
    {
        type = StoreClerkBehaviorType.overTravel;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        clerkEty.ChangeLayer(-1, 6);
        MoveToPos(440f, EnterStoreCallBack, 200);
    }

    private void EnterStoreCallBack()
    {
        clerkEty.ChangeLayer(-1, 0);
        clerkEty.ShowTalk(1);
        // The leader walks in last and reports the trip (rewards, completion events, clearing it).
        TeamtravelData travelDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        bool isLeader = travelDA != null && travelDA.leaderId == clerkEty.clerkDA.id;
        ClerkFree();
        if (isLeader)
        {
            BaseSingle<StationManager>.GetInstance().ReportTravelInfo();
        }
    }
}
