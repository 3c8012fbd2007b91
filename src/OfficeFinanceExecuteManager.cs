/*
 * Keeps the effects of the finance cards in use and answers how they change prices, salaries,
 * taxes, rent, timings and popularity. Card ids live in lists on gameMgr.StoreOffice: a library of
 * owned cards and three in-use lists, one per card type. The methods that move a card into or out
 * of use also keep effectDic in step. effectDic groups the effect data of in-use cards by effect
 * type, so each Get method looks up a key and adds every matching card's value and rate onto the
 * caller's ref arguments. effectDic starts empty and is filled only by RegisterFinanceEffect or
 * AddUseFinanceCard, so one of them must run before the queries give results.
 */
using System.Collections.Generic;

/// <summary>
/// 管理员办公室财务部执行相关效果的类
/// </summary>
public class OfficeFinanceExecuteManager : BaseSingle<OfficeFinanceExecuteManager>
{
    public OfficeFinanceExecuteManager()
    {
        // The GameManager is fetched once here, but StoreOffice is read through it on every call,
        // so each method works on whatever lists StoreOffice holds at that moment.
        gameMgr = BaseSingle<GameManager>.GetInstance();
        effectDic = new Dictionary<StoreEffectType, List<BaseEffectData>>();
    }

    private GameManager gameMgr;
    /// <summary>
    /// Maps an effect type to the effect data of every in-use card carrying it, so several cards of
    /// one type stack in one list. A key exists only while its list is non-empty, and the Has
    /// methods rely on that.
    /// </summary>
    private Dictionary<StoreEffectType, List<BaseEffectData>> effectDic;

    public void InitFinanceData()
    {
    }

    /// <summary>
    /// Rebuilds effectDic from the three stored in-use lists. The Clear comes first so that a
    /// second call does not add each effect twice. An id whose configured type does not match the
    /// list it sits in is taken out of that list and put in the library, so each in-use list ends
    /// up holding only cards of its own type.
    /// </summary>
    public void RegisterFinanceEffect()
    {
        effectDic.Clear();
        // The getter returns the stored list itself, so the RemoveAt calls below change
        // StoreOffice state and not a copy.
        List<int> fcIdList = GetUseingCostFCList();
        ConfigManager conMgr = BaseSingle<ConfigManager>.GetInstance();
        FinanceCardVO fcVO;
        List<BaseEffectData> effectList;
        //节流卡
        for (int i = fcIdList.Count - 1; i >= 0; i--)
        {
            // Walking from the end lets RemoveAt(i) drop an entry without shifting entries not yet
            // visited. For example, with three ids where the last is mismatched, i=2 is removed
            // and i=1 and i=0 are still read correctly.
            fcVO = conMgr.GetFinanceCardVO(fcIdList[i]);
            if (fcVO.type == FinanceCardType.节流卡)
            {
                if (!effectDic.TryGetValue(fcVO.effect.type, out effectList))
                {
                    effectList = new List<BaseEffectData>();
                    effectDic.Add(fcVO.effect.type, effectList);
                }
                effectList.Add(fcVO.effect);
            }
            else
            {
                fcIdList.RemoveAt(i);
                // The mismatched id is added to the library directly rather than through
                // AddFinanceCard, so no ownership check runs first.
                gameMgr.StoreOffice.financeCardList.Add(fcVO.id);
            }
        }
        //开源卡
        fcIdList = GetUseingSourceFCList();
        // Same pass for the 开源卡 list: only entries of that type contribute effects, and the rest
        // move to the library.
        for (int i = fcIdList.Count - 1; i >= 0; i--)
        {
            fcVO = conMgr.GetFinanceCardVO(fcIdList[i]);
            if (fcVO.type == FinanceCardType.开源卡)
            {
                if (!effectDic.TryGetValue(fcVO.effect.type, out effectList))
                {
                    effectList = new List<BaseEffectData>();
                    effectDic.Add(fcVO.effect.type, effectList);
                }
                effectList.Add(fcVO.effect);
            }
            else
            {
                fcIdList.RemoveAt(i);
                gameMgr.StoreOffice.financeCardList.Add(fcVO.id);
            }
        }
        //活动卡
        fcIdList = GetUseingActivityFCList();
        // Same pass for the 活动卡 list, the third and last group.
        for (int i = fcIdList.Count - 1; i >= 0; i--)
        {
            fcVO = conMgr.GetFinanceCardVO(fcIdList[i]);
            if (fcVO.type == FinanceCardType.活动卡)
            {
                if (!effectDic.TryGetValue(fcVO.effect.type, out effectList))
                {
                    effectList = new List<BaseEffectData>();
                    effectDic.Add(fcVO.effect.type, effectList);
                }
                effectList.Add(fcVO.effect);
            }
            else
            {
                fcIdList.RemoveAt(i);
                gameMgr.StoreOffice.financeCardList.Add(fcVO.id);
            }
        }
    }

    //获取 使用中的节流卡list
    public List<int> GetUseingCostFCList()
    {
        // Returns the live list reference, so any caller that changes it changes the stored state.
        return gameMgr.StoreOffice.useingCostFCList;
    }

    //获取 使用中的开源卡list
    public List<int> GetUseingSourceFCList()
    {
        return gameMgr.StoreOffice.useingSourceFCList;
    }

    //获取 使用中的活动卡list
    public List<int> GetUseingActivityFCList()
    {
        return gameMgr.StoreOffice.useingActivityFCList;
    }

    //添加使用的财政卡
    public void AddUseFinanceCard(FinanceCardVO fcVO)
    {
        List<int> useingFCList;
        // Selects the in-use list by card type. Any type other than 节流卡 or 开源卡 goes to the
        // activity list.
        if (fcVO.type == FinanceCardType.节流卡)
        {
            useingFCList = gameMgr.StoreOffice.useingCostFCList;
        }
        else if (fcVO.type == FinanceCardType.开源卡)
        {
            useingFCList = gameMgr.StoreOffice.useingSourceFCList;
        }
        else
        {
            useingFCList = gameMgr.StoreOffice.useingActivityFCList;
        }
        // The card enters the in-use list before it leaves the library, so it is never missing
        // from both and HasFinanceCard stays true throughout.
        useingFCList.Add(fcVO.id);
        RemoveFinanceCard(fcVO.id);
        // Each card put into use costs 10 of changeFinanceCardValue. CanChangeFinanceCard and
        // GetChangeFinanceCardCount measure in the same unit of 10.
        gameMgr.StoreOffice.changeFinanceCardValue -= 10;
        List<BaseEffectData> effectList;
        // Registers the effect so later Get queries see it at once. A second card with the same
        // effect type joins the existing list rather than replacing it.
        if (!effectDic.TryGetValue(fcVO.effect.type, out effectList))
        {
            effectList = new List<BaseEffectData>();
            effectDic.Add(fcVO.effect.type, effectList);
        }
        effectList.Add(fcVO.effect);
        // 销售税 feeds the combo query, so all prop combos are refreshed. 圣诞活动 feeds the floor
        // popularity query, so floor values are refreshed. Both activity cards send the
        // REFRESH_CLEK_SKIN event, and 欢度春节 also replays the store music. These calls come after
        // effectDic is updated.
        if (fcVO.effect.type == StoreEffectType.财政卡_开源_销售税)
        {
            BaseSingle<MyStoreManager>.GetInstance().RefreshAllPropsToPropsComboEffect();
        }
        else if (fcVO.effect.type == StoreEffectType.财政卡_活动_圣诞活动)
        {
            BaseSingle<EventManager>.GetInstance().Send("REFRESH_CLEK_SKIN");
            BaseSingle<MyStoreManager>.GetInstance().RefreshAllFloorValue();
        }
        else if (fcVO.effect.type == StoreEffectType.财政卡_活动_欢度春节)
        {
            BaseSingle<EventManager>.GetInstance().Send("REFRESH_CLEK_SKIN");
            BaseSingle<SceneManager>.GetInstance().PlayStoreBGM();
        }
    }

    //移除使用的财政卡
    public void RemoveUseFinanceCard(FinanceCardVO fcVO)
    {
        List<int> useingFCList;
        if (fcVO.type == FinanceCardType.节流卡)
        {
            useingFCList = gameMgr.StoreOffice.useingCostFCList;
        }
        else if (fcVO.type == FinanceCardType.开源卡)
        {
            useingFCList = gameMgr.StoreOffice.useingSourceFCList;
        }
        else
        {
            useingFCList = gameMgr.StoreOffice.useingActivityFCList;
        }
        // Taking the id out of the in-use list first is what lets AddFinanceCard return it to the
        // library. HasFinanceCard also searches the in-use lists, so calling AddFinanceCard
        // earlier would find the card and add nothing.
        useingFCList.Remove(fcVO.id);
        AddFinanceCard(fcVO.id);
        List<BaseEffectData> effectList;
        if (effectDic.TryGetValue(fcVO.effect.type, out effectList))
        {
            // List.Remove drops only the first entry equal to this effect. When the last card of
            // an effect type goes, its key is removed, so Has财政卡效果 and the activity checks become
            // false.
            effectList.Remove(fcVO.effect);
            if (effectList.Count <= 0)
            {
                effectDic.Remove(fcVO.effect.type);
            }
        }
        // Same refreshes as in AddUseFinanceCard, run after the effect has been taken out of
        // effectDic.
        if (fcVO.effect.type == StoreEffectType.财政卡_开源_销售税)
        {
            BaseSingle<MyStoreManager>.GetInstance().RefreshAllPropsToPropsComboEffect();
        }
        else if (fcVO.effect.type == StoreEffectType.财政卡_活动_圣诞活动)
        {
            BaseSingle<EventManager>.GetInstance().Send("REFRESH_CLEK_SKIN");
            BaseSingle<MyStoreManager>.GetInstance().RefreshAllFloorValue();
        }
        else if (fcVO.effect.type == StoreEffectType.财政卡_活动_欢度春节)
        {
            BaseSingle<EventManager>.GetInstance().Send("REFRESH_CLEK_SKIN");
            BaseSingle<SceneManager>.GetInstance().PlayStoreBGM();
        }
    }

    //移除 所有使用的财政卡
    public void RemoveAllUseFinanceCard()
    {
        // Empties each in-use list from the front and hands each id to AddFinanceCard. The id has
        // already left its list, so it returns to the library unless it still appears in the
        // library or another in-use list.
        List<int> useingFCList = gameMgr.StoreOffice.useingCostFCList;
        int id;
        while (useingFCList.Count > 0)
        {
            id = useingFCList[0];
            useingFCList.RemoveAt(0);
            AddFinanceCard(id);
        }
        useingFCList = gameMgr.StoreOffice.useingSourceFCList;
        while (useingFCList.Count > 0)
        {
            id = useingFCList[0];
            useingFCList.RemoveAt(0);
            AddFinanceCard(id);
        }
        useingFCList = gameMgr.StoreOffice.useingActivityFCList;
        while (useingFCList.Count > 0)
        {
            id = useingFCList[0];
            useingFCList.RemoveAt(0);
            AddFinanceCard(id);
        }
        // All effects are dropped in one step. Unlike RemoveUseFinanceCard, no refresh call or
        // event is sent here.
        effectDic.Clear();
    }

    #region 财政卡片库
    //获取 财政卡片库list
    public List<int> GetFinanceCardList()
    {
        return gameMgr.StoreOffice.financeCardList;
    }

    //添加财政卡片
    public bool AddFinanceCard(int id)
    {
        // Refuses an id that is already owned, whether in the library or in use, so a card cannot
        // be held twice. The return value tells whether the id was added.
        if (!HasFinanceCard(id))
        {
            gameMgr.StoreOffice.financeCardList.Add(id);
            return true;
        }
        return false;
    }

    //判断是否拥有 财政卡片
    public bool HasFinanceCard(int id)
    {
        // Ownership spans four lists: the library plus the three in-use lists.
        return gameMgr.StoreOffice.financeCardList.Contains(id) ||
            gameMgr.StoreOffice.useingCostFCList.Contains(id) ||
            gameMgr.StoreOffice.useingSourceFCList.Contains(id) ||
            gameMgr.StoreOffice.useingActivityFCList.Contains(id);
    }

    //移除财政卡片
    public void RemoveFinanceCard(int id)
    {
        // Only the library is changed, so an in-use card with this id stays in use.
        gameMgr.StoreOffice.financeCardList.Remove(id);
    }

    //拥有条件变更财政卡片
    public bool CanChangeFinanceCard()
    {
        // For example, with a value of 25 this is true, and GetChangeFinanceCardCount gives 25 /
        // 10 = 2 by integer division. With 9 this is false and the count is 0.
        return gameMgr.StoreOffice.changeFinanceCardValue >= 10;
    }

    //获取拥有变更财政卡片的数量
    public int GetChangeFinanceCardCount()
    {
        return gameMgr.StoreOffice.changeFinanceCardValue / 10;
    }

    //变更获取 随机财政卡片
    public int GetRandomFinanceCard()
    {
        // Copies the configured cards into a new list, so candidates can be struck out without
        // changing the config dictionary.
        List<FinanceCardVO> list = new List<FinanceCardVO>(BaseSingle<ConfigManager>.GetInstance().financeCardDic.Values);
        while (list.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so the index stays inside
            // the list. Each drawn card is removed, so every card is tried at most once and the
            // loop always ends.
            FinanceCardVO item = list[UnityEngine.Random.Range(0, list.Count)];
            list.Remove(item);
            // Only a card that is not owned anywhere and has condition 1 can be returned. The
            // result is -1 when no card qualifies, including when the config holds no cards.
            if (!HasFinanceCard(item.id) && item.condition == 1)
            {
                return item.id;
            }
        }
        return -1;
    }

    #endregion

    //是否拥有财政卡效果
    public bool Has财政卡效果(StoreEffectType type)
    {
        // True while at least one in-use card carries this effect type.
        return effectDic.ContainsKey(type);
    }

    //签约商品 消耗的铜币变化
    public void Get签约商品消耗的铜币变化(ref int value, ref float rate)
    {
        // This and every Get method below add onto value and rate rather than assign them, so the
        // caller passes in its starting figures. For example, two 合同印花税 cards with
        // signPropCostAddRate 0.1 and a starting rate of 0 give a rate of 0.2. If the key is
        // absent, both arguments are left as they were.
        List<BaseEffectData> effectList;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_合同印花税, out effectList))
        {
            FinanceEffectValueData_501 effectValue;
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_501;
                rate += effectValue.signPropCostAddRate;
                value += effectValue.signPropCostAddValue;
            }
        }
    }

    //商品进货价变化
    public void Get商品进货价变化(StorePropsInfoData spiDA, ref int value, ref float rate)
    {
        // Three sources stack here: 合同印花税 applies to every prop, 进出口退税 applies only when the
        // prop's level reaches propLv, and 走私货源 applies only when the prop's supply is stopped.
        List<BaseEffectData> effectList;
        FinanceEffectValueData_501 effectValue_501;
        FinanceEffectValueData_505 effectValue_505;
        FinanceEffectValueData_557 effectValue_557;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_合同印花税, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_501 = item.effectValue as FinanceEffectValueData_501;
                rate += effectValue_501.buyPropPriceAddRate;
                value += effectValue_501.buyPropPriceAddValue;
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_进出口退税, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_557 = item.effectValue as FinanceEffectValueData_557;
                // For example, with propLv 3 a level-3 prop gets the change and a level-2 prop
                // does not. Each card is checked against its own threshold.
                if (spiDA.pVO.level >= effectValue_557.propLv)
                {
                    rate += effectValue_557.buyPropPriceAddRate;
                    value += effectValue_557.buyPropPriceAddValue;
                }
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_走私货源, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_505 = item.effectValue as FinanceEffectValueData_505;
                // The supply check is made inside the loop, so when supply is not stopped no 走私货源
                // card contributes anything.
                if (spiDA.IsStopSupply)
                {
                    rate += effectValue_505.buyPropPriceAddRate;
                    value += effectValue_505.buyPropPriceAddValue;
                }
            }
        }
    }

    //员工日薪变化
    public void Get员工日薪变化(ClerkData clerkDA, ref int value, ref float rate)
    {
        // 五险一金 and 下午茶 change every clerk's salary, 年终奖 applies from clerkLv1 upward, and 办公室政治
        // applies only to managers.
        List<BaseEffectData> effectList;
        FinanceEffectValueData_502 effectValue_502;
        FinanceEffectValueData_506 effectValue_506;
        FinanceEffectValueData_503 effectValue_503;
        FinanceEffectValueData_556 effectValue_556;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_五险一金, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_502 = item.effectValue as FinanceEffectValueData_502;
                rate += effectValue_502.totalSalaryAddRate;
                value += effectValue_502.totalSalaryAddValue;
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_下午茶, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_506 = item.effectValue as FinanceEffectValueData_506;
                rate += effectValue_506.totalSalaryAddRate;
                value += effectValue_506.totalSalaryAddValue;
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_年终奖, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_503 = item.effectValue as FinanceEffectValueData_503;
                if (clerkDA.lv >= effectValue_503.clerkLv1)
                {
                    rate += effectValue_503.salaryAddRate;
                    value += effectValue_503.salaryAddValue;
                }
            }
        }
        // IsMgr is tested first, so for a clerk who is not a manager the dictionary is never
        // searched.
        if (clerkDA.IsMgr && effectDic.TryGetValue(StoreEffectType.财政卡_节流_办公室政治, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_556 = item.effectValue as FinanceEffectValueData_556;
                rate += effectValue_556.managerSalaryAddRate;
                value += effectValue_556.managerSalaryAddValue;
            }
        }
    }

    //员工心情额外变化
    public void Get员工心情额外变化(ref int value, ref float rate)
    {
        // Reads the same 五险一金 effect data as the salary query, using its mood fields instead.
        List<BaseEffectData> effectList;
        FinanceEffectValueData_502 effectValue;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_五险一金, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_502;
                rate += effectValue.clerkMoodAddRate;
                value += effectValue.clerkMoodAddValue;
            }
        }
    }

    //员工经验获取速度变化
    public void Get员工经验获取速度变化(ClerkData clerkDA, ref int value, ref float rate)
    {
        // The experience bonus is gated on clerkLv2, a threshold separate from the clerkLv1 used
        // for salary. So one 年终奖 card can change a clerk's salary without yet changing their
        // experience speed.
        List<BaseEffectData> effectList;
        FinanceEffectValueData_503 effectValue;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_年终奖, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_503;
                if (clerkDA.lv >= effectValue.clerkLv2)
                {
                    rate += effectValue.clerkExpSpeedAddRate;
                    value += effectValue.clerkExpSpeedAddValue;
                }
            }
        }
    }

    //发展路线研究费用变化
    public void Get发展路线研究费用变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_504 effectValue;
        // 投资未来 supplies both this cost change and the time change in the next method from the same
        // effect data.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_投资未来, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_504;
                rate += effectValue.talentCostAddRate;
                value += effectValue.talentCostAddValue;
            }
        }
    }

    //发展路线研究时间变化
    public void Get发展路线研究时间变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_504 effectValue;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_投资未来, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_504;
                rate += effectValue.talentTimeAddRate;
                value += effectValue.talentTimeAddValue;
            }
        }
    }

    //总税费变化
    public void Get总税费变化(ref float rate)
    {
        // Only a rate is produced here, and four effect types add to it.
        List<BaseEffectData> effectList;
        FinanceEffectValueData_508 effectValue_508;
        FinanceEffectValueData_553 effectValue_553;
        FinanceEffectValueData_560 effectValue_560;
        FinanceEffectValueData_514 effectValue_514;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_销售税, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_508 = item.effectValue as FinanceEffectValueData_508;
                rate += effectValue_508.totalTaxAddRate;
            }
        }
        //增值税发票
        if (effectDic.TryGetValue(StoreEffectType.增值税发票, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_560 = item.effectValue as FinanceEffectValueData_560;
                rate += effectValue_560.totalTaxAddRate;
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_小商品退税, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_553 = item.effectValue as FinanceEffectValueData_553;
                // The 小商品退税 rate is multiplied by the number of sold prop types that
                // MyStoreManager counts for propSellPriceConditionValue. For example, a
                // totalTaxAddRate of 0.01 with a count of 3 adds 0.03, and a count of 0 adds
                // nothing. The count is fetched again for each card.
                int count = BaseSingle<MyStoreManager>.GetInstance().GetSellPropsTypeCountWhitPrice(effectValue_553.propSellPriceConditionValue);
                rate += effectValue_553.totalTaxAddRate * count;
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_活动_防疫宣传, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_514 = item.effectValue as FinanceEffectValueData_514;
                rate += effectValue_514.totalTaxAddRate;
            }
        }
    }

    //所有Combo效果变化
    public void Get所有Combo效果变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_508 effectValue;
        // 销售税 also adds to the total tax rate. Its effect on combos is why using or removing that
        // card refreshes all prop combos.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_销售税, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_508;
                rate += effectValue.comboEffectAddRate;
                value += effectValue.comboEffectAddValue;
            }
        }
    }

    //人才市场招聘时员工起薪变化
    public void Get人才市场招聘时员工起薪变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_509 effectValue;
        // Each 入职福利 card adds its signClerkAddValue and signClerkAddRate.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_入职福利, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_509;
                rate += effectValue.signClerkAddRate;
                value += effectValue.signClerkAddValue;
            }
        }
    }

    //头脑风暴花费的金钱变化
    public void Get头脑风暴花费的金钱变化(ref int value)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_510 effectValue;
        // Only a flat value is adjusted, because this query takes no rate argument. The time query
        // below reads the same 创意优先 data.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_创意优先, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_510;
                value += effectValue.designCostAddValue;
            }
        }
    }

    //头脑风暴花费的时间变化
    public void Get头脑风暴花费的时间变化(ref int value)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_510 effectValue;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_开源_创意优先, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_510;
                value += effectValue.designTimeAddValue;
            }
        }
    }

    //扩建楼层所需金钱的变化
    public void Get扩建楼层所需金钱的变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_551 effectValue;
        // 扩建许可证 supplies both this money change and the time change in the next method.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_扩建许可证, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_551;
                rate += effectValue.newFloorCostAddRate;
                value += effectValue.newFloorCostAddValue;
            }
        }
    }

    //扩建楼层所需时间的变化
    public void Get扩建楼层所需时间的变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_551 effectValue;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_扩建许可证, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_551;
                rate += effectValue.newFloorTimeAddRate;
                value += effectValue.newFloorTimeAddValue;
            }
        }
    }

    //员工负反馈数值的变化
    public void Get员工负反馈数值的变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_554 effectValue;
        // Each 不服告我 card adds its bad-feedback value and rate, with no condition on the clerk.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_不服告我, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_554;
                rate += effectValue.clerkBadFeedbackAddRate;
                value += effectValue.clerkBadFeedbackAddValue;
            }
        }
    }

    //购买设施所需金钱的变化
    public void Get购买设施所需金钱的变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_555 effectValue;
        // Each 采购发票 card adds its facility purchase cost value and rate to every purchase.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_采购发票, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_555;
                rate += effectValue.buyCaseCostAddRate;
                value += effectValue.buyCaseCostAddValue;
            }
        }
    }

    //设施类型维护费变化
    public void Get设施类型维护费变化(CaseVO caseVO, ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_558 effectValue;
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_精打细算, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue = item.effectValue as FinanceEffectValueData_558;
                // Only cards whose caseType equals the facility's type apply, so a card for one
                // facility type leaves all other types unchanged.
                if (effectValue.caseType == caseVO.type)
                {
                    rate += effectValue.caseMaintainCostAddRate;
                    value += effectValue.caseMaintainCostAddValue;
                }
            }
        }
    }

    //楼层总租金变化
    public void Get楼层总租金变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_552 effectValue_552;
        FinanceEffectValueData_559 effectValue_559;
        // Both rent effects scale with a store count: 资产抵押 with GetStoreCaseTypeCount and 节约空间
        // with GetStoreEmptyCaseCount. For example, a totalRentAddValue of 50 with 4 empty cases
        // adds 200 to value. Each count is fetched once per card inside the loop.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_资产抵押, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_552 = item.effectValue as FinanceEffectValueData_552;
                int count = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseTypeCount();
                rate += effectValue_552.totalRentAddRate * count;
                value += effectValue_552.totalRentAddValue * count;
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_节流_节约空间, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_559 = item.effectValue as FinanceEffectValueData_559;
                int count = BaseSingle<MyStoreManager>.GetInstance().GetStoreEmptyCaseCount();
                rate += effectValue_559.totalRentAddRate * count;
                value += effectValue_559.totalRentAddValue * count;
            }
        }
    }

    //楼层人气变化
    public void Get楼层人气变化(ref int value, ref float rate)
    {
        List<BaseEffectData> effectList;
        FinanceEffectValueData_511 effectValue_511;
        FinanceEffectValueData_514 effectValue_514;
        // 圣诞活动 and 防疫宣传 change only the rate here. 防疫宣传 also adds to the total tax rate, so one
        // card affects both queries.
        if (effectDic.TryGetValue(StoreEffectType.财政卡_活动_圣诞活动, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_511 = item.effectValue as FinanceEffectValueData_511;
                rate += effectValue_511.popRate;
            }
        }
        if (effectDic.TryGetValue(StoreEffectType.财政卡_活动_防疫宣传, out effectList))
        {
            foreach (var item in effectList)
            {
                effectValue_514 = item.effectValue as FinanceEffectValueData_514;
                rate += effectValue_514.popRate;
            }
        }
    }

    /// <summary>
    /// 判断当前是否进行 圣诞活动
    /// </summary>
    public bool Has圣诞活动()
    {
        // Key presence is enough here, because effectDic drops a key as soon as its last card is
        // removed and is emptied entirely by RemoveAllUseFinanceCard.
        return effectDic.ContainsKey(StoreEffectType.财政卡_活动_圣诞活动);
    }

    /// <summary>
    /// 判断当前是否进行 新年活动
    /// </summary>
    public bool Has新年活动()
    {
        return effectDic.ContainsKey(StoreEffectType.财政卡_活动_欢度春节);
    }

    /// <summary>
    /// 判断当前是否进行 防疫宣传
    /// </summary>
    public bool Has防疫宣传()
    {
        return effectDic.ContainsKey(StoreEffectType.财政卡_活动_防疫宣传);
    }
}
