/*
 * Keeps an idle clerk busy in a loop: go backstage, then to a random floor from GameManager's
 * list, layer 1 to 5 and X from -260 to 259. There it sweeps with a broom tip for 5 seconds before
 * starting over. The broom is taken from StoreEntityTipsUI and returned at each loop or on exit.
 */
using UnityEngine;

public class SCWaitBehavior : BaseStoreClerkBehavior {

    private RectTransform broom;
    private float time;
    public SCWaitBehavior()
    {
        type = StoreClerkBehaviorType.wait;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        MoveToBackstage(MoveToCleanUpCallBack);
    }

    public override void ExitBehavior()
    {
        if (broom != null)
        {
            StoreEntityTipsUI.RecoveryTipEntity(broom);
            broom = null;
        }
        base.ExitBehavior();
    }

    private void MoveToCleanUpCallBack()
    {
        //闲置状态随机去前台地板打扫卫生
        var floorEtyList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        int floorIndex = floorEtyList[UnityEngine.Random.Range(0, floorEtyList.Count)].floorIndex;
        int layer = UnityEngine.Random.Range(1, 6);
        int posX = UnityEngine.Random.Range(-260, 260);
        clerkEty.ChangeLayer(floorIndex, layer);
        MoveToPos(posX, StartCleanUp);
    }

    private void StartCleanUp()
    {
        fun = WaitToNext;
        time = 5;
        // The null check stops a second broom being fetched while one is held.
        if (broom == null)
        {
            broom = StoreEntityTipsUI.GetTipEntity("ani_broom");
            broom.SetParent(clerkEty.assets.transfrom);
            broom.anchoredPosition = Vector2.zero;
            broom.localScale = Vector3.one;
        }
    }

    private void WaitToNext()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            if (broom != null)
            {
                StoreEntityTipsUI.RecoveryTipEntity(broom);
                broom = null;
            }
            MoveToBackstage(MoveToCleanUpCallBack);
        }
    }
}
