/*
 * Walks a passing visitor to x 440, then decides. A visitor with shopping targets or case visits
 * is registered as entering the store and switched to findNeed. A visitor with neither is
 * recovered at once.
 */
using UnityEngine;


/// <summary>
/// 顾客路过店面情境
/// </summary>
public class SVPassStoreBehavior : BaseStoreVisitorBehavior
{
    public SVPassStoreBehavior()
    {
        type = StoreVisitorBehaviorType.passStore;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        MoveToPos(440, PassByStoreCallBack);
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void PassByStoreCallBack()
    {
        if (visitorEty.svEtyDA.targetList.Count > 0 || visitorEty.svEtyDA.visitCaseDic.Count > 0)
        {
            // 有目的 就继续 不离开
            BaseSingle<VisitorManager>.GetInstance().VisitorComeInStore(visitorEty.svEtyDA.sviDA);
            // Switching exits this behavior, which clears fun, so this callback runs only once.
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
        else
        {
            // 无目的 直接离开
            visitorEty.Recovery();
        }
    }

    private void LeaveCallBack()
    {
        visitorEty.Recovery();
    }
}
