/*
 * Holds the state shared by checkout counters and turns a finished checkout into rewards for the
 * visitor. Subclasses decide when payments start and set isPaymenting. CompletePayment clears it
 * and prices the visitor's basket. It then applies the counter's front-desk effects read through
 * sfcEtyDA, and records money, coin and feedback on the visitor's data for later execution.
 * sfcEtyDA must be set before a payment completes, since every effect lookup goes through it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 收银功能数据(基石)
/// </summary>
public class SCBaseCounterFunctionData : BaseStoreCaseFunctionData
{

    public bool isPaymenting;
    public StoreFrontCaseEntityData sfcEtyDA;

    public SCBaseCounterFunctionData(StoreCaseFunctionType type) : base(type)
    {
        isPaymenting = false;
    }

    /// <summary>
    /// 获得结算时间
    /// </summary>
    /// <param name="ety"></param>
    public virtual float GetPaymentTime(StoreVisitorEntity visitorEty)
    {
        // Base counters report no payment time; the automatic and manual counters override this.
        return 0;
    }

    /// <summary>
    /// 完成收银
    /// </summary>
    /// <param name="visitorEty">结算访客</param>
    public virtual void CompletePayment(StoreVisitorEntity visitorEty)
    {
        // Cleared first so that a subclass which chains to the next visitor after this call sees
        // the counter as free.
        isPaymenting = false;

        Dictionary<int, int> shoppingDic = visitorEty.svEtyDA.shoppingDic;
        
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        MyStoreManager myStoreMgr = BaseSingle<MyStoreManager>.GetInstance();
        StoreVisitorEntityData svEtyDA = visitorEty.svEtyDA;
        StorePropsInfoData propsInfoDA;
        
        int totalMoney = 0;
        int price, count, money;

        //遍历购物车每个道具
        foreach (int propsId in shoppingDic.Keys)
        {
            propsInfoDA = gameMgr.GetStorePropsInfoData(propsId);
            count = shoppingDic[propsId];
            // Items taken from a display slot are priced at that slot's price, and others at the
            // item's own price.
            if (propsInfoDA.IsOnSell == true)
            {
                //在售卖格子上
                price = myStoreMgr.GetStoreCaseBoxEtyData(propsInfoDA.caseBoxPos).Price;
            }
            else
            {
                //在库存上
                price = propsInfoDA.Price;
            }
            //计算总收入
            money = price * count;
            totalMoney += money;
            // Each item's count and revenue is recorded in the store's sales data even if the
            // money is later converted to coin.
            myStoreMgr.AddPropsSellData(propsInfoDA, count, money);
        }

        int addMoney = 0;

        BaseEffectData effectData;
        //购买时概率获得额外收入
        if (sfcEtyDA.TryGetTakeEffectData(StoreEffectType.设施_前台设施_收银设施有几率获得额外收入 , out effectData))
        {
            var effectValue = (effectData.effectValue as CaseEffectValueData_21);
            if (Random.Range(0, 100) <= effectValue.chance)
            {
                // The bonus is computed from the basket total before any coin conversion. A total
                // of 200 with a rate of 0.1 and a flat 5 gives ceil(20) + 5 = 25. Random.Range(0,
                // 100) yields 0 to 99, so a chance of 30 passes on 31 of the 100 rolls.
                addMoney = Mathf.CeilToInt(totalMoney * effectValue.cashAddRate) + effectValue.cashAddValue;
            }
        }

        //获取铜钱收入
        int coin = 0;

        //购买时概率将利润全部转化为铜钱
        if (sfcEtyDA.TryGetTakeEffectData(StoreEffectType.设施_前台设施_有机率将收银设施上的商品利润转化为铜钱 , out effectData))
        {
            var effectValue = (effectData.effectValue as CaseEffectValueData_19);
            if (Random.Range(0, 100) <= effectValue.chance)
            {
                coin = Mathf.CeilToInt(totalMoney * effectValue.addCoinRate);
                if(coin > 0)
                {
                    // Conversion zeroes the basket money but not the bonus, which is added
                    // afterwards. In the example above, a coin rate of 0.5 gives 100 coin and the
                    // visitor still pays 25 money.
                    totalMoney = 0;
                }
            }
        }

        if (sfcEtyDA.TryGetTakeEffectData(StoreEffectType.设施_前台设施_收银设施有几率获得好评, out effectData))
        {
            var effectValue = (effectData.effectValue as CaseEffectValueData_32);
            if (Random.Range(0, 100) <= effectValue.chance)
            {
                FeedbackData feedbackData = BaseSingle<FeedbackManager>.GetInstance().Add前台设施加成Feedback(visitorEty.svEtyDA.sviDA.vVO, (effectData as CaseRangeEffectData).host.sciDA.id, effectValue.feedback);
                if (feedbackData != null)
                {
                    svEtyDA.feedbackList.Add(feedbackData);
                }
            }
        }
        
        totalMoney += addMoney;

        // Only positive amounts are recorded, so a fully converted basket with no bonus sets no
        // money entry.
        if (totalMoney > 0)
        {
            svEtyDA.SetExecuteData("money", totalMoney);
        }
        if (coin > 0)
        {
            svEtyDA.SetExecuteData("coin", coin);
        }

        //购买种类小于2
        if (shoppingDic.Count < 2)
        {
            // A basket with fewer than two distinct items, including an empty one, adds a
            // product-variety feedback entry.
            FeedbackData feedbackData = BaseSingle<FeedbackManager>.GetInstance().Add商品种类Feedback(visitorEty.svEtyDA.sviDA.vVO.icon, visitorEty.svEtyDA.floorIndex);
            if (feedbackData != null)
            {
                svEtyDA.feedbackList.Add(feedbackData);
            }
        }
    }
    
    public override void CleanUp()
    {
        base.CleanUp();
        sfcEtyDA = null;
    }
}
