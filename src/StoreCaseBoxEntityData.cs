/*
 * Holds one shelf slot inside a facility: which product sits there, and the heat, popularity,
 * price and per-visitor-type audience computed for it. Effect inputs come from four sources, each
 * with its own reset-and-accumulate method: product combos (PC fields), facility effects (CC),
 * floor theme (FC) and installed blueprints (CB). RefershValue folds these partial values onto the
 * product's base values, so it uses whatever the Refresh...Effect methods last stored. OpenBox
 * ties these together when the shelving countdown ends: it stocks the shelf and refreshes the
 * facility, floor and crowd data. The per-type loops cover visitor keys 1 to 4.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 保存游戏上架数据
/// </summary>
public class StoreCaseBoxEntityData : BaseVO 
{
    /// <summary>
    /// -1 marks an empty slot; HasProps and UnSetProps test only this field, not spiDA.
    /// </summary>
    public int propsID = -1;
    public StorePropsInfoData spiDA;
    public int floorIndex;
    public int caseIndex;
    public int boxIndex;
    /// <summary>
    /// 基础特有数据
    /// </summary>
    public SCBaseShelfFunctionData shelfFDA;
    /// <summary>
    /// 方格UI
    /// </summary>
    public StoreCaseBoxItemUI itemUI;
    /// <summary>
    /// 通知数据变化
    /// </summary>
    private EventDispatcher<EventData> onPropsChangeDispatcher;
    public EventDispatcher<EventData> OnPropsChange
    {
        get
        {
            // Created lazily; SetProps and UnSetProps dispatch only if something has already read
            // OnPropsChange.
            if (onPropsChangeDispatcher == null)
            {
                onPropsChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onPropsChangeDispatcher;
        }
    }
    /// <summary>
    /// 是否是店员服务的
    /// </summary>
    public bool isClerkCatch;

    #region 计算

    /// <summary>
    /// In each source group, the plain field is a flat amount and the Rate field is a fraction that
    /// RefershValue adds to 1 before multiplying.
    /// </summary>
    int PCHeat;//商品自身热度变化
    float PCHeatRate;
    int CCHeat;//设施热度变化
    float CCHeatRate;
    int FCHeat;//主题热度变化
    float FCHeatRate;
    int CBHeat;//图纸热度变化
    /// <summary>
    /// 当日热度调整
    /// </summary>
    public int OneDayHeat;
    /// <summary>
    /// 总热度
    /// </summary>
    public int Heat;

    int PCPop;//商品自身人气变化
    float PCPopRate;
    int CCPop;//设施人气变化
    float CCPopRate;
    int CBPop;//图纸人气变化
    /// <summary>
    /// 总得人气
    /// </summary>
    public int Pop;
    /// <summary>
    /// Lists the visitor types boosted by the facility-enhancement effect. Their facility audience
    /// values are scaled by 1.25, and the price bonuses derived from audience are doubled.
    /// </summary>
    public List<int> CCUseEffectAdd;
    /// <summary>
    /// CCProfitAudRatio maps a visitor type to a divisor applied to that type's audience count.
    /// CCProfitAudRateRatio maps a type to a divisor applied to its audience percentage. Both feed
    /// a flat price bonus in RefershValue.
    /// </summary>
    Dictionary<int, int> CCProfitAudRatio;
    Dictionary<int, int> CCProfitAudRateRatio;
    //key顾客种类 value 比例

    int PCProfit;//商品自身售价变化
    float PCProfitRate;
    int CCProfit;//设施售价变化
    float CCProfitRate;
    int FCProfit;//主题售价变化
    float FCProfitRate;
    int CBProfit;//图纸售价变化
    /// <summary>
    /// 当前售价
    /// </summary>
    public int Price;

    /// <summary>
    /// 组合等级
    /// </summary>
    public int PropsComboLV;
    /// <summary>
    /// 当商品组合效果加成比例变化
    /// </summary>
    public float CCPropsComboRate;

    /// <summary>
    /// 总顾客人数
    /// </summary>
    public int TotalAudience;
    /// <summary>
    /// 最多数量的顾客类型
    /// </summary>
    public int TopAudienceType;
    public Dictionary<int, int> PCAudience;//商品自身提供的顾客数量变化
    public Dictionary<int, float> PCAudienceRate;//商品自身提供的顾客数量变化
    public Dictionary<int, int> CCAudience;//设施提供的顾客数量变化
    public Dictionary<int, float> CCAudienceRate;//设施提供的顾客数量变化
    public Dictionary<int, int> CBAudience;//图纸提供的顾客数量变化
    /// <summary>
    /// 总顾客数量变化
    /// </summary>
    public Dictionary<int, int> Audience;
    /// <summary>
    /// 顾客差评数量增加
    /// </summary>
    public Dictionary<int, int> CCFeedBack;
    /// <summary>
    /// 设施让2楼的商品不会产生差评
    /// </summary>
    public bool CCHasFeedBackSafe;
    #endregion

    public StoreCaseBoxEntityData()
    {
        Audience = new Dictionary<int, int>();
        PCAudience = new Dictionary<int, int>();
        PCAudienceRate = new Dictionary<int, float>();
        CCAudience = new Dictionary<int, int>();
        CCAudienceRate = new Dictionary<int, float>();
        CBAudience = new Dictionary<int, int>();
        CCFeedBack = new Dictionary<int, int>();
        CCProfitAudRatio = new Dictionary<int, int>();
        CCProfitAudRateRatio = new Dictionary<int, int>();
        CCUseEffectAdd = new List<int>();
        // Seeds each enum value with zero so later indexer reads find the keys. Audience is not
        // seeded here; RefershValue writes keys 1 to 4 before reading them.
        foreach (VisitorType type in Enum.GetValues(typeof(VisitorType)))
        {
            int i = (int)type;
            CCFeedBack[i] = PCAudience[i] = CCAudience[i] = CBAudience[i] = 0;
            CCAudienceRate[i] = PCAudienceRate[i] = 0;
        }
    }

    /// <summary>
    /// 装配商品
    /// </summary>
    /// <param name="_spiDA"></param>
    public void SetProps(StorePropsInfoData _spiDA)
    {
        spiDA = _spiDA;
        propsID = spiDA.id;
        // Values are computed right away from the currently stored partials; the Refresh...Effect
        // methods are not called here.
        RefershValue();
        if (onPropsChangeDispatcher != null)
        {
            onPropsChangeDispatcher.Dispatcher(null);
        }
    }
    /// <summary>
    /// 拆卸商品
    /// </summary>
    public void UnSetProps()
    {
        // Clears only when a product is set. Computed values such as Price, Heat and Audience keep
        // their last results.
        if (propsID != -1)
        {
            propsID = -1;
            spiDA = null;
            isClerkCatch = false;
            if (onPropsChangeDispatcher != null)
            {
                onPropsChangeDispatcher.Dispatcher(null);
            }
        }
    }

    /// <summary>
    /// 上架商品倒计时
    /// </summary>
    /// <param name="t">DT时间</param>
    /// <returns>到期返回真</returns>
    public bool OpenBox(float t)
    {
        // Requires spiDA to be set. The countdown lives on the product data, and the method
        // returns true once the countdown reaches zero.
        spiDA.shelfTime -= t;
        if (spiDA.shelfTime <= 0)
        {
            spiDA.shelfTime = 0;
            MyStoreManager storeM = BaseSingle<MyStoreManager>.GetInstance();
            //向格子上架商品
            int count = spiDA.storeCount;
            // Shelved stock is capped by capacity; for example, storeCount 12 with capacity 8
            // shelves 8.
            count = Mathf.Min(count, GetCapacity());
            storeM.OnShelvesStoreProps(propsID, count);


            //刷新
            //先影响层在影响客人
            StoreFloorEntityData floorDA = storeM.GetStoreFloorEtyData(floorIndex);
            StoreInsideCaseEntityData caseDA = storeM.GetStoreInsideCaseEtyData(floorIndex, caseIndex);
            // This box's facility and blueprint partials are rebuilt from the owning facility's
            // takeEffectList and modVOList before the facility-level refresh calls run.
            RefreshCaseToPropsComboEffect(caseDA.takeEffectList);
            RefreshCaseBlueprintToPropsComboEffect(caseDA.modVOList);
            caseDA.RefreshPropsToPropsComboEffect();
            //设施的follData变化
            caseDA.RefreshPropsValue();
            caseDA.RefreshValue();
            //下面四行代码是为了影响主题变化，进而为全部方格影响
            floorDA.RefreshValue();
            // Theme partials are refreshed only when the floor has a theme and CompareFloorTheme
            // passes; otherwise the FC fields keep their previous values.
            if (floorDA.HasTheme() && floorDA.CompareFloorTheme())
            {
                RefreshFloorThemeToPropsComboEffect(floorDA.takeEffectList);
            }
            storeM.RefreshFloorCrowd(floorDA);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否有库存
    /// </summary>
    /// <returns></returns>
    public bool HasStock()
    {
        // Example: capacity 8, caseCount 5, storeCount 7 returns true; with storeCount 5 nothing
        // is left to shelve, so it returns false.
        return spiDA.caseCount < GetCapacity() && spiDA.storeCount > spiDA.caseCount;
    }
    /// <summary>
    /// 是否还有商品在预览区
    /// </summary>
    public bool IsInBox
    {
        get { return spiDA.IsInBox; }
    }
    /// <summary>
    /// 是否装配了商品
    /// </summary>
    /// <returns></returns>
    public bool HasProps()
    {
        if (propsID == -1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 是否装配商品 并且在显示货架商品
    /// </summary>
    public bool IsActivity
    {
        get
        {
            return HasProps() && !IsInBox;
        }
    }
    /// <summary>
    /// 获得商品容量
    /// </summary>
    /// <returns></returns>
    public int GetCapacity()
    {
        // Capacity comes from the host facility through shelfFDA, which must be set.
        return shelfFDA.hostEtyDA.ShelfStoe;
    }
    /// <summary>
    /// 获得情侣层数
    /// </summary>
    /// <returns></returns>
    public int GetCaseLayer()
    {
        // Integer division pairs the slots: caseIndex 0 and 1 give 1, 2 and 3 give 2, and 5 gives
        // 3.
        return caseIndex / 2 + 1;
    }

    /// <summary>
    /// 初始化每日变化，用于游戏中的调专
    /// </summary>
    public void InitOneDayValue()
    {
        // Only the daily heat term resets; RefershValue adds it into Heat as a flat amount.
        OneDayHeat = 0;
    }

    /// <summary>
    /// 影响值计算
    /// </summary>
    public void RefershValue()
    {
        PropsVO vo = spiDA.pVO;
        OfficeFinanceExecuteManager officeM = BaseSingle<OfficeFinanceExecuteManager>.GetInstance();
        float _rate = 0;
        int _val = 0;

        #region 商品效果
        //组合效果加成
        _rate += CCPropsComboRate;
        // _rate starts at the facility's combo boost, and both accumulators are then passed by ref
        // to the office manager for combo modifiers.
        officeM.Get所有Combo效果变化(ref _val, ref _rate);
        // Every combo term shares one rate and one flat value. Example: PCHeat 10, _rate 0.5 and
        // _val 2 give (int)15 + 2 = 17.
        int hAdd = (int)(PCHeat * (1 + _rate)) + _val;
        int pAdd = (int)(PCPop * (1 + _rate)) + _val;
        int prAdd = (int)(PCProfit * (1 + _rate)) + _val;

        TotalAudience = 0;
        //最大值 
        int mxm = 0;
        int aud;
        for (int i = 1; i <= 4; i++)
        {
            // The base audience is scaled by 1 plus the product and facility rates, and the combo
            // audience is scaled like the other combo terms. Flat facility and blueprint amounts
            // are added, and negatives clamp to 0. Example: base 20, rates 0.1 and 0.2, PCAudience
            // 4, _rate 0.5, _val 0, CC 3 and CB 1 give 26 + 6 + 3 + 1 = 36.
            aud = (int)(vo.audience[i] * (1 + PCAudienceRate[i] + CCAudienceRate[i])) + ((int)(PCAudience[i] * (1 + _rate)) + _val + CCAudience[i] + CBAudience[i]);
            aud = Mathf.Max(aud, 0);
            // Strict > keeps the lowest type on ties. If every count is 0, TopAudienceType keeps
            // its previous value.
            if (aud > mxm)
            {
                TopAudienceType = i;
                mxm = aud;
            }
            Audience[i] = aud;
            TotalAudience += aud;
        }
        #endregion


        #region 设施效果
        // OneDayHeat is a flat amount, added with the other flat heat terms.
        _rate = 1 + PCHeatRate + FCHeatRate + CCHeatRate;
        _val = hAdd + CCHeat + FCHeat + CBHeat + OneDayHeat;
        Heat = (int)(vo.heat * _rate) + _val;
        // Example: base 40 with rates 0.2 and 0.1 gives (int)(40*1.3) = 52; a flat 10 makes 62.
        // The result is clamped to 0..100.
        Heat = Mathf.Clamp(Heat, 0, 100);

        _rate = 1 + PCPopRate + CCPopRate;
        _val = pAdd + CCPop + CBPop;
        // Unlike Heat, Pop has no clamp.
        Pop = (int)(vo.pop * _rate) + _val;

        int _int2;
        // If no divisor exists for the top type, TryGetValue leaves _int2 at 0. Otherwise the
        // audience count is integer-divided by the divisor; for example, 36 with ratio 10 gives 3,
        // or 6 if the type is boosted.
        if (CCProfitAudRatio.TryGetValue(TopAudienceType, out _int2))
        {
            _int2 =(int) Audience[TopAudienceType] / _int2;
            if (CCUseEffectAdd.Contains(TopAudienceType))
            {
                _int2 *= 2;
            }
        }
        //顾客分配
        foreach (var item in CCProfitAudRateRatio.Keys)
        {
            // Each type with a percentage divisor adds its integer percent of TotalAudience
            // divided by that divisor. Doubling depends on whether TopAudienceType is boosted.
            // Example: 36 of 120 is 30%, and a divisor of 5 adds 6.
            if (CCUseEffectAdd.Contains(TopAudienceType))
            {
                _int2 += (int)(Audience[item] / (float)TotalAudience*100) /CCProfitAudRateRatio[item]*2;
            }
            else
            {
                _int2 += (int)(Audience[item] / (float)TotalAudience * 100) / CCProfitAudRateRatio[item];
            }
        }
        _rate = PCProfitRate + FCProfitRate + CCProfitRate;
        _val = prAdd + CCProfit + FCProfit + CBProfit + _int2;
        // The price manager receives both accumulators by ref before the final formula.
        BaseSingle<StoreEffectExecuteManager>.GetInstance().Get商品售价变化(ref _val, ref _rate);
        // Example: base 100, rate 0.25 and flat 8 give (int)(125 + 8) = 133; the price never goes
        // below 1.
        Price = (int)(vo.price * (1 + _rate) + _val);
        Price = Mathf.Max(Price, 1);
        #endregion
    }

    #region 效果计算
    /// <summary>
    /// 商品本身自带的组合增幅效果
    /// </summary>
    /// <param name="comboList"></param>
    public void RefreshPropsToPropsComboEffect(List<PropsComboVO> comboList)
    {
        // PropsComboLV becomes the highest level among the combos that list this product, or 0
        // when none do. The effects of every matching combo are collected.
        PropsComboLV = 0;
        List<BaseEffectData> effList = new List<BaseEffectData>();
        foreach (PropsComboVO vo in comboList)
        {
            if (vo.comboIDList.Contains(propsID))
            {
                if (vo.comboLevel > PropsComboLV)
                {
                    PropsComboLV = vo.comboLevel;
                }
                effList.Add(vo.effect);
            }
        }

        //重置
        PCHeat = 0;
        PCHeatRate = 0;
        PCPop = 0;
        PCPopRate = 0;
        PCProfit = 0;
        PCProfitRate = 0;
        for (int i = 1; i <= 4; i++)
        {
            PCAudience[i] = 0;
            PCAudienceRate[i] = 0;
        }
        //加影响
        foreach (BaseEffectData eff in effList)
        {
            if (eff.type == StoreEffectType.商品组合_商品热度变化)
            {
                PropsComboEffectValueData_301 T = eff.effectValue as PropsComboEffectValueData_301;
                PCHeat += T.value;
                PCHeatRate += T.rate;
            }
            else if (eff.type == StoreEffectType.商品组合_商品售价变化)
            {
                PropsComboEffectValueData_302 T = eff.effectValue as PropsComboEffectValueData_302;
                PCProfit += T.value;
                PCProfitRate += T.rate;
            }
            else if (eff.type == StoreEffectType.商品组合_商品人气变化)
            {
                PropsComboEffectValueData_303 T = eff.effectValue as PropsComboEffectValueData_303;
                PCPop += T.value;
                PCPopRate += T.rate;
            }
            else if (eff.type == StoreEffectType.商品组合_商品喜爱度变化)
            {
                PropsComboEffectValueData_304 T = eff.effectValue as PropsComboEffectValueData_304;
                // visitorAudType 0 applies the value to all four types; any other value addresses
                // that single type.
                if (T.visitorAudType == 0)
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        PCAudience[i] += T.value;
                        PCAudienceRate[i] += T.rate;
                    }
                }
                else
                {
                    PCAudience[T.visitorAudType] += T.value;
                    PCAudienceRate[T.visitorAudType] += T.rate;
                }
            }
        }
    }

    /// <summary>
    /// 设施的影响
    /// </summary>
    /// <param name="list"></param>
    public void RefreshCaseToPropsComboEffect(List<BaseEffectData> list)
    {
        //重置
        CCHeat = 0;
        CCHeatRate = 0;
        CCPop = 0;
        CCPopRate = 0;
        CCProfit = 0;
        CCProfitRate = 0;
        CCPropsComboRate = 0;
        CCHasFeedBackSafe = false;
        CCProfitAudRatio.Clear();
        CCProfitAudRateRatio.Clear();
        CCUseEffectAdd.Clear();
        for (int i = 1; i <= 4; i++)
        {
            CCAudience[i] = 0;
            CCFeedBack[i] = 0;
            CCAudienceRate[i] = 0;
        }

        //加影响
        foreach (BaseEffectData eff in list)
        {
            // Range effects whose host is not IsActivity, because it has no config or is still
            // building, are ignored; other effects always apply.
            if (eff is CaseRangeEffectData)
            {
                if ((eff as CaseRangeEffectData).host.IsActivity == false)
                {
                    continue;
                }
            }
            if (eff.type == StoreEffectType.设施_设施个体_货架上的商品热度变化)
            {
                CaseEffectValueData_8 T = eff.effectValue as CaseEffectValueData_8;
                CCHeat += T.caseShelfPropsHeatAddValue;
                CCHeatRate += T.caseShelfPropsHeatAddRate;
            }
            else if (eff.type == StoreEffectType.设施_设施个体_货架上的商品售价变化)
            {
                CaseEffectValueData_10 T = eff.effectValue as CaseEffectValueData_10;
                CCProfit += T.caseShelfPropsPriceAddValue;
                CCProfitRate += T.caseShelfPropsPriceAddRate;
            }
            else if (eff.type == StoreEffectType.设施_设施个体_货架上的商品人气变化)
            {
                CaseEffectValueData_13 T = eff.effectValue as CaseEffectValueData_13;
                CCPop += T.caseShelfPropsPopAddValue;
                CCPopRate += T.caseShelfPropsPopAddRate;
            }
            else if (eff.type == StoreEffectType.设施_设施个体_设施或货架上的商品喜爱度变化)
            {
                CaseEffectValueData_16 T = eff.effectValue as CaseEffectValueData_16;
                if (T.visitorAudType == 0)
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        CCAudience[i] += T.supportAddValue;
                        CCAudienceRate[i] += T.supportAddRate;
                    }
                }
                else
                {
                    CCAudience[T.visitorAudType] += T.supportAddValue;
                    CCAudienceRate[T.visitorAudType] += T.supportAddRate;
                }
            }
            else if (eff.type == StoreEffectType.设施_设施个体_货架上的商品组合效果变化)
            {
                CaseEffectValueData_14 T = eff.effectValue as CaseEffectValueData_14;
                CCPropsComboRate += T.caseShelfPropsComboEffRate;
            }
            else if (eff.type == StoreEffectType.设施_设施个体_购物时增加评价)
            {
                CaseEffectValueData_2 T = eff.effectValue as CaseEffectValueData_2;
                if (T.visitorAudType == 0)
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        CCFeedBack[i] += T.feedbackAddValue;
                    }
                }
                else
                {
                    CCFeedBack[T.visitorAudType] += T.feedbackAddValue;
                }
            }
            else if (eff.type == StoreEffectType.设施_设施个体_在本层购物时不会产生差评)
            {
                CCHasFeedBackSafe = true;
            }
            else if (eff.type == StoreEffectType.设施_设施个体_货架上的商品售价案顾客喜爱度变化)
            {
                CaseEffectValueData_26 T = eff.effectValue as CaseEffectValueData_26;
                // Assignment rather than addition: a later effect for the same visitor type
                // replaces the earlier ratio.
                CCProfitAudRatio[T.visitorType] = T.ratio;
            }
            else if (eff.type == StoreEffectType.设施_设施个体_货架上的商品售价案顾客喜爱度比例变化)
            {
                CaseEffectValueData_29 T = eff.effectValue as CaseEffectValueData_29;
                CCProfitAudRateRatio[T.visitorType] = T.ratio;
            }
            else if (eff.type == StoreEffectType.设施_设施个体_增强设施对顾客的效果)
            {
                CaseEffectValueData_27 T = eff.effectValue as CaseEffectValueData_27;
                CCUseEffectAdd.Add(T.visitorType);
            }
        }
        // Once all effects are accumulated, boosted types get their facility audience scaled by
        // 1.25: flat 4 becomes 5 and rate 0.2 becomes 0.25.
        for (int i = 1; i <= 4; i++)
        {
            if (CCUseEffectAdd.Contains(i))
            {
                CCAudience[i] = Mathf.RoundToInt(CCAudience[i] * 1.25f);
                CCAudienceRate[i] = CCAudienceRate[i] * 1.25f;
            }
        }
    }
    /// <summary>
    /// 设施主题的影响
    /// </summary>
    /// <param name="list"></param>
    public void RefreshFloorThemeToPropsComboEffect(List<BaseEffectData> list)
    {
        // Only price and heat come from the theme; list entries of other types are ignored.
        FCProfit = 0;
        FCProfitRate = 0;
        FCHeat = 0;
        FCHeatRate = 0;

        foreach (BaseEffectData eff in list)
        {
            if (eff.type == StoreEffectType.主题_本层商品售价变化)
            {
                FloorThemeEffectValueData_201 T = eff.effectValue as FloorThemeEffectValueData_201;
                FCProfit += T.floorPropsPriceAddValue;
                FCProfitRate += T.floorPropsPriceAddRate;
            }
            else if (eff.type == StoreEffectType.主题_楼层所有商品热度变化)
            {
                FloorThemeEffectValueData_205 T = eff.effectValue as FloorThemeEffectValueData_205;
                FCHeat += T.floorPropsHeatAddValue;
                FCHeatRate += T.floorPropsHeatAddRate;
            }
        }
    }
    /// <summary>
    /// 建筑图纸的影响
    /// </summary>
    /// <param name="list"></param>
    public void RefreshCaseBlueprintToPropsComboEffect(List<CaseBlueprintVO> list)
    {
        // Blueprint effects are flat amounts with no rates. audType indexes CBAudience directly,
        // so 0 is not treated as all types, unlike the combo and facility effects.
        CBProfit = 0;
        CBHeat = 0;
        CBPop = 0;
        for (int i = 1; i <= 4; i++)
        {
            CBAudience[i] = 0;
        }
        foreach (CaseBlueprintVO vo in list)
        {
            if (vo.effect.type == StoreEffectType.设计图_货架_商品热度变化)
            {
                CaseBlueprintEffectValueData_403 T = vo.effect.effectValue as CaseBlueprintEffectValueData_403;
                CBHeat += T.heat;
            }
            else if (vo.effect.type == StoreEffectType.设计图_货架_商品售价变化)
            {
                CaseBlueprintEffectValueData_404 T = vo.effect.effectValue as CaseBlueprintEffectValueData_404;
                CBProfit += T.value;
            }
            else if (vo.effect.type == StoreEffectType.设计图_货架_商品人气变化)
            {
                CaseBlueprintEffectValueData_402 T = vo.effect.effectValue as CaseBlueprintEffectValueData_402;
                CBPop += T.pop;
            }
            else if (vo.effect.type == StoreEffectType.设计图_货架_喜爱度变化)
            {
                CaseBlueprintEffectValueData_407 T = vo.effect.effectValue as CaseBlueprintEffectValueData_407;
                CBAudience[T.audType] += T.value;
            }
        }
    }
    #endregion

    /// <summary>
    /// 数据清理
    /// </summary>
    public override void CleanUp()
    {
        // Sets the audience and feedback dictionaries to null, after which RefershValue and the
        // Refresh...Effect methods can no longer run on this object.
        base.CleanUp();
        propsID = -1;
        itemUI = null;
        shelfFDA = null;
        Audience.Clear();
        Audience = null;
        PCAudience.Clear();
        PCAudience = null;
        CCAudience.Clear();
        CCAudience = null;
        CBAudience.Clear();
        CBAudience = null;
        PCAudienceRate.Clear();
        PCAudienceRate = null;
        CCAudienceRate.Clear();
        CCAudienceRate = null;
        CCFeedBack.Clear();
        CCFeedBack = null;
    }
}
