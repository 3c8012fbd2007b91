/*
 * Tracks visitors using a facility case and turns each visit into feedback and rewards.
 * SetCaseData must run first, since it creates the slot UI, the visitor list and the coin-display
 * runner that the other methods use. EnterCase admits a visitor within the case limit and starts
 * the using animation or the coin display. ExitCase removes the visitor, stops the displays when
 * the case empties, and writes feedback, coin and purchase results onto the visitor's data.
 * Subclasses override GetVisitorCount to add other occupants, which changes both the capacity
 * check and when the displays stop.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 访问设施共有数据(基座)
/// </summary>
public class SCBaseVisitCaseFunctionData : BaseStoreCaseFunctionData
{
    /// <summary>
    /// 用户位置对象
    /// </summary>
    protected StoreCaseVisitorSlotUI slotUI;

    /// <summary>
    /// 园区设施数据
    /// </summary>
    protected StoreInsideCaseEntityData sicEtyDA;

    /// <summary>
    /// 访问设施访客
    /// </summary>
    protected List<StoreVisitorEntity> visitorList;

    private GameRunner coinRunner;

    public SCBaseVisitCaseFunctionData(StoreCaseFunctionType type) : base(type)
    {
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public virtual void SetCaseData(StoreInsideCaseEntityData _sicEtyDA)
    {
        sicEtyDA = _sicEtyDA;

        //用户位置对象
        slotUI = StoreCaseVisitorSlotUI.GetNewEntity();
        slotUI.SetParent(_sicEtyDA.itemUI.transfrom);
        slotUI.transfrom.anchoredPosition = new Vector2(-180 + 22, 75);

        visitorList = new List<StoreVisitorEntity>();
        
        // The runner only drives the coin popups; the actual coin reward is granted in ExitCase.
        coinRunner = new GameRunner(OnCoinRunnerHandle, 0f, 0.5f);
    }

    /// <summary>
    /// 进入设施
    /// </summary>
    /// <param name="svEty">访客实体数据</param>
    public virtual bool EnterCase(StoreVisitorEntity svEty)
    {
        // A full case still admits visitors who carry the effect allowing them past the limit, so
        // the count can exceed Limit. With a limit of 2 and two occupants, a third visitor without
        // that effect is refused.
        if (GetVisitorCount() >= sicEtyDA.Limit && svEty.svEtyDA.HasVisitorEffect( StoreEffectType.顾客_访问设施_即时超过人数上限也可以继续访问设施 ) == false)
        {
            return false;
        }
        
        slotUI.AddVisitor(svEty.svEtyDA);
        visitorList.Add(svEty);

        //开启设施个体_使用设施时增加铜钱
        foreach (BaseEffectData effectData in sicEtyDA.takeEffectList)
        {
            // When the case has the coin effect, the runner starts and the method returns here,
            // before the using animation below is switched on.
            if (effectData.type == StoreEffectType.设施_设施个体_使用设施时增加铜钱 )
            {
                //启动金钱增加表现时间
                coinRunner.Start();
                return true;
            }
        }
        sicEtyDA.itemUI.ani_using.SetActive(true);
        return true;
    }

    /// <summary>
    /// 退出设施
    /// </summary>
    /// <param name="svEty">访客实体数据</param>
    public virtual void ExitCase(StoreVisitorEntity svEty)
    {
        if (visitorList != null)
        {
            // A visitor not in the list is ignored entirely, so a second exit grants nothing.
            if(visitorList.Remove(svEty))
            {
                slotUI.RemoveVisitor(svEty.svEtyDA);
                // Uses the overridable count, so in subclasses that also hold clerks the displays
                // keep running until the last occupant of either kind leaves.
                if (GetVisitorCount() == 0)
                {
                    sicEtyDA.itemUI.ani_using.SetActive(false);
                    //停用设施个体_使用设施时增加铜钱
                    coinRunner.Stop();
                }

                //退出设施反馈
                StoreVisitorEntityData visitorEtyDA = svEty.svEtyDA;
				VisitorVO visitorVO = svEty.svEtyDA.sviDA.vVO;
				FeedbackData feedbackDA = BaseSingle<FeedbackManager>.GetInstance().Add设施加成Feedback(visitorVO, sicEtyDA);
                if(feedbackDA != null)
				{
                    visitorEtyDA.feedbackList.Add(feedbackDA);
                    // The score is also stored under feedBackValue, the same key the manual
                    // counter's checkout reads and increases.
                    visitorEtyDA.SetExecuteData("feedBackValue", feedbackDA.score);
                }

                int coin = 0;
                int purchase = 0;
                foreach (BaseEffectData effectData in sicEtyDA.takeEffectList)
                {
                    //设施个体_使用设施时增加铜钱
                    if (effectData.type == StoreEffectType.设施_设施个体_使用设施时增加铜钱)
                    {
                        CaseEffectValueData_4 effectValue = effectData.effectValue as CaseEffectValueData_4;
                        //获取收益值
                        coin = effectValue.GetRandomValue();
                        //增幅判定
                        if (sicEtyDA.IsEnhancementUseEffect)
                        {
                            // Enhanced cases add a flat 2 to the rolled coin value.
                            coin += 2;
                        }
                    }
                    else if (effectData.type == StoreEffectType.设施_设施个体_使用设施时购买力变化)
                    {
                        CaseEffectValueData_28 effectValue = effectData.effectValue as CaseEffectValueData_28;
                        //获取收益值
                        purchase += effectValue.addValue;
                    }
                }
                // Zero or negative totals are not recorded.
                if (coin > 0)
                {
                    visitorEtyDA.SetExecuteData("coin", coin);
                }
                if (purchase > 0)
                {
                    visitorEtyDA.SetExecuteData("purchase", purchase);
                }
            }
        }
    }

    /// <summary>
    /// 获得当前的访问者数量
    /// </summary>
    /// <returns></returns>
    protected virtual int GetVisitorCount()
    {
        int count = 0;
        // Returns 0 before SetCaseData or after CleanUp.
        if (visitorList != null)
        {
            count = visitorList.Count;
        }
        return count;
    }

    /// <summary>
    /// 获得访问时间
    /// </summary>
    /// <returns></returns>
    public virtual float GetVisitTime()
    {
        return 3;
    }

    /// <summary>
    /// 获得设施人数限制
    /// </summary>
    public int Limit
    {
        get
        {
            // Reads 0 once the case data is cleared, so the HasPosition checks in subclasses
            // report no room after cleanup.
            if (sicEtyDA != null)
            {
                return sicEtyDA.Limit;
            }
            return 0;
        }
    }

    public StoreInsideCaseEntityData GetCaseEtyDA()
    {
        return sicEtyDA;
    }

    /// <summary>
    /// 金钱方舟计时器处理
    /// </summary>
    /// <param name="t"></param>
    private void OnCoinRunnerHandle(float t)
    {
        // Popups appear only while this case's floor is the current floor. The tip entity is
        // handed to RecoveryTipEntity right after positioning.
        if (sicEtyDA.floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex)
        {
            RectTransform effect = StoreEntityTipsUI.GetTipsCoinEntity(0);
            effect.SetParent(sicEtyDA.itemUI.transfrom);
            effect.anchoredPosition = new Vector2(Random.Range(-80f, 80f), Random.Range(10f, 20f));
            effect.localScale = Vector3.one;
            StoreEntityTipsUI.RecoveryTipEntity(effect);
        }
    }

    /// <summary>
    /// 数据重置
    /// </summary>
    public override void CleanUp()
    {
        sicEtyDA = null;
        if (slotUI != null)
        {
            slotUI.CleanUp();
            slotUI = null;
        }
        if (coinRunner != null)
        {
            coinRunner.CleanUp();
            coinRunner = null;
        }
        //清除在设施中的访客
        foreach (var visitorEty in visitorList)
        {
            // Only visitors whose current behavior is SVVisitCaseBehavior are kicked out; the rest
            // are just dropped when the list is cleared.
            var _visitorBehavior = visitorEty.GetBehavior();
            if(_visitorBehavior != null)
            {
                if(_visitorBehavior is SVVisitCaseBehavior)
                {
                    (_visitorBehavior as SVVisitCaseBehavior).KickOutCase();
                }
            }
        }
        visitorList.Clear();
        visitorList = null;
        base.CleanUp();
    }
}
