using UnityEngine;
public class SRBLeaveBehavior : BaseStoreRogueBusBehavior
{
    public SRBLeaveBehavior()
    {
        type = StoreRogueBusBehaviorType.leave;
    }

    public override void EnterBehavior(StoreRogueBusEntity _busEty)
    {
        base.EnterBehavior(_busEty);
        // Points fun at MoveToLeave, the leftward slide below.
        fun = MoveToLeave;
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    void MoveToLeave()
    {
        Vector2 v2 = busEty.transform.anchoredPosition;
        // Scaling by Time.deltaTime makes moveSpeed a distance per second, so a speed of 100 over
        // a 0.02 s frame moves 2 units.
        v2.x -= Time.deltaTime * busEty.moveSpeed;
        // At x of -550 or less the bus is recovered, and the method returns before writing the
        // position.
        if(v2.x <= -550f)
        {
            v2.x = -550f;
            busEty.Recovery();
            return;
        }
        busEty.transform.anchoredPosition = v2;
    }
}
