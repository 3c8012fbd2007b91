/*
 * Sends a visitor out of the store. Items still in its shopping dictionary go back to store stock
 * first. A visitor not on layer 6 walks to the backstage edge, is snapped to x 440 on layer 6, and
 * then walks to -440. A visitor already on layer 6 walks straight to -440. Reaching -440 recovers
 * the visitor.
 */
using UnityEngine;

/// <summary>
/// 顾客结账后 离开
/// </summary>
public class SVLeaveBehavior : BaseStoreVisitorBehavior
{
    public SVLeaveBehavior()
    {
        type = StoreVisitorBehaviorType.leave;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        // 清理掉买过的物体  不买走 就不能继续放到服务台！
        RecoveryProps();

        if (visitorEty.svEtyDA.layerIndex != 6)
        {
            MoveToBackstage(MoveToStreetCallBack);
        }
        else
        {
            MoveToPos(-440, MoveLeaveCallBack);
        }
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void RecoveryProps()
    {
        var temp = visitorEty.svEtyDA.shoppingDic;
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        foreach (int item in temp.Keys)
        {
            StorePropsInfoData spi = gameMgr.GetStorePropsInfoData(item);
            // Example: 2 units of item 5 held, with storeCount 3, brings storeCount to 5.
            spi.storeCount += temp[item];
        }

        // Cleared so the same units cannot be added back to stock a second time.
        visitorEty.svEtyDA.shoppingDic.Clear();
    }

    // 逛完后 往离开走
    private void MoveToStreetCallBack()
    {
        Vector2 pos = visitorEty.GetCurrPosition();
        pos.x = 440;
        visitorEty.SetCurrPosition(pos);

        // Layer change comes after the snap to 440, so the visitor appears at that edge of layer 6
        // before walking back to -440.
        visitorEty.ChangeLayer(-1, 6);
        MoveToPos(-440, MoveLeaveCallBack);
    }

    private void MoveLeaveCallBack()
    {
        visitorEty.Recovery();
    }
}
