/*
 * Picks the visitor's next behavior on the first frame after entry. If both shopping targets and
 * case visits remain, either is chosen at random. With neither left, the visitor pays when it
 * holds bought items and leaves otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 顾客寻求行动的行为
/// </summary>
public class SVFindNeedBehavior : BaseStoreVisitorBehavior
{
    public SVFindNeedBehavior()
    {
        type = StoreVisitorBehaviorType.findNeed;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        fun = FindNextDo;
    }

    private void FindNextDo()
    {
        List<StoreVisitorBehaviorType> temp = new List<StoreVisitorBehaviorType>();
        if (visitorEty.svEtyDA.targetList.Count > 0)
        {
            temp.Add(StoreVisitorBehaviorType.shopping);
        }

        if (visitorEty.svEtyDA.visitCaseDic.Count > 0)
        {
            temp.Add(StoreVisitorBehaviorType.visitCase);
        }

        if (temp.Count > 0)
        {
            // Random.Range with integer bounds excludes the upper bound, so with two options the
            // index is 0 or 1.
            visitorEty.ChangeBehavior(temp[Random.Range(0, temp.Count)]);
        }
        else
        {
            if (visitorEty.svEtyDA.shoppingDic.Count > 0)
            {
                visitorEty.ChangeBehavior(StoreVisitorBehaviorType.payment);
            }
            else
            {
                visitorEty.ChangeBehavior(StoreVisitorBehaviorType.leave);
            }
        }
    }
}
