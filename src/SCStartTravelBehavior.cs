/*
 * Walks a clerk off to the left for a trip with a lazily created bag sprite attached, and
 * announces the departure through events on arrival. The bag is parked hidden under
 * UITools.PoolLayer on exit.
 */
using UnityEngine;

public class SCStartTravelBehavior : BaseStoreClerkBehavior {
    private Transform _bag;

    private Transform bag
    {
        get
        {
            if (_bag == null)
            {
                _bag = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/Tips/TipsBag2"), UITools.PoolLayer).transform;
            }
            return _bag;
        }
    }

    public SCStartTravelBehavior()
    {
        type = StoreClerkBehaviorType.startTravel;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        clerkEty.ChangeLayer(-1, 6);
        MoveToPos(-440, MoveLeaveCallBack, 200);
        bag.SetParent(clerkEty.transform);
        bag.transform.localPosition = Vector3.zero;
        bag.transform.SetAsFirstSibling();
        bag.gameObject.SetActive(true);
    }

    public override void ExitBehavior()
    {
        bag.SetParent(UITools.PoolLayer);
        bag.gameObject.SetActive(false);
        base.ExitBehavior();
    }

    private void MoveLeaveCallBack()
    {
        EventData eD = new EventData("ADD_STORE_TIPS");
        eD.SetParameter("tips", BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_5"]);
        eD.Send();
        // The same EventData is renamed and sent again as START_TRAVEL only for the travel leader,
        // so the tips parameter is still set; it is cleaned up once after both sends.
        if (BaseSingle<GameManager>.GetInstance().GameStation.travelDA.leaderId == clerkEty.clerkDA.id)//队长需要发送确认出发事件
        {
            eD.eventName = "START_TRAVEL";
            eD.Send();
        }
        eD.CleanUp();
        // Clearing fun leaves the behavior idle after arrival.
        fun = null;
    }
}
