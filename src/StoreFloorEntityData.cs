/*
 * Holds one store floor: its saved index, build timer, cases and theme, plus audience, share and
 * popularity figures rebuilt from them. Theme effects sit in takeEffectList.
 * RefreshFloorThemeToFloorComboEffect folds them into the FF fields and pushes them into each
 * case. RefreshValue then sums active cases into Audience and Pop, and RefreshFloorProportion
 * turns Audience into the AudProDic shares that theme conditions read. SetFloorTheme and
 * UnSetFloorTheme run that chain in this order, while CompareFloorTheme uses the theme's
 * conditions to decide whether the theme stays. Only the index, timer, theme and cases are
 * persisted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class StoreFloorEntityData : BaseVO 
{
    public int floorIndex;
    public int buildTime;  
	//楼层的橱窗
	public List<StoreInsideCaseEntityData> caseEtyList;    
	//楼层寄生的主题
	public int themeID;
	//楼层总体受众比例change
	private EventDispatcher<EventData> onFloorPopChangeDispatcher;
	/// <summary>
	/// The dispatcher is created on first read. RefreshValue, InitEntityData and CleanUp test the
	/// backing field, so a floor that nobody listens to never allocates one.
	/// </summary>
	public EventDispatcher<EventData> onFloorPopChange {

		get {
			if (onFloorPopChangeDispatcher == null) {
				onFloorPopChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onFloorPopChangeDispatcher;
		}
	}

    /// <summary>
    /// 楼层寄生的Effect列表
    /// </summary>
    public List<BaseEffectData> takeEffectList = new List<BaseEffectData>();
    public FloorThemeVO themeVO;
    /// <summary>
    /// FFPop and FFPopRate come from theme effects and are rebuilt by
    /// RefreshFloorThemeToFloorComboEffect.
    /// </summary>
    public int FFPop;
    public float FFPopRate;
    /// <summary>
    /// These are per-day bonuses added by visitor effects. They survive RefreshValue calls until
    /// InitOneDayValue zeroes them.
    /// </summary>
    public int OneDayPop;
    public float OneDayPopRate;
    /// <summary>
    /// Pop is the result of RefreshValue, clamped to 0–999.
    /// </summary>
    public int Pop;
    public int FFStoreCapacity;       //寄生主题带来的仓库增加量
    /// <summary>
    /// This is the summed theme maintenance rate used by CaseRent; -0.2 makes upkeep 20% cheaper.
    /// </summary>
    private float FFMaintainRate;

    /// <summary>
    /// Sums Maintain over active cases, scales it by 1 + FFMaintainRate and truncates. A positive
    /// sum never drops below 1: 30 at rate -0.5 gives 15, and 1 at -0.9 gives 0, which becomes 1. A
    /// floor with no active upkeep stays at 0.
    /// </summary>
    public int CaseRent
    {
        get {
            int baseValue = 0;
            foreach (var caseDA in caseEtyList)
            {
                if (caseDA.IsActivity)
                {
                    baseValue = baseValue + caseDA.Maintain;
                }
            }
            if (baseValue > 0)
            {
                baseValue = (int)(baseValue * (1 + FFMaintainRate));
                baseValue = Mathf.Max(baseValue, 1);
            }
            return baseValue;
        }
    }

    public bool IsBuilding
    {
        get
        {
            // While the floor is being built, buildTime holds the finish time. BuildingFloor
            // zeroes it, and 0 or less means the floor is built.
            if (buildTime <= 0)
            {
                return false;
            }
            return true;
        }
    }

    public bool IsFirstFloor
    {
        get
        {
            return floorIndex == 0;
        }
    }

    #region 单日楼层变化的数据
    public bool IsCaseAud;//商店街寄生的主题让设施也吸引人
    public Dictionary<int, int> Audience;       //楼层目标受众
    public Dictionary<int, float> AudProDic;        //楼层目标受众比例
    //楼层顾客比例，随机产生范围
    public StoreCrowdData floorSCDA;

    #endregion

    public int TopAudienceType
    {
        get
        {
            // Returns the key with the largest audience. On a tie the first key enumerated wins,
            // and an empty dictionary returns 1.
            int result = int.MinValue;
            int tempIndex = 1;
            foreach (var key in Audience.Keys)
            {
                if (Audience[key] > result)
                {
                    tempIndex = key;
                    result = Audience[key];
                }
            }
            return tempIndex;
        }
    }

    public int OnSellPropsCount
    {
        get
        {
            // Counts boxes that have products on active shelves using HasProps, without the box
            // IsActivity test that the condition readers apply.
            int count = 0;
            foreach (StoreInsideCaseEntityData sice in caseEtyList)
            {
                if (sice.IsActivity && sice.IsShelf)
                {
                    foreach (StoreCaseBoxEntityData scbEtyDA in ((sice.function as SCBaseShelfFunctionData).boxList))
                    {
                        if(scbEtyDA.HasProps())
                        {
                            count++;
                        }
                    }
                }
            }
            return count;
        }
    }
    public int OnSetCaseCount
    {
        get
        {
            // Counts every case that reports HasCase, whether it is active or not.
            int result = 0;
            foreach (StoreInsideCaseEntityData sice in caseEtyList)
            {
                if (sice.HasCase())
                {
                    result = result + 1;
                }
            }
            return result;
        }
    }

    public int FloorRent
    {
        get
        {
            // Takes the rent of the first config entry whose floorCount equals this floor's
            // 1-based number or is -1. If both kinds of entry exist, dictionary enumeration order
            // decides which one wins.
            Dictionary<int, FloorInfoVO> floorInfoDic = BaseSingle<ConfigManager>.GetInstance().floorInfoDic;
            int result = 0;
            foreach (var flVO in floorInfoDic.Values)
            {
                if (floorIndex + 1 == flVO.floorCount || flVO.floorCount == -1)
                {
                    result = flVO.rentCost;
                    break;
                }
            }

            // The finance and talent modifiers both add into value and rate, starting from 0 and
            // 1. Example: base 100, rate 1.2 and value -10 give 110; a negative result is clamped
            // to 0.
            float rate = 1;
            int value = 0;
            BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Get楼层总租金变化(ref value, ref rate);
            BaseSingle<TalentManager>.GetInstance().Get楼层总租金变化(ref value, ref rate);
            result = (int)(result * rate) + value;
            result = Mathf.Max(result, 0);
            return result;
        }
    }

    public int ComboCount
    {
        get
        {
            int count = 0;
            foreach (StoreInsideCaseEntityData sicEtyDA in caseEtyList)
            {
                // Counts combos on every case, active or not, unlike condition reader 9.
                count = count + sicEtyDA.propsComboList.Count;
            }
            return count;
        }
    }

    /// <summary>
    /// caseEtyList is not created here but filled by EncodeDic, so a floor must be decoded before
    /// its refresh methods or case-based properties are used.
    /// </summary>
    public StoreFloorEntityData()
    {
        Audience = new Dictionary<int, int>();
        AudProDic = new Dictionary<int, float>();
        floorSCDA = new StoreCrowdData();
    }
    #region 单日数据

    /// <summary>
    /// Releases the dispatcher, crowd data, cases and dictionaries and sets them to null, so the
    /// floor cannot be refreshed afterwards.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        if (onFloorPopChangeDispatcher != null)
        {
            onFloorPopChangeDispatcher.CleanUp();
            onFloorPopChangeDispatcher = null;
        }
        floorSCDA.CleanUp();
        floorSCDA = null;
        foreach (StoreInsideCaseEntityData nextCaseDA in caseEtyList)
        {
            nextCaseDA.CleanUp();
        }
        caseEtyList.Clear();
        caseEtyList = null;
        takeEffectList.Clear();
        takeEffectList = null;
        Audience.Clear();
        Audience = null;
        AudProDic.Clear();
        AudProDic = null;
    }
    /// <summary>
    /// Keeps the dispatcher object but removes its listeners, then reinitialises each case.
    /// </summary>
    public void InitEntityData()
    {
        if (onFloorPopChangeDispatcher != null)
        {
            onFloorPopChangeDispatcher.RemoveAllListener();
        }
        foreach (StoreInsideCaseEntityData nextSICEtyDA in caseEtyList)
        {
            nextSICEtyDA.InitEntityData();
        }
    }

    public bool BuildingFloor()
    {
        // Returns true whenever game time has reached buildTime. On that call the floor is marked
        // built, its per-day bonuses are reset, its values are refreshed and the store's crowd for
        // this floor is rebuilt.
        if(BaseSingle<GameManager>.GetInstance().GameTime >= buildTime)
        {
            buildTime = 0;
            InitOneDayValue();
            RefreshValue();
            BaseSingle<MyStoreManager>.GetInstance().RefreshFloorCrowd(this);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Zeroing these does not change Pop; the next RefreshValue recomputes Pop without the day's
    /// bonuses.
    /// </summary>
    public void InitOneDayValue()
    { 
        OneDayPop = 0;
        OneDayPopRate = 0;
    }

    //刷新单日数值
    public void RefreshValue()
    {
        // Audience is rebuilt from scratch and Pop starts from ConfigManager.storeBasePop, so
        // repeated calls do not double count.
        int totalPop = ConfigManager.storeBasePop;
        Audience.Clear();
        int value;
        foreach (StoreInsideCaseEntityData nextEtyDA in caseEtyList)
        {
            if (nextEtyDA.IsActivity)
            {
                totalPop += nextEtyDA.Pop;
                // Shelves always add their audience; with this theme effect non-shelf cases add
                // theirs too. Pop always counts every active case.
                if (nextEtyDA.IsShelf || HasTakeEffectData(StoreEffectType.主题_设施喜爱度会吸引顾客进店))
                {
                    foreach (int key in nextEtyDA.Audience.Keys)
                    {
                        // Per-type counts from the contributing cases are summed, so cases giving
                        // type 1 values of 5 and 8 leave Audience[1] at 13.
                        if (Audience.TryGetValue(key, out value))
                        {
                            Audience[key] = value + nextEtyDA.Audience[key];
                        }
                        else
                        {
                            Audience[key] = nextEtyDA.Audience[key];
                        }
                    }
                }

            }
        }

        //默认各受众必有,如果没有划成0
        for (int i = 1; i < 5; i++)
        {
            if (!Audience.ContainsKey(i))
            {
                Audience[i] = 0;
            }
        }
        // Theme, visitor and store-effect bonuses combine into one rate and one flat value.
        // Example: totalPop 200, FFPopRate 0.25, OneDayPopRate 0.25, FFPop 10, OneDayPop 5 and no
        // store effect give 200 * 1.5 + 15 = 315.
        float tempRate = 1 + FFPopRate + OneDayPopRate;
        int tempValue = FFPop + OneDayPop;
        BaseSingle<StoreEffectExecuteManager>.GetInstance().Get楼层人气变化(ref tempValue, ref tempRate);
        Pop = (int)(totalPop * tempRate) + tempValue;
        // The clamp comes after the bonuses, so a large negative flat bonus gives 0 rather than a
        // negative Pop.
        Pop = Mathf.Clamp(Pop, 0, 999);
        RefreshFloorProportion();

        if (onFloorPopChangeDispatcher != null)
        {
            // Listeners are notified only after both Pop and AudProDic are current.
            onFloorPopChangeDispatcher.Dispatcher(null);
        }
    }

    //刷新楼层受众比例
    public void RefreshFloorProportion()
    {
        // Each share is that type's part of the total plus a news offset, clamped to 0–1 on its
        // own, so the shares need not add up to 1. Example: counts of 30, 20, 40 and 10 with a
        // +0.05 offset on type 1 give 0.35, 0.2, 0.4 and 0.1. A total of 0 leaves every share at
        // 0.
        NewsManager nm = BaseSingle<NewsManager>.GetInstance();

        int astP1 = Audience[1];
        int astP2 = Audience[2];
        int astP3 = Audience[3];
        int astP4 = Audience[4];

        int total = astP1 + astP2 + astP3 + astP4;

        float rate1 = 0;
        float rate2 = 0;
        float rate3 = 0;
        float rate4 = 0;

        if (total != 0)
        {
            rate1 = (float)astP1 / total;
            rate1 = rate1 + nm.Get顾客比例浮动(1);
            rate1 = Mathf.Clamp01(rate1);

            rate2 = (float)astP2 / total;
            rate2 = rate2 + nm.Get顾客比例浮动(2);
            rate2 = Mathf.Clamp01(rate2);

            rate3 = (float)astP3 / total;
            rate3 = rate3 + nm.Get顾客比例浮动(3);
            rate3 = Mathf.Clamp01(rate3);

            rate4 = (float)astP4 / total;
            rate4 = rate4 + nm.Get顾客比例浮动(4);
            rate4 = Mathf.Clamp01(rate4);
        }

        AudProDic[1] = rate1;
        AudProDic[2] = rate2;
        AudProDic[3] = rate3;
        AudProDic[4] = rate4;
    }

    #endregion 单日数据

    #region 寄生主题相关
    //主题相关
    #region Theme
    public bool HasTheme()
    {
        // A themeID of -1 means the floor has no theme.
        if (themeID != -1)
        {
            return true;
        }
        return false;
    }

    //主题检查，根据条件不满足取消
    public bool CompareFloorTheme()
    {
        // Returns false when the floor has no theme. The game pref keeps any theme in place;
        // otherwise a failed theme condition removes the theme through UnSetFloorTheme and returns
        // false.
        if (HasTheme())
        {
            if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_楼层主题不会主动取消.ToString()))
            {
                return true;
            }
            if (themeVO.CompareCondition(this))
            {
                return true;
            }
            else
            {
                UnSetFloorTheme();
                return false;
            }
        }
        return false;
    }

    public void SetFloorTheme(int ftID)
    {
        // themeID is stored even when it is -1, but only a real ID loads the theme and triggers
        // the refreshes.
        themeID = ftID;
        if (themeID != -1)
        {
            themeVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(themeID);
            // The theme's effects are appended, so a previous theme's effects stay unless
            // UnSetFloorTheme ran first. They must be in the list before the next call folds them
            // into the FF fields.
            takeEffectList.AddRange(themeVO.effectList);
            
            RefreshFloorThemeToFloorComboEffect();
            
            RefreshValue();
            RefreshFloorProportion();
            //商店街顾客刷新相关
            BaseSingle<MyStoreManager>.GetInstance().RefreshFloorCrowd(this);
            BaseSingle<EventManager>.GetInstance().Send("STORE_FLOOR_THEME_CHANGE");
        }
    }

    //取消楼层主题
    public void UnSetFloorTheme()
    {
        if (themeID != -1)
        {
            // List.Remove drops one matching entry for each of the theme's effects.
            foreach (var effDA in themeVO.effectList)
            {
                takeEffectList.Remove(effDA);
            }
            // The refresh runs while themeID and themeVO are still set; both are cleared only
            // afterwards.
            RefreshFloorThemeToFloorComboEffect();
            RefreshValue();
            RefreshFloorProportion();
            BaseSingle<MyStoreManager>.GetInstance().RefreshFloorCrowd(this);
            themeID = -1;
            themeVO = null;
            BaseSingle<EventManager>.GetInstance().Send("STORE_FLOOR_THEME_CHANGE");
            EventData data = new EventData("ADD_STORE_TIPS");
            // The tip replaces [count] with the 1-based floor number, so floor index 2 shows 3.
            string tips = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_59"].Replace("[count]", (floorIndex + 1).ToString());
            data.SetParameter("tips", tips);
            data.Send();
            data.CleanUp();
        }
    }

    //将寄生主题的Idea转化为楼层Effect
    public void RefreshFloorThemeToFloorComboEffect()
    {
        // Recomputes every FF value from zero over the whole takeEffectList, so repeated calls do
        // not stack. For example, two maintenance effects of 0.1 and -0.3 give an FFMaintainRate
        // of -0.2.
        FFPop = 0;
        FFPopRate = 0;
        IsCaseAud = false;
        FFMaintainRate = 0;
        int tempFFStoreCapacity = 0;
        //主题带来独特的Idea
        foreach (var effData in takeEffectList)
        {
            if (effData.type == StoreEffectType.主题_楼层所有设施维护费变化)
            {
                FloorThemeEffectValueData_202 evData = effData.effectValue as FloorThemeEffectValueData_202;
                FFMaintainRate += evData.rate;
            }
            else if (effData.type == StoreEffectType.主题_楼层基础人气变化)
            {
                FloorThemeEffectValueData_203 evData = effData.effectValue as FloorThemeEffectValueData_203;
                FFPop += evData.value;
                FFPopRate += evData.rate;
            }
            else if (effData.type == StoreEffectType.主题_设施喜爱度会吸引顾客进店)
            {
                IsCaseAud = true;
            }
            else if (effData.type == StoreEffectType.主题_增加仓库容量)
            {
                FloorThemeEffectValueData_207 evData = effData.effectValue as FloorThemeEffectValueData_207;
                tempFFStoreCapacity = tempFFStoreCapacity + evData.value;
            }
        }
        // The store capacity is refreshed only when the total has changed.
        if (FFStoreCapacity != tempFFStoreCapacity)
        {
            FFStoreCapacity = tempFFStoreCapacity;
            BaseSingle<MyStoreManager>.GetInstance().RefreshStoreCapacity();
        }
        //将楼层和橱窗、商品Effect做汇总
        foreach (StoreInsideCaseEntityData nextEtyDA in caseEtyList)
        {
            if (nextEtyDA.IsActivity)
            {
                // Shelf cases receive the effect list and refresh their products before their own
                // RefreshValue runs.
                if (nextEtyDA.IsShelf)
                {
                    nextEtyDA.RefreshFloorThemeToPropsComboEffect(takeEffectList);
                    nextEtyDA.RefreshPropsValue();
                }
                nextEtyDA.RefreshValue();
            }
        }
    }

    /// <summary>
    /// A linear scan that returns true at the first effect of the given type.
    /// </summary>
    public bool HasTakeEffectData(StoreEffectType type)
    {
        foreach (var nextEffDA in takeEffectList)
        {
            if (nextEffDA.type == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds to the caller's addValue and rate instead of resetting them, once for each purchase
    /// effect that matches both the visitor's type and region.
    /// </summary>
    public void Get顾客购买力变化(VisitorVO vVO,ref int addValue, ref float rate)
    {
        foreach (var nextEffDA in takeEffectList)
        {
            if (nextEffDA.type == StoreEffectType.主题_楼层顾客购买力变化)
            {
                FloorThemeEffectValueData_206 fAddValue = nextEffDA.effectValue as FloorThemeEffectValueData_206;
                if (vVO.type == fAddValue.visitorAudType && vVO.region == fAddValue.regionID)
                {
                    addValue = addValue + fAddValue.floorVisitorPurchaseAddValue;
                    rate = rate + fAddValue.floorVisitorPurchaseAddRate;
                }
            }
        }
    }
    #endregion
    #endregion

    #region json数据
    public override string DecodeJson()
    {
        // Only the index, build time, theme ID and cases are saved, each as a string; Pop,
        // audience and FF values are recomputed rather than stored.
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("floorIndex", floorIndex.ToString());
        data.Add("buildTime", buildTime.ToString());
        data.Add("themeID", themeID.ToString());
        data.Add("caseEtyList", DecodeJsonList<StoreInsideCaseEntityData>(caseEtyList));
        return JsonMapper.ToJson(data);
    }

    public override void EncodeJson(string jsonData) 
	{
		Dictionary<string, string> data = JsonMapper.ToObject< Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

    public override void EncodeDic(Dictionary<string, string> data)
    {
        floorIndex = int.Parse(data["floorIndex"]);
        // A buildTime that fails to parse becomes 0, meaning the floor is built; the other fields
        // throw on bad input.
        int.TryParse(data["buildTime"], out buildTime);
        themeID = int.Parse(data["themeID"]);
        caseEtyList = GameDataUtility.EncodeJsonList<StoreInsideCaseEntityData>(data["caseEtyList"]);
        // The theme's effects are appended to the existing list, but FF values, Audience and Pop
        // are not recomputed here. They keep their defaults until
        // RefreshFloorThemeToFloorComboEffect and RefreshValue run.
        if (themeID!= -1)
        {
            themeVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(themeID);
            takeEffectList.AddRange(themeVO.effectList);
        }
    }
    #endregion
}
