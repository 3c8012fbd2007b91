/*
 * A visitor's shopping loop. It picks a random remaining target shelf box, walks there (first
 * switching to layer 0 of that box's store if needed), takes a random number of the product,
 * waits, and then picks again. When the targets run out, it switches to payment if anything was
 * bought and to leave otherwise. Each step chains to the next by reassigning fun, which the
 * inherited Update runs every frame. MoveToPos and MoveToBackstage are inherited moves that call
 * back when finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游客逛街行为状态类
/// </summary>
public class FVShoppingBehavior : BaseFairVisitorBehavior
{
    private FairStoreBoxEntityData fsbEtyDA;
    private int targetPID;
    private float waitTime;

    public FVShoppingBehavior()
	{
        type = FairVisitorBehaviorType.shopping;
	}

    public override void EnterBehavior(FairVisitorEntity _visiorEty)
    {
        base.EnterBehavior(_visiorEty);
        // Shopping starts on the next Update of this behavior.
        fun = Shopping;
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    /// <summary>
    /// 逛街购买
    /// </summary>
    private void Shopping()
    {
        //是否有目标商品
        if (visitorEty.fvEtyDA.targetDic.Count > 0)
        {
            //随机一个目标商品
            List<FairStoreBoxEntityData> list = new List<FairStoreBoxEntityData>(visitorEty.fvEtyDA.targetDic.Keys);
            // The keys are copied to a list so one can be picked by index. The int Random.Range
            // excludes its upper bound, so every index can be drawn. The chosen box is then
            // removed, so each box is tried at most once per visitor.
            fsbEtyDA = list[UnityEngine.Random.Range(0, list.Count)];
            targetPID = visitorEty.fvEtyDA.targetDic[fsbEtyDA];
            visitorEty.fvEtyDA.targetDic.Remove(fsbEtyDA);

            fun = MoveToCaseBox;
        }
        else
        {
            //是否有购买的商品
            if (visitorEty.fvEtyDA.shoppingDic.Count > 0)
                visitorEty.ChangeBehavior(FairVisitorBehaviorType.payment);
            else
                visitorEty.ChangeBehavior(FairVisitorBehaviorType.leave);
        }
    }

    /// <summary>
    /// 移动到目标商品货架
    /// </summary>
    private void MoveToCaseBox()
    {
        // The visitor must be on layer 0 of the target box's store before walking to the box.
        // Otherwise it detours through MoveToCasePropsLayer.
        if (visitorEty.storeIndex != fsbEtyDA.storeIndex || visitorEty.layerIndex != 0)
        {
            fun = MoveToCasePropsLayer;
            return;
        }
        // The stopping point is a random 30 to 60 units to the right of the box position, so
        // visitors aimed at the same box end up at different x values.
        float _targetX = visitorEty.mgr.GetStoreBoxPos(fsbEtyDA.storeIndex, fsbEtyDA.boxIndex) + UnityEngine.Random.Range(30f, 60f);
        MoveToPos(_targetX, MoveToCasePropsCallBack);
    }

    /// <summary>
    /// 移动到货架前台区域
    /// </summary>
    private void MoveToCasePropsLayer()
    {
        MoveToBackstage(MoveToCasePropsLayerCallBack);
    }

    /// <summary>
    /// 移动到货架前台区域回调
    /// </summary>
    private void MoveToCasePropsLayerCallBack()
    {
        // ChangeLayer makes the manager reparent the visitor and set storeIndex and layerIndex, so
        // the walk to the box starts from layer 0.
        visitorEty.ChangeLayer(fsbEtyDA.storeIndex, 0);

        float _targetX = visitorEty.mgr.GetStoreBoxPos(fsbEtyDA.storeIndex, fsbEtyDA.boxIndex) + UnityEngine.Random.Range(30f, 60f);
        MoveToPos(_targetX, MoveToCasePropsCallBack);
    }

    /// <summary>
    /// 移动到货架回调
    /// </summary>
    private void MoveToCasePropsCallBack()
    {
        //目标是否已改变
        if (!fsbEtyDA.IsActivity || fsbEtyDA.propsID != targetPID)
        {
            // If the box was deactivated or now holds a different product than when it was picked,
            // it is dropped and another target is drawn.
            fun = Shopping;
            return;
        }

        FairPropsInfoData _fpVO = BaseSingle<FairManager>.GetInstance().GetFairStoreData(fsbEtyDA.storeIndex).GetFairPropsInfoData(targetPID);

        Dictionary<string, int> newPropDic = new Dictionary<string, int>();
        int purPrice = visitorEty.fvEtyDA.purchase;
        int count;
        // Example: purchase 50 and Heat 30 give min ceil(3) = 3 and max ceil(5) + 1 = 6, so count
        // is 3 to 5. The exclusive upper bound makes the larger value reachable.
        int minCount = Mathf.CeilToInt(Mathf.Min(purPrice, fsbEtyDA.Heat) * 0.1f);
        int maxCount = Mathf.CeilToInt(Mathf.Max(purPrice, fsbEtyDA.Heat) * 0.1f) + 1;
        count = UnityEngine.Random.Range(minCount, maxCount);

        visitorEty.fvEtyDA.shoppingDic.Add(targetPID, count);
        newPropDic.Add(_fpVO.pVO.icon, count);

        if (newPropDic.Count > 0)
            GameRunner.CurrMainRunner.StartCoroutine(FlyTips(newPropDic));
        else
        {
            newPropDic.Clear();
            newPropDic = null;
        }

        fun = Wait;
        // The wait scales with the amount taken: 4 items give 1.2 seconds before the next pick.
        waitTime = 0.3f * count;
    }

    /// <summary>
    /// 游客逛街每次拿商品间隙
    /// </summary>
    private void Wait()
    {
        // Uses scaled deltaTime, so the wait pauses when time scale is zero.
        waitTime -= UnityEngine.Time.deltaTime;
        if (waitTime <= 0)
        {
            fun = Shopping;
        }
    }
}
