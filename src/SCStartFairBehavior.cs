/*
 * Sends a clerk off to a fair. On the first frame it moves the clerk to floor -1, layer 6. A clerk
 * found in FairManager.attendClerkList walks left carrying a bag sprite; any other clerk walks a
 * short way and then repeats a farewell talk. The bag is created lazily from a Resources prefab
 * under UITools.PoolLayer and parked there hidden on exit.
 */
using UnityEngine;

public class SCStartFairBehavior : BaseStoreClerkBehavior {

    private Transform _bag;
    /// <summary>
    /// Countdown between farewell talks.
    /// </summary>
    private float time;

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

    public SCStartFairBehavior()
    {
        type = StoreClerkBehaviorType.startFair;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        fun = StartFair;
    }

    public override void ExitBehavior()
    {
        bag.SetParent(UITools.PoolLayer);
        bag.gameObject.SetActive(false);
        base.ExitBehavior();
    }

    private void StartFair()
    {
        // A fired clerk is returned early and is not positioned.
        if (clerkEty.isFire)
        {
            return;
        }
        clerkEty.ChangeLayer(-1, 6);
        int fairIndex = BaseSingle<FairManager>.GetInstance().attendClerkList.IndexOf(clerkEty.clerkDA);
        Vector2 pos = new Vector2(440, 0);
        if (fairIndex == -1)
        {
            pos.x = 440;
            clerkEty.SetCurrPosition(pos);
            // The clerk is not attending, so it stops at a random X between 100 and 250, and
            // Farewell runs on arrival.
            MoveToPos(UnityEngine.Random.Range(100f, 250f), Farewell);
        }
        else
        {
            // Attendees start spaced 60 apart to the right; for example, index 2 gives x = 560.
            pos.x = 440 + 60 * fairIndex;
            clerkEty.SetCurrPosition(pos);
            MoveToPos(-440, null, 200);
            bag.SetParent(clerkEty.transform);
            bag.transform.localPosition = Vector3.zero;
            // As the first sibling, the bag is drawn behind the clerk's other UI children.
            bag.transform.SetAsFirstSibling();
            bag.gameObject.SetActive(true);
        }
    }

    private void Farewell()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            // The next talk comes after a random 2 to 5 seconds.
            time = UnityEngine.Random.Range(2f, 5f);
            clerkEty.ShowTalk(9);
        }
    }
}
