/*
 * Holds the computed values of one indoor facility slot on a floor: popularity, capacity, shelf
 * stock, per-visitor-type favour and work feedback. Each value is built from the facility's config
 * plus bonuses from nearby facilities (the CC fields) and from applied blueprints (the CB fields).
 * RefreshCaseToCaseComboEffect and RefreshCaseBlueprintToCaseComboEffect collect those bonuses,
 * the props-level refreshes pass effects down to each shelf box, and RefreshValue then combines
 * everything and calls RefreshPop and RefreshCaseAud. Placing, building and removing a facility
 * run that chain on this slot and on the facilities linked by its range effect, refresh the floor,
 * and may refresh store capacity. Neighbours above, below and on the other side are looked up
 * lazily and cached, and shelves can save and restore their layout of props.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 室内设施个体数据
/// </summary>
public class StoreInsideCaseEntityData : StoreBaseCaseEntityData
{
    // ========================================== Property ==========================================
    // 显示UI相关
    //================================
    // 设施显示UI
    public StoreCaseItemUI itemUI;

    // 属性
    //================================

    /// <summary>
    /// 数据侦听列表
    /// </summary>
    private EventDispatcher<EventData> onPropsComboChangeDispatcher;
    /// <summary>
    /// 监听陈列柜上陈列品的加成组合收益改变 事件
    /// </summary>
    public EventDispatcher<EventData> OnPropsComboChange
    {
        // Created on first access, so listeners can subscribe at any time.
        // RefreshPropsToPropsComboEffect, InitEntityData and CleanUp check the private field
        // instead, and skip it when nobody has subscribed.
        get
        {
            if (onPropsComboChangeDispatcher == null)
            {
                onPropsComboChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onPropsComboChangeDispatcher;
        }
    }

    // 有关设备Value
    //=================
    /// <summary>
    /// 从设施与设施Combo中获得的人气值
    /// </summary>
    public int CCPop;
    /// <summary>
    /// 从设施与装修蓝图Combo中获得的人气值
    /// </summary>
    public int CBPop;
    /// <summary>
    /// 设施人气
    /// </summary>
    public int Pop;

    // 有关设行为Value
    //=================
    /// <summary>
    /// 从设施与设施Combo中获得的设施工作观感值
    /// </summary>
    public int CCFeedback;
    /// <summary>
    /// 设施工作观感  k = 客流类型，v =增值
    /// </summary>
    public Dictionary<int, int> Feedback;

    // 有关使用限制的Value
    //=================
    /// <summary>
    /// 从设施与设施Combo中获得的设施容量
    /// </summary>
    public int CCLimit;
    /// <summary>
    /// 从设施与装修蓝图Combo中获得的设施容量
    /// </summary>
    public int CBLimit;
    /// <summary>
    /// 设施容量
    /// </summary>
    public int Limit;

    // 有关货架Value
    //=================
    /// <summary>
    /// 从设施与设施Combo中获得的货架的最大库存
    /// </summary>
    public int CCShelfStoe;
    /// <summary>
    /// 从设施与装修蓝图Combo中获得的货架的最大库存
    /// </summary>
    public int CBShelfStoe;
    /// <summary>
    /// 货架的最大库存
    /// </summary>
    public int ShelfStoe;

    /// <summary>
    /// 从设施与设施Cobmo中获得的增加设施对客流的性能的类型集合<br />
    /// 客流类型集合
    /// </summary>
    public List<int> CCUseEffectAdd;

    /// <summary>
    /// 从设施与设施Combo中获得的针对性别的喜爱度加成值<br />
    /// (k = 性别，v = 收益值)
    /// </summary>
    public Dictionary<int, int> CCAudience;

    /// <summary>
    /// 从设施与设施Combo中获得的针对性别的喜爱度加成比率<br />
    /// (k = 性别，v = 获得全局修改比率)
    /// </summary>
    public Dictionary<int, float> CCAudienceRate;


    /// <summary>
    /// 从设施与设计图Combo中获得的针对性别的喜爱度加成值<br />
    /// (k = 性别，v = 收益值)
    /// </summary>
    public Dictionary<int, int> CBAudience;

    /// <summary>
    /// 最终的针对客流的类型的喜爱度值<br />
    /// k = visitorType 客流类型，v = 喜爱度值
    /// </summary>
    public Dictionary<int, int> Audience;

    /// <summary>
    /// 最高针对客流的类型的喜爱度值的客流类型
    /// </summary>
    public int TopAudienceType;

	/// <summary>
	/// 陈列柜上陈列品的加成组合列表
    /// 货架上的道具满足加成条件时存在
	/// </summary>
	public List<PropsComboVO> propsComboList;

    /// <summary>
    /// 上面设施个体数据<br />
    /// （因为左去设施数据 比 正常右侧的设施数据少一层位置，这里就相反了）
    /// </summary>
    public StoreInsideCaseEntityData upCaseEtyDA
    {
        get
        {
            // The shared default instance marks "not yet looked up"; once a lookup runs the result
            // is cached, even if it is null. CleanUp sets it to null, so after CleanUp it is never
            // looked up again, while InitEntityData resets it to the marker.
            if (_upCaseEtyDA == DefaultStoreCaseEtyData)
            {
                // Slots come in pairs, one for each side (see sideCaseEtyDA), so the slot above on
                // the same side is two indexes lower: caseIndex 5 gives 3. What comes back for an
                // index off the floor, such as -2 from slot 0, depends on
                // GetStoreInsideCaseEtyData.
                _upCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex - 2);
            }
            return _upCaseEtyDA;
        }
    }
    private StoreInsideCaseEntityData _upCaseEtyDA = StoreInsideCaseEntityData.DefaultStoreCaseEtyData;

    /// <summary>
    /// 下面设施个体数据
    /// </summary>
    public StoreInsideCaseEntityData downCaseEtyDA
    {
        get
        {
            if (_downCaseEtyDA == DefaultStoreCaseEtyData)
            {
                // Mirror of upCaseEtyDA: caseIndex 5 looks up 7.
                _downCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex + 2);
            }
            return _downCaseEtyDA;
        }
    }
    private StoreInsideCaseEntityData _downCaseEtyDA = StoreInsideCaseEntityData.DefaultStoreCaseEtyData;

    /// <summary>
    /// 同层另一面的设施个体数据
    /// </summary>
    public StoreInsideCaseEntityData sideCaseEtyDA
    {
        get
        {
            if (_sideCaseEtyDA == DefaultStoreCaseEtyData)
            {
                // An even index and the odd index after it form a pair: 4 looks up 5 and 5 looks
                // up 4.
                if (caseIndex % 2 == 0)
                {
                    _sideCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex + 1);
                }
                else
                {
                    _sideCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex - 1);
                }
            }
            return _sideCaseEtyDA;
        }
    }
    private StoreInsideCaseEntityData _sideCaseEtyDA = StoreInsideCaseEntityData.DefaultStoreCaseEtyData;


    /// <summary>
    /// 是否增加设施对客流的性能的类型集合（从装修效果）
    /// </summary>
    public bool IsEnhancementUseEffect
    {
        get
        {
            // True only when a nearby effect boosted the visitor type that currently has the
            // strictly highest favour. When TopAudienceType is -1 (a tie, or no favour above 0),
            // this is false unless -1 itself was added.
            return CCUseEffectAdd.Contains(TopAudienceType);
        }
    }

    /// <summary>
    /// 是否是货架设施
    /// </summary>
    public bool IsShelf
    {
        get
        {
            return this.sciDA != null && sciDA.caseVO.isShelf;
        }
    }

    /// <summary>
    /// 是否有顾客访问（使用）设施
    /// </summary>
    public bool IsVisitCase
    {
        get
        {
            // Requires a visit-type function and a positive Limit, so a visit facility whose
            // capacity ends up at 0 or below after RefreshValue does not count as visitable.
            return function != null && function is SCBaseVisitCaseFunctionData && Limit > 0;
        }
    }

    /// <summary>
    /// 默认的设施个体数据（用于标记未获取的相邻设施）
    /// </summary>
    public static StoreInsideCaseEntityData DefaultStoreCaseEtyData = new StoreInsideCaseEntityData();

    // ========================================== Function ==========================================
    public StoreInsideCaseEntityData()
    {
        this.propsComboList = new List<PropsComboVO>();
        this.Audience = new Dictionary<int, int>();
        this.CCAudience = new Dictionary<int, int>();
        this.CCAudienceRate = new Dictionary<int, float>();
        this.Feedback = new Dictionary<int, int>();
        this.CCUseEffectAdd = new List<int>();
        this.CBAudience = new Dictionary<int, int>();

        // Visitor types are keyed 1 to 4. These dictionaries start with a zero for each type so
        // later code can index and add to them without checking for the key. Audience starts empty
        // because RefreshCaseAud rebuilds it.
        for (int i = 1; i <= 4; i++)
        {
            CCAudience[i] = 0;
            CCAudienceRate[i] = 0;
            Feedback[i] = 0;
            CBAudience[i] = 0;
        }
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public override void CleanUp()
    {
        // The collections are set to null here, and InitEntityData and the refresh methods use
        // them without null checks, so an instance is not reused after CleanUp.
        base.CleanUp();
        Audience.Clear();
        Audience = null;
        CCAudience.Clear();
        CCAudience = null;
        propsComboList.Clear();
        propsComboList = null;
        CCAudienceRate.Clear();
        CCAudienceRate = null;
        Feedback.Clear();
        Feedback = null;
        CCUseEffectAdd.Clear();
        CCUseEffectAdd = null;
        CBAudience.Clear();
        CBAudience = null;
        itemUI = null;

        _upCaseEtyDA = null;
        _downCaseEtyDA = null;
        _sideCaseEtyDA = null;

        if (onPropsComboChangeDispatcher != null)
        {
            onPropsComboChangeDispatcher.CleanUp();
            onPropsComboChangeDispatcher = null;
        }
    }
   
    /// <summary>
    /// 初始化设施个体数据（给对象池用）
    /// </summary>
    public override void InitEntityData()
    {
        // Unlike CleanUp, this keeps the collections and only removes listeners, so a pooled
        // instance keeps its allocated objects. Numeric values are not reset here; the refresh
        // methods recompute them.
        base.InitEntityData();
        itemUI = null;

        // This is reset to the default marker, so after pooling the neighbour getters look the
        // neighbour up again.
        _upCaseEtyDA = DefaultStoreCaseEtyData;
        _downCaseEtyDA = DefaultStoreCaseEtyData;
        _sideCaseEtyDA = DefaultStoreCaseEtyData;

        if (onPropsComboChangeDispatcher != null)
        {
            onPropsComboChangeDispatcher.RemoveAllListener();
        }
        // Combos from the previous placement must not carry over to the next facility.
        propsComboList.Clear();
    }

    /// <summary>
    /// 刷新数值（根据设施V装修蓝图R设施R道具的Combo）
    /// </summary>
    public void RefreshValue()
    {
        // Bonuses are added only when the base capacity is positive, so a facility with limit 0
        // stays at 0 whatever capacity bonuses apply. Example: base 4, CCLimit 2, CBLimit 1 gives
        // 7.
        this.Limit = this.sciDA.caseVO.limit;
        if(Limit > 0)
        {
            Limit += CCLimit + CBLimit;
        }

        // The keys are copied first because writing to a Dictionary while enumerating its Keys can
        // invalidate the enumerator. The same CCFeedback is added to every visitor type,
        // blueprints add nothing to feedback, and audFeedback must hold each of the keys 1 to 4.
        foreach (int type in new List<int>(Feedback.Keys))
        {
            this.Feedback[type] = this.sciDA.caseVO.audFeedback[type] + CCFeedback;
        }
        // A non-shelf facility has its stock forced to 0, ignoring any stock bonuses.
        if (this.IsShelf)
        {
            ShelfStoe = this.sciDA.caseVO.shelfStore + CCShelfStoe + CBShelfStoe;
        }
        else
        {
            ShelfStoe = 0;
        }
        // RefreshPop and RefreshCaseAud read the bonus fields and the boxes, not the capacity,
        // feedback or stock set above.
        RefreshPop();
        RefreshCaseAud();
    }

    /// <summary>
    /// 刷新 设施个体的人气属性值
    /// </summary>
    public void RefreshPop()
    {
        // An inactive facility has 0 popularity. A shelf sums the popularity of its active boxes
        // only, so CCPop and CBPop are not added to shelves. Other facilities add config addPop
        // and both bonuses, for example 10 + 3 + 2 = 15.
        this.Pop = 0;
        if (IsActivity)
        {
            if (IsShelf)
            {
                foreach (StoreCaseBoxEntityData spEtyDA in (function as SCBaseShelfFunctionData).boxList)
                {
                    if (spEtyDA.IsActivity)
                    {
                        this.Pop += spEtyDA.Pop;
                    }
                }
            }
            else
            {
                this.Pop += this.sciDA.caseVO.addPop;
                this.Pop += this.CCPop;
                this.Pop += this.CBPop;
            }
        }
    }

    /// <summary>
    /// 刷新设施上展示道具吸引的顾客
    /// </summary>
    public void RefreshCaseAud()
    {
        // Audience is cleared before the IsActivity check, so an inactive facility ends with no
        // favour entries. TopAudienceType is reset only inside the active branch, so an inactive
        // facility keeps its old value.
        this.Audience.Clear();
        if (IsActivity)
        {
            // Despite its name, sex holds a favour value. points tracks the best value so far and
            // starts at 0, so a favour of 0 or below never becomes the top.
            int sex = 0;
            int points = 0; // 最大值
            this.TopAudienceType = -1;
            if (IsShelf)
            {
                foreach (StoreCaseBoxEntityData spEtyDA in (function as SCBaseShelfFunctionData).boxList)
                {
                    if (spEtyDA.IsActivity)
                    {
                        foreach (int visitorType in spEtyDA.Audience.Keys)
                        {
                            // When an earlier box already gave this visitor type a value, the new
                            // box's value is averaged with it, so later boxes weigh more. Example:
                            // 10, 20, 30 gives (10 + 20) / 2 = 15, then (15 + 30) / 2 = 22.5,
                            // which Mathf.RoundToInt rounds to the even 22.
                            if (this.Audience.TryGetValue(visitorType, out sex))
                            {
                                sex = Mathf.RoundToInt((sex + spEtyDA.Audience[visitorType])/2.0f);
                            }
                            else
                            {
                                sex = spEtyDA.Audience[visitorType];
                            }
                            this.Audience[visitorType] = sex;
                            // A strictly higher value takes the top spot, and an equal value
                            // clears it to -1 to mark a tie. points keeps the old maximum after a
                            // tie, so a later type must exceed it to become top: A = 10 and B = 10
                            // give -1, then C = 12 gives C.
                            if (sex > points)
                            {
                                TopAudienceType = visitorType;
                                points = sex;
                            }
                            else if (sex == points)
                            {
                                TopAudienceType = -1;
                            }
                        }
                    }
                }
            }
            else
            {
                // Only types with a positive config favour get an entry, and the config types must
                // be among 1 to 4, the only keys the bonus dictionaries hold. Example: 10 with
                // rate 0.5, CC 2 and CB 1 gives (int)15 + 2 + 1 = 18.
                foreach (int visitorType in new List<int>(this.sciDA.caseVO.audience.Keys))
                {
                    sex = this.sciDA.caseVO.audience[visitorType];
                    if (sex > 0)
                    {
                        sex = (int)(sex * (1 + CCAudienceRate[visitorType])) + CCAudience[visitorType] + CBAudience[visitorType]; // 这一个就是 先用增加比率算出全局倍率，然后再加上最终的增値

                        this.Audience[visitorType] = sex;
                        if (sex > points)
                        {
                            TopAudienceType = visitorType;
                            points = sex;
                        }
                        else if (sex == points)
                        {
                            TopAudienceType = -1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新道具所带来的加成 对应在 从设施装修的加成道具上，这样做所有涉及的加成都可以通过统一的方法去刷新
    /// </summary>
	public void RefreshPropsToPropsComboEffect()
    {
        propsComboList.Clear();

        PropsComboManager pcMgr = BaseSingle<PropsComboManager>.GetInstance();
        // The cast result is used directly, so this may only be called on a facility whose
        // function is a shelf.
        List<StoreCaseBoxEntityData> boxList = (function as SCBaseShelfFunctionData).boxList;
        Dictionary<string, PropsComboVO> propsComboDic;
        StoreCaseBoxEntityData nextBoxDA;
        List<int> pidsList = new List<int>();
        string flag;
        PropsComboVO pcVO;

		List<PropsComboVO> diyPropsComboList = new List<PropsComboVO>();

		List<PropsComboVO> allDiyPropsComboList = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();

		// 从1开始的原因是，货架上第一个无法构成组合加成，因为前面没有货架上的道具计算
		foreach (StoreCaseBoxEntityData boxDA in boxList)
        {
            pidsList.Clear();
            if (boxDA.IsActivity)
            {
                pidsList.Add(boxDA.propsID);
                propsComboDic = pcMgr.GetPropsComboDicWithPID(boxDA.propsID);
                // For each active box, a run is extended rightwards one box at a time, stopping at
                // the end of the list or at the first inactive box. At each step the prop IDs in
                // the run form a key for the lookups below. Boxes holding 7, 3, 5 produce the sets
                // {3, 7} and then {3, 5, 7}.
                for (int i = 1; i < boxList.Count; i++)
                {
                    // Box positions are read from boxIndex, which is treated as the box's index in
                    // boxList. Example on a four-box shelf: starting at index 2, the run reaches
                    // index 3, then stops at 4.
                    if (boxDA.boxIndex + i >= boxList.Count)
                    {
                        break;
                    }
                    nextBoxDA = boxList[boxDA.boxIndex + i];
                    if (nextBoxDA.IsActivity)
                    {
                        pidsList.Add(nextBoxDA.propsID);
                        // Sorting makes the key independent of the order the props sit in, so the
                        // same props in any arrangement find the same combo.
                        pidsList.Sort();
                        flag = BaseVO.ListToString(pidsList, ",");
                        // Only combos containing the starting box's prop are searched here. The
                        // Contains check stops a combo reached from several starting boxes from
                        // being listed twice.
                        if (propsComboDic.TryGetValue(flag, out pcVO) && !propsComboList.Contains(pcVO))
                        {
                            propsComboList.Add(pcVO);
							// Despite its name, diyPropsComboList collects config and DIY matches
							// alike, and it is the list the boxes receive below.
							diyPropsComboList.Add(pcVO);
                        }

						// DIY combos are matched by key against every run and are de-duplicated
						// with the same check.
						foreach (var item in allDiyPropsComboList)
                        {
							if (item.comboFlag == flag && !propsComboList.Contains(item))
                            {
								propsComboList.Add(item);
								diyPropsComboList.Add(item);
							}
						}
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

		// Boxes are refreshed only after every run has been scanned, so each active box sees the
		// full set of matches for the shelf.
		foreach (StoreCaseBoxEntityData boxDA in boxList)
        {
            if(boxDA.IsActivity)
            {
				boxDA.RefreshPropsToPropsComboEffect(diyPropsComboList);
			}
        }



		if (onPropsComboChangeDispatcher != null)
        {
            onPropsComboChangeDispatcher.Dispatcher(null);
        }

		// The NoviceManager tutorial check and the FLOOR_CONBO_COUNT_CHANGE event happen only when
		// at least one combo exists. A shelf that has just lost all its combos sends no event.
		if(propsComboList.Count > 0)
        {
			if(BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(5))
			{
				BaseSingle<NoviceManager>.GetInstance().AddHelpTips(103);
				BaseSingle<OfficeManager>.GetInstance().OpenStoreOffice(GameFunctionType.销售部);
			}

			BaseSingle<EventManager>.GetInstance().Send("FLOOR_CONBO_COUNT_CHANGE");
		}
	}

    /// <summary>
    /// 刷新设施所带来的加成 从设施装修的加成效果数据列表中获取来
    /// </summary>
    ///（这里要获取 设施与设施Combo 的信息）
    public void RefreshCaseToCaseComboEffect()
    {
        // All CC bonuses are reset and summed again from takeEffectList, so calling this twice
        // gives the same result.
        this.CCPop = 0;
        this.CCFeedback = 0;
        this.CCLimit = 0;
        this.CCShelfStoe = 0;
        this.CCUseEffectAdd.Clear();
        for(int i = 1; i <= 4; i ++)
        {
            this.CCAudience[i] = 0;
            this.CCAudienceRate[i] = 0;
        }
        CaseEffectValueData_3 vd_3;
        CaseEffectValueData_16 vd_16;
        CaseEffectValueData_27 vd_27;
        CaseEffectValueData_18 vd_18;
        // Effects that come from a range effect count only while their host facility is active;
        // all other effects always count.
        foreach (BaseEffectData vo in takeEffectList)
        {
            // 再总个列表里，过滤预览放置设施的设施
            // 对预览的设施和范围内的设施生效效果
            if ((!(vo is CaseRangeEffectData)) || (vo as CaseRangeEffectData).host.IsActivity)
            {
                if (vo.type == StoreEffectType.设施_设施个体_设施人气变化)
                {
                    vd_3 = vo.effectValue as CaseEffectValueData_3;
                    this.CCPop += vd_3.casePopAddValue;
                }
                else if (vo.type == StoreEffectType.设施_设施个体_设施或货架上的商品喜爱度变化)
                {
                    vd_16 = vo.effectValue as CaseEffectValueData_16;
					// Visitor type 0 applies the value and rate to each of types 1 to 4. Example:
					// +2 for type 0 and +1 for type 3 gives CCAudience[3] = 3 and 2 for the
					// others.
					if (vd_16.visitorAudType == 0)
                    {
                        for (int i = 1; i <= 4; i++)
                        {
							CCAudience[i] += vd_16.supportAddValue;
							CCAudienceRate[i] += vd_16.supportAddRate;
                        }
                    }
                    else
                    {
						// Any other type indexes the dictionaries directly, so it must be one of 1
						// to 4.
						CCAudience[vd_16.visitorAudType] += vd_16.supportAddValue;
						CCAudienceRate[vd_16.visitorAudType] += vd_16.supportAddRate;
                    }
                }
                else if (vo.type == StoreEffectType.设施_设施个体_使用设施时评价变化)
                {
                    this.CCFeedback += (vo.effectValue as CaseEffectValueData_24).feedbackAddValue;
                }
                else if (vo.type == StoreEffectType.设施_设施个体_设施使用空间变化)
                {
                    this.CCLimit += (vo.effectValue as CaseEffectValueData_25).limitAddValue;
                }
                else if (vo.type == StoreEffectType.设施_设施个体_增强设施对顾客的效果)
                {
                    vd_27 = vo.effectValue as CaseEffectValueData_27;
                    // Duplicates are kept, since IsEnhancementUseEffect only tests membership.
                    this.CCUseEffectAdd.Add(vd_27.visitorType);
                }
                else if (vo.type == StoreEffectType.设施_设施个体_货架容量变化)
                {
                    vd_18 = vo.effectValue as CaseEffectValueData_18;
                    this.CCShelfStoe += vd_18.caseShelfMaxCountAddValue;
                }
            }
        }
    }

    /// <summary>
    /// 刷新从设施对道具的Combo <br />
    /// 需要先刷新 设施与设施的Combo
    /// </summary>
    public void RefreshCaseToPropsComboEffect()
    {
        // Gives the same takeEffectList to each active box, and does nothing for an inactive or
        // non-shelf facility.
        if (this.IsActivity)
        {
            if (this.IsShelf)
            {
                foreach (StoreCaseBoxEntityData spEtyDA in (function as SCBaseShelfFunctionData).boxList)
                {
                    if (spEtyDA.IsActivity)
                    {
                        spEtyDA.RefreshCaseToPropsComboEffect(takeEffectList);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新从楼层装修主题对道具的Combo <br />
    /// 需要先刷新从设施对道具的Combo
    /// </summary>
    public void RefreshFloorThemeToPropsComboEffect(List<BaseEffectData> list)
    {
        // Unlike the other box refreshes, this checks neither IsActivity nor IsShelf, so callers
        // may only use it on shelf facilities. Inactive boxes are still skipped.
        foreach (StoreCaseBoxEntityData spEtyDA in (function as SCBaseShelfFunctionData).boxList)
        {
            if (spEtyDA.IsActivity)
            {
                spEtyDA.RefreshFloorThemeToPropsComboEffect(list);
            }
        }
    }

    /// <summary>
    /// Rebuilds the CB bonuses from modVOList, the blueprints applied to this facility, with no
    /// active or shelf check.
    /// </summary>
    public void RefreshCaseBlueprintToCaseComboEffect()
    {
        CBPop = 0;
        CBShelfStoe = 0;
        CBLimit = 0;
        // Cleared and refilled so only the keys 1 to 4 remain, each at zero, before summing.
        CBAudience.Clear();
        for (int i = 1; i <= 4; i++)    // visitorType
        {
            CBAudience[i] = 0;
        }
        CaseBlueprintEffectValueData_401 vd_401;
        CaseBlueprintEffectValueData_406 vd_406;
        CaseBlueprintEffectValueData_408 vd_408;
        CaseBlueprintEffectValueData_409 vd_409;
        foreach (var vo in modVOList)
        {
            if (vo.effect.type == StoreEffectType.设计图_货架_容量变化)
            {
                vd_401 = vo.effect.effectValue as CaseBlueprintEffectValueData_401;
                CBShelfStoe += vd_401.value;
            }
            else if (vo.effect.type == StoreEffectType.设计图_设施_喜爱度变化)
            {
                vd_406 = vo.effect.effectValue as CaseBlueprintEffectValueData_406;
                if (vd_406.caseAudType == 0)
                {
                    // Type 0 adds to every VisitorType value instead of the fixed 1 to 4 used
                    // elsewhere, so VisitorType's values must be among the keys set above.
                    foreach (VisitorType type in Enum.GetValues(typeof(VisitorType)))
                    {
                        CBAudience[(int)type] += vd_406.supportAddValue;
                    }
                }
                else
                {
                    CBAudience[vd_406.caseAudType] += vd_406.supportAddValue;
                }
            }
            else if (vo.effect.type == StoreEffectType.设计图_设施_人气变化)
            {
                vd_408 = vo.effect.effectValue as CaseBlueprintEffectValueData_408;
                CBPop += vd_408.pop;
            }
            else if (vo.effect.type == StoreEffectType.设计图_设施_使用空间变化)
            {
                vd_409 = vo.effect.effectValue as CaseBlueprintEffectValueData_409;
                CBLimit += vd_409.value;
            }
        }
    }

    /// <summary>
    /// Blueprint counterpart of RefreshCaseToPropsComboEffect: each active box of an active shelf
    /// receives modVOList.
    /// </summary>
    public void RefreshCaseBlueprintToPropsComboEffect()
    {
        if (this.IsActivity)
        {
            if (this.IsShelf)
            {
                foreach (StoreCaseBoxEntityData spEtyDA in (function as SCBaseShelfFunctionData).boxList)
                {
                    if (spEtyDA.IsActivity)
                    {
                        spEtyDA.RefreshCaseBlueprintToPropsComboEffect(modVOList);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新道具上的吸引顾客，价格，喜爱度，评价
    /// </summary>
    public void RefreshPropsValue()
    {
        // Shelf-only, like RefreshFloorThemeToPropsComboEffect. UnSetCase and BuildingCase call it
        // after RefreshCaseToPropsComboEffect, so the boxes recompute with their bonuses already
        // in place.
        foreach (StoreCaseBoxEntityData spEtyDA in (function as SCBaseShelfFunctionData).boxList)
        {
            if (spEtyDA.IsActivity)
            {
                spEtyDA.RefershValue();
            }
        }
    }

    /// <summary>
    /// 添加设施数据
    /// </summary>
    /// <param name="sciDA"></param>
	public override void SetCase(StoreCaseInfoData sciDA)
    {
        // After the base call, shelf and visit functions are bound back to this slot;
        // SCArbitraryGateFunctionData fetches its managers at this point. Subscribers to
        // onCaseChangeDispatcher are told last.
        base.SetCase(sciDA);
        if (function is SCBaseShelfFunctionData)
        {
            (function as SCBaseShelfFunctionData).SetCaseData(this);
        }
        if (function is SCBaseVisitCaseFunctionData)
        {
            (function as SCBaseVisitCaseFunctionData).SetCaseData(this);
        }

        if(onCaseChangeDispatcher != null)
        {
            onCaseChangeDispatcher.Dispatcher(null);
        }
	}
    public override void UnSetCase()
    {
        // Range targets and self effects are copied, and props are taken off the shelf, before
        // base.UnSetCase, so this information from the removed facility survives the removal.
        // Afterwards the linked facilities, the floor and possibly the store capacity are
        // refreshed without it.
        if (this.HasCase())
        {
            MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();

            List<StoreEffectType> l1 = null;
            List<StoreBaseCaseEntityData> l2 = null;
            StoreEffectType rEType = StoreEffectType.unkonw;
            if (rangeEffect != null)
            {
                rEType = rangeEffect.type;
                l2 = new List<StoreBaseCaseEntityData>(rangeEffect.caseEffLinkCaseEtyList);
            }
            if (selfEffectDic != null)
            {
                l1 = new List<StoreEffectType>(selfEffectDic.Values);
            }

            if (function is SCBaseShelfFunctionData)
            {
                (this.function as SCBaseShelfFunctionData).OffShelvesAddProps();
            }

            base.UnSetCase();

            bool isRefStoreCap = false;
            if (l1 != null)
            {
                if (l1.Contains(StoreEffectType.设施_设施个体_最大库存变化))
                {
                    isRefStoreCap = true;
                }
            }
            if (l2 != null)
            {
                // A range effect of the max-stock type triggers only a store capacity refresh. Any
                // other type re-runs the linked facilities' chain: CC bonuses, then for shelves
                // the box bonuses and box values, then RefreshValue.
                if (rEType == StoreEffectType.设施_设施个体_最大库存变化)
                {
                    isRefStoreCap = true;
                }
                else
                {
                    // Each linked entry is cast to StoreInsideCaseEntityData, so range effects
                    // here are expected to link only indoor facilities.
                    foreach (StoreInsideCaseEntityData caseDA in l2)
                    {
                        if (caseDA.IsActivity)
                        {
                            caseDA.RefreshCaseToCaseComboEffect();
                            if (caseDA.IsShelf)
                            {
                                caseDA.RefreshCaseToPropsComboEffect();
                                caseDA.RefreshPropsValue();
                            }
                            caseDA.RefreshValue();
                        }
                    }
                }
            }

            StoreFloorEntityData floorDA = storeMgr.GetStoreFloorEtyData(floorIndex);
            floorDA.RefreshValue();
            // The floor crowd is refreshed when the floor has a theme and CompareFloorTheme
            // returns false after the removal; BuildingCase uses the opposite test.
            if (floorDA.HasTheme() && !floorDA.CompareFloorTheme())
            {
                storeMgr.RefreshFloorCrowd(floorDA);
            }

            if (isRefStoreCap)
            {
                storeMgr.RefreshStoreCapacity();
            }

            // 设施被卸载就清空所有Combo列表
            propsComboList.Clear();
        }
    }
    /// <summary>
    /// On success, linked facilities are refreshed as in UnSetCase. This facility then computes its
    /// own CC and CB bonuses and RefreshValue, and only after that is the floor refreshed, so the
    /// floor reads this facility's current values.
    /// </summary>
    public override bool BuildingCase(float t)
    {
        bool isSuccess = base.BuildingCase(t);
        if (isSuccess)
        {
            bool isRefStoreCap = false;
            if (selfEffectDic != null)
            {
                if (selfEffectDic.ContainsValue(StoreEffectType.设施_设施个体_最大库存变化))
                {
                    isRefStoreCap = true;
                }
            }
            if(rangeEffect != null)
            {
                StoreEffectType rEType = rangeEffect.type;
                List<StoreBaseCaseEntityData> l2 = rangeEffect.caseEffLinkCaseEtyList;

                if (rEType == StoreEffectType.设施_设施个体_最大库存变化)
                {
                    isRefStoreCap = true;
                }
                else
                {
                    foreach (StoreInsideCaseEntityData caseDA in l2)
                    {
                        if (caseDA.IsActivity)
                        {
                            caseDA.RefreshCaseToCaseComboEffect();
                            if (caseDA.IsShelf)
                            {
                                caseDA.RefreshCaseToPropsComboEffect();
                                caseDA.RefreshPropsValue();
                            }
                            caseDA.RefreshValue();
                        }
                    }
                }
            }

            MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
            StoreFloorEntityData floorDA = storeMgr.GetStoreFloorEtyData(floorIndex);
            this.RefreshCaseToCaseComboEffect();
            this.RefreshCaseBlueprintToCaseComboEffect();
            this.RefreshValue();
            floorDA.RefreshValue();
            // The crowd is refreshed here when the floor has a theme and CompareFloorTheme returns
            // true after the build.
            if (floorDA.HasTheme() && floorDA.CompareFloorTheme())
            {
                storeMgr.RefreshFloorCrowd(floorDA);
            }

            if (isRefStoreCap)
            {
                BaseSingle<MyStoreManager>.GetInstance().RefreshStoreCapacity();
            }
        }
        return isSuccess;
    }

    /// <summary>
    /// 获取陈列架的层数 （陈列架的 陈列格层数）
    /// </summary>
    /// <returns></returns>
    public int GetCaseLayer()
    {
        // The two slots of a pair share a layer: caseIndex 0 and 1 give 1, while 4 and 5 give 3.
        return this.caseIndex / 2 + 1;
    }

    /// <summary>
    /// 设施上是否有道具
    /// </summary>
    /// <returns></returns>
    public bool HasProps()
    {
        if (IsShelf)
        {
            foreach (StoreCaseBoxEntityData scbEtyDA in (function as SCBaseShelfFunctionData).boxList)
            {
                if (scbEtyDA.HasProps())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获得已展示道具的的喜爱度均值
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int> GetPropsAud()
    {
        // Averages each visitor type's favour over every box holding props, active or not, using
        // integer division. Boxes with 5 and 8 for a type give 13 / 2 = 6. A type missing from
        // some boxes is still divided by the full count, and the result is null when no box holds
        // props, as on a non-shelf facility.
        if(HasProps())
        {
            Dictionary<int, int> outdic = new Dictionary<int, int>();
            List<StoreCaseBoxEntityData> scbList = (function as SCBaseShelfFunctionData).boxList;
            int propsCount = 0;
            foreach (StoreCaseBoxEntityData scbEtyDA in scbList)
            {
                if (scbEtyDA.HasProps())
                {
                    propsCount++;
                    foreach (var key in scbEtyDA.Audience.Keys)
                    {
                        if(outdic.ContainsKey(key))
                        {
                            outdic[key] = outdic[key] + scbEtyDA.Audience[key];
                        }
                        else
                        {
                            outdic[key] = scbEtyDA.Audience[key];
                        }
                    }
                }
            }
            foreach (var key in new List<int>(outdic.Keys))
            {
                outdic[key] = outdic[key] / propsCount;
            }
            return outdic;
        }
        return null;
    }

    /// <summary>
    /// 获取上架道具的ID
    /// </summary>
    /// <returns></returns>
    public List<int> GetOnSellProps()
    {
        // Returns null when no box holds props; otherwise the list follows box order.
        if (HasProps())
        {
            List<int> outlist = new List<int>();
            // One entry a box, -1 for an empty one: a saved shelf layout is applied box by box.
            foreach (StoreCaseBoxEntityData scbEtyDA in (function as SCBaseShelfFunctionData).boxList)
            {
                outlist.Add(scbEtyDA.propsID);
            }
            return outlist;
        }
        return null;
    }

    /// <summary>
    /// 存档陈列架展示效果
    /// </summary>
    public void SavePropsShelfRegister()
    {
        // Records one entry per box in box order, with -1 for a box without props, and appends it
        // to the game's saved list. Non-shelf facilities do nothing, and saving stops with a
        // message once the list holds 200 layouts.
        if (IsShelf)
        {
            List<PropsShelfRegisterData> psrList = BaseSingle<GameManager>.GetInstance().GetPropsShelfRegisterList();
            if (psrList.Count >= 200)
            {
                DialogUI.ShowDialog(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_57"]);// 最大存档位置不超过200个存档
                return;
            }
            PropsShelfRegisterData psrDA = new PropsShelfRegisterData();
            foreach (StoreCaseBoxEntityData boxDA in (function as SCBaseShelfFunctionData).boxList)
            {
                if (boxDA.HasProps())
                {
                    psrDA.propsList.Add(boxDA.propsID);
                }
                else
                {
                    psrDA.propsList.Add(-1);
                }
            }
            while (psrDA.propsList.Count < 3)   // 最少可以存档3个位置的信息
            {
                psrDA.propsList.Add(-1);
            }
            psrList.Add(psrDA);

            DialogUI.ShowDialog(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_58"]);// 已为店铺添加一个新的陈列方案
        }
    }

    /// <summary>
    /// 读取陈列架展示效果
    /// </summary>
    /// <param name="psrDA"></param>
    public void SetPropsShelfRegister(PropsShelfRegisterData psrDA)
    {
        // Applies a saved layout box by box: each box is first emptied, and then the saved prop is
        // placed if the entry is not -1. psrDA.propsList is read for every box, so it needs at
        // least as many entries as this shelf has boxes.
        if (IsShelf)
        {
            List<StoreCaseBoxEntityData> boxList = (function as SCBaseShelfFunctionData).boxList;
            MyStoreManager mshMgr = BaseSingle<MyStoreManager>.GetInstance();
            GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
            StoreCaseBoxEntityData boxDA;

            for (int i = 0; i < boxList.Count; i ++)
            {
                boxDA = boxList[i];
                if (boxDA.HasProps())
                {
                    // emptyCaseBoxList is kept in step with the boxes: a box's itemUI leaves the
                    // list when its prop is removed and joins it when a prop is placed.
                    mshMgr.emptyCaseBoxList.Remove(boxDA.itemUI);
                    boxDA.spiDA.OffShelves();
                    boxDA.UnSetProps();
                }
                
                int propsID = psrDA.propsList[i];
                if(propsID != -1)
                {
                    StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(propsID);
                    // A prop already shown elsewhere is taken off its old box first, so each prop
                    // ends up in one box only. If the layout lists a prop twice, the later box
                    // keeps it.
                    if (spiDA.IsOnSell)
                    {
                        StoreCaseBoxEntityData bacla = mshMgr.GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
                        bacla.UnSetProps();
                        mshMgr.emptyCaseBoxList.Remove(bacla.itemUI);
                    }
                    spiDA.OnShelves(boxDA);
                    boxDA.SetProps(spiDA);
                    mshMgr.emptyCaseBoxList.Add(boxDA.itemUI);
                }
            }

            // One event is sent after all boxes have changed, and then the manager recomputes the
            // prop combos for this slot.
            BaseSingle<EventManager>.GetInstance().Send("STORE_CASE_PROPS_CHANGE");
            mshMgr.RefreshPropsToPropsComboEffect(floorIndex, caseIndex);
        }
    }

    public override bool AddCaseMod(int id)
    {
        // Refreshes run only when the blueprint is accepted and the facility is active. A
        // max-stock blueprint triggers a store capacity refresh; any other goes through the
        // manager's blueprint effect refresh. The two removal methods below do the same without
        // the IsActivity check.
        if (base.AddCaseMod(id))
        {
            if (IsActivity)
            {
                CaseBlueprintVO cbpvo = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(id);
                if (cbpvo.effect.type == StoreEffectType.设计图_设施_最大库存变化)
                {
                    BaseSingle<MyStoreManager>.GetInstance().RefreshStoreCapacity();
                }
                else
                {
                    BaseSingle<MyStoreManager>.GetInstance().RefreshCaseBlueprintToCaseEffect(this);
                }
            }
            return true;
        }
        return false;
    }

    public override bool RemoveCaseModAtId(int id)
    {
        if (base.RemoveCaseModAtId(id))
        {
            CaseBlueprintVO cbpvo = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(id);
            if (cbpvo.effect.type == StoreEffectType.设计图_设施_最大库存变化)
            {
                BaseSingle<MyStoreManager>.GetInstance().RefreshStoreCapacity();
            }
            else
            {
                BaseSingle<MyStoreManager>.GetInstance().RefreshCaseBlueprintToCaseEffect(this);
            }
            return true;
        }
        return false;
    }

    public override int RemoveCaseModAtIndex(int index)
    {
        int rid = base.RemoveCaseModAtIndex(index);
        // The base returns -1 when nothing was removed; otherwise the removed blueprint ID chooses
        // which refresh runs.
        if (rid != -1)
        {
            CaseBlueprintVO cbpvo = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(rid);
            if (cbpvo.effect.type == StoreEffectType.设计图_设施_最大库存变化)
            {
                BaseSingle<MyStoreManager>.GetInstance().RefreshStoreCapacity();
            }
            else
            {
                BaseSingle<MyStoreManager>.GetInstance().RefreshCaseBlueprintToCaseEffect(this);
            }
        }
        return rid;
    }
}
