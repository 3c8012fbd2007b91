/*
 * Moves a bus leftward each frame until it reaches x = 0, then shows a shout and switches the bus
 * to its wait behavior.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SRBComeBehavior : BaseStoreRogueBusBehavior
{
    public SRBComeBehavior()
    {
        type = StoreRogueBusBehaviorType.come;
    }

    public override void EnterBehavior(StoreRogueBusEntity _busEty)
    {
        base.EnterBehavior(_busEty);
        fun = MoveToStore;
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void MoveToStore()
    {
        Vector2 pos = busEty.transform.anchoredPosition;
        // Moves moveSpeed units per second; at the default 200 and a 0.02 s frame, x drops by 4.
        pos.x -= Time.deltaTime * busEty.moveSpeed;
        if (pos.x <= 0)
        {
            pos.x = 0;
            busEty.ShowTalk("让开!让开!");
            // Called last because ChangeBehavior runs ExitBehavior on this object, which nulls
            // busEty.
            busEty.ChangeBehavior(StoreRogueBusBehaviorType.wait);
        }
        else
        {
            busEty.transform.anchoredPosition = pos;
        }
    }
}
