/*
 * Holds the saved and runtime state of one facility slot on a store floor: its position, build
 * countdown, installed blueprints, and the effects it carries or receives. SetCase attaches a
 * facility config. It builds the facility's own effects, plus a range effect that it pushes into
 * the takeEffectList of each linked facility. UnSetCase reverses this by removing the range effect
 * from those same lists, and it may return blueprints to the office. Because other instances write
 * into takeEffectList, effects must be removed from it before they are cleaned up. DecodeJson,
 * EncodeJson and EncodeDic round-trip only the position, build time and blueprint ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class StoreBaseCaseEntityData : BaseVO
{
    #region 静态数据

    /// <summary>
    /// 楼层序号
    /// </summary>
    public int floorIndex;

    /// <summary>
    /// 设施在该楼层的序号
    /// </summary>
    public int caseIndex;

    /// <summary>
    /// 建造倒计时
    /// </summary>
    public float buildTime;

    /// <summary>
    /// 当前该设施装备图纸的id列表
    /// </summary>
    public List<int> modList;

    /// <summary>
    /// 通知设施数据发生变化
    /// </summary>
    protected EventDispatcher<EventData> onCaseChangeDispatcher;

    /// <summary>
    /// 设施配置文件
    /// </summary>
    public StoreCaseInfoData sciDA;
    /// <summary>
    /// 自身功能效果
    /// </summary>
    public BaseStoreCaseFunctionData function;
    /// <summary>
    /// 自身效果
    /// </summary>
    public Dictionary<BaseEffectData, StoreEffectType> selfEffectDic;
    /// <summary>
    /// 影响范围的效果
    /// </summary>
    public CaseRangeEffectData rangeEffect;
    /// <summary>
    /// 卸下的数据一定要在外部集合中清除 再main线程中卸下，主线程中没有卸下 才去卸下
    /// <param name="takeEffectList">生效列表</param>
    /// </summary>
    public List<BaseEffectData> takeEffectList;
    /// <summary>
    /// 图纸集合
    /// </summary>
    public List<CaseBlueprintVO> modVOList;
    #endregion
    /// <summary>
    /// Creates the four collections up front, because InitEntityData, UnSetCase, AddCaseMod and the
    /// mod getters use them without null checks.
    /// </summary>
    public StoreBaseCaseEntityData()
    {
        selfEffectDic = new Dictionary<BaseEffectData, StoreEffectType>();
        takeEffectList = new List<BaseEffectData>();
        modList=new List<int>();
        modVOList = new List<CaseBlueprintVO>();
    }
    /// <summary>
    /// Final teardown: unlike InitEntityData, this nulls the collections and the dispatcher. After
    /// it runs, InitEntityData, SetCase and the mod methods would meet null collections. Self
    /// effects are cleaned up here, but the range effect is not taken out of other facilities'
    /// takeEffectList.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        if (function != null)
        {
            function.CleanUp();
            function = null;
        }
        if (rangeEffect != null)
        {
            rangeEffect.CleanUp();
            rangeEffect = null;
        }
        if (selfEffectDic != null)
        {
            foreach (var item in selfEffectDic.Keys)
            {
                item.CleanUp();
            }
            selfEffectDic.Clear();
            selfEffectDic = null;
        }
        if (takeEffectList != null)
        {
            takeEffectList.Clear();
            takeEffectList = null;
        }
        if (onCaseChangeDispatcher != null)
        {
            onCaseChangeDispatcher.CleanUp();
            onCaseChangeDispatcher = null;
        }
        if (modList != null)
        {
            modList.Clear();
            modList = null;
        }
        if (modVOList != null)
        {
            modVOList.Clear();
            modVOList = null;
        }
        sciDA = null;
    }
    /// <summary>
    /// 通知设施数据发生变化
    /// </summary>
    public EventDispatcher<EventData> OnCaseChange
    {
        get
        {
            // The dispatcher is created lazily on first read. Internal dispatch code checks the
            // field directly, so nothing is sent until something has asked for OnCaseChange.
            if (onCaseChangeDispatcher == null)
            {
                onCaseChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onCaseChangeDispatcher;
        }
    }
    /// <summary>
    /// 是否正在建造中
    /// </summary>
    public bool IsBuilding
    {
        get
        {
            // Any positive countdown counts as building; BuildingCase clamps the value to 0 once
            // the countdown has passed.
            return buildTime > 0;
        }
    }
    /// <summary>
    /// 是否建造并且生效
    /// </summary>
    public bool IsActivity
    {
        get
        {
            // A facility whose config is set but which is still building is not active.
            // StoreCaseBoxEntityData.RefreshCaseToPropsComboEffect skips range effects whose host
            // fails this check.
            return HasCase() && !IsBuilding;
        }
    }
    /// <summary>
    /// 基础维护费
    /// </summary>
    public int Maintain
    {
        get
        {
            int baseM = sciDA.caseVO.maintain;
            float _rateValue = 0;
            int _value = 0;
            // Both accumulators start at zero and are passed by ref, so the manager's contribution
            // is a flat value plus a fractional rate applied to the base.
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get设施维护费变化(this.sciDA, ref _value, ref _rateValue);
            _value += ModMaintain;//计算图纸维护费
            // Example: base 100, rate 0.2, manager value 5 and blueprint upkeep 10 give
            // (int)(100*1.2)+15 = 135. Mathf.Max keeps the result at 1 or more even when negative
            // modifiers push it lower.
            int val = (int)(baseM * (1 + _rateValue)) + _value;
            return Mathf.Max(val, 1);
        }
    }
    /// <summary>
    /// 计算图纸修改的维护费
    /// </summary>
    public int ModMaintain
    {
        get
        {
            GameManager gameM = BaseSingle<GameManager>.GetInstance();
            var type = StoreEffectType.发展路线_免除图纸维护费;
            // When the game pref named after this development-route effect is set, blueprint
            // upkeep is waived entirely.
            if (gameM.HasGamePrefs(type.ToString()))
            {
                return 0;//免除图纸维护费
            }
            int value = 0;
            // The sum is read from modVOList, so it is correct only while modVOList matches
            // modList entry for entry.
            foreach (var item in modVOList)
            {
                value += item.maintain;
            }
            return value;
        }
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public virtual void InitEntityData()
    {
        // Resets the slot for reuse while keeping the collection objects; the dispatcher loses its
        // listeners but is not discarded.
        if ( onCaseChangeDispatcher != null)
        {
            onCaseChangeDispatcher.RemoveAllListener();
        }
        sciDA = null;

        if (function != null)
        {
            function.CleanUp();
            function = null;
        }
        if (rangeEffect != null)
        {
            rangeEffect.CleanUp();
            rangeEffect = null;
        }
        // Own effects are taken out of takeEffectList before they are cleaned up. The list is then
        // cleared completely, which also drops range effects pushed in by other facilities.
        foreach (var item in selfEffectDic.Keys)
        {
            takeEffectList.Remove(item);
            item.CleanUp();
        }
        selfEffectDic.Clear();
        takeEffectList.Clear();
        modList.Clear();
        modVOList.Clear();
    }
    /// <summary>
    /// 初始化每日调整，用于游戏中
    /// </summary>
    public virtual void InitOneDayValue()
    {

    }
    /// <summary>
    /// 是否有设施数据
    /// </summary>
    /// <returns></returns>
    public bool HasCase()
    {
        // sciDA is the sole marker of occupancy. SetCase sets it, while UnSetCase, InitEntityData
        // and CleanUp set it to null.
        return sciDA != null;
    }
    /// <summary>
    /// 放置建筑
    /// </summary>
    public virtual void SetCase(StoreCaseInfoData _sciDA)
    {
        sciDA = _sciDA;
        string value = sciDA.caseVO.rangeEff;
        // A config value of "0" means the facility has no range effect.
        if (value != "0")
        {
            rangeEffect = new CaseRangeEffectData();
            rangeEffect.EncodeEffectValue(value);
            // EncodeRange receives this instance and fills caseEffLinkCaseEtyList. Each listed
            // facility then gets the same rangeEffect object, so UnSetCase can later remove it by
            // reference.
            rangeEffect.EncodeRange(this);
            //被影响的设施添加被什么影响
            foreach (var item in rangeEffect.caseEffLinkCaseEtyList)
            {
                item.takeEffectList.Add(rangeEffect);
            }
        }
        value = sciDA.caseVO.effect;
        if (value != "0")
        {
            selfEffectDic.Clear();
            // Own effects are '|'-separated entries. Each parsed effect is stored in selfEffectDic
            // with its type as the value, and is also added to this facility's takeEffectList.
            List<string> strList = new List<string>(value.Split('|'));
            BaseEffectData effect;
            foreach (string s in strList)
            {
                effect = new BaseEffectData();
                effect.EncodeEffectValue(s);
                selfEffectDic.Add(effect, effect.type);
                takeEffectList.Add(effect);
            }
        }
        // The function data is chosen by the config's facility type.
        function = BaseStoreCaseFunctionData.GetStoreCaseFunction(sciDA.caseVO.type);
    }
    /// <summary>
    /// 拆除建筑
    /// </summary>
    public virtual void UnSetCase()
    {
        // Does nothing when no facility is set.
        if (HasCase())
        {
            sciDA = null;
            if (function != null)
            {
                function.CleanUp();
                function = null;
            }
            if (rangeEffect != null)
            {
                //取消影响的设施移除掉正在影响的范围影响
                foreach (var item in rangeEffect.caseEffLinkCaseEtyList)
                {
                    // Removal is by object reference, which matches the single rangeEffect
                    // instance that SetCase added to each linked facility.
                    item.takeEffectList.Remove(rangeEffect);
                }
                rangeEffect.CleanUp();
                rangeEffect = null;
            }
            foreach (var item in selfEffectDic.Keys)
            {
                takeEffectList.Remove(item);
                item.CleanUp();
            }
            selfEffectDic.Clear();
            if (modList.Count > 0)
            {
                GameManager gameM = BaseSingle<GameManager>.GetInstance();
                OfficeManager officeM = BaseSingle<OfficeManager>.GetInstance();
                var type = StoreEffectType.发展路线_机率回收拆除图纸;
                // Random.Range with int arguments returns 0 to 99, so a recoveryCaseBlueprintRate
                // of 30 succeeds on 30 of the 100 values. On success, every installed blueprint id
                // is returned with count 1; on failure, none are.
                if (gameM.HasGamePrefs(type.ToString()) &&
                UnityEngine.Random.Range(0, 100) < gameM.StoreTalent.recoveryCaseBlueprintRate)
                {
                    //开启回收机制
                    foreach (var item in modList)
                    {
                        officeM.AddCaseBlueprint(item, 1);
                    }
                }
                // The blueprints are cleared whether or not the recovery roll succeeded.
                modList.Clear();
                modVOList.Clear();
            }

            // Dispatch is the last step, so listeners see the slot already emptied; nothing is
            // sent if OnCaseChange was never read.
            if (onCaseChangeDispatcher != null)
            {
                //拆除时告诉选择该物品的ui关闭
                onCaseChangeDispatcher.Dispatcher(null);
            }
        }
    }
    /// <summary>
    /// 正在建造
    /// </summary>
    /// <returns></returns>
    public virtual bool BuildingCase(float t)
    {
        // Subtracts the frame time and returns true once the countdown reaches or passes zero.
        // Example: 0.5 left and t = 0.8 gives -0.3, which is clamped to 0 and returns true. Later
        // calls also return true, since 0 - t ≤ 0.
        buildTime -= t;
        if (buildTime <= 0)
        {
            buildTime = 0;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获得商店作用类型
    /// </summary>
    /// <returns></returns>
    public StoreCaseFunctionType GetCaseFunctionType()
    {
        if (function != null)
        {
            return function.SCType;
        }
        // With no function data set, as on an empty slot, the type is unkonw.
        return StoreCaseFunctionType.unkonw;
    }
    /// <summary>
    /// 获得影响其他范围的设施效果
    /// </summary>
    /// <returns></returns>
    public StoreEffectType GetRangeEffectType()
    {
        if (rangeEffect != null)
        {
            return rangeEffect.type;
        }
        // unkonw is returned when the config had no range effect.
        return StoreEffectType.unkonw;
    }
    /// <summary>
    /// 是否自带某种效果
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool HaseSelfEffect(StoreEffectType type)
    {
        if (selfEffectDic != null)
        {
            // The match is by effect type, which is stored as the dictionary value, so this scans
            // every entry.
            return selfEffectDic.ContainsValue(type);
        }
        return false;
    }
    /// <summary>
    /// 尝试获得自带的效果
    /// </summary>
    /// <param name="type"></param>
    /// <param name="effect"></param>
    /// <returns></returns>
    public bool TryGetSelfEffectData(StoreEffectType type, out BaseEffectData effect)
    {
        effect = null;
        if (selfEffectDic != null)
        {
            // Returns the first key of the requested type in dictionary enumeration order.
            foreach (var item in selfEffectDic.Keys)
            {
                if (item.type == type)
                {
                    effect = item;
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 尝试获得影响的数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="effect"></param>
    /// <returns></returns>
    public bool TryGetTakeEffectData(StoreEffectType type, out BaseEffectData effect)
    {
        effect = null;
        // Searches both this facility's own effects and range effects received from other
        // facilities, and returns the first match in insertion order.
        foreach (var item in takeEffectList)
        {
            if (item.type == type)
            {
                effect = item;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获得已安装图纸数量
    /// </summary>
    /// <returns></returns>
    public int GetCaseModCount()
    {
        return modList.Count;
    }
    /// <summary>
    /// 装配图纸
    /// </summary>
    /// <returns></returns>
    public virtual bool AddCaseMod(int id)
    {
        // Reads sciDA, so a facility must be set first. The same id may be added more than once.
        // Example: with blueprintSlot 2 and two ids installed, the call returns false.
        if (modList.Count < sciDA.caseVO.blueprintSlot)
        {
            var vo = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(id);
            modList.Add(id);
            modVOList.Add(vo);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 从装配好的图纸中卸下
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public virtual bool RemoveCaseModAtId(int id)
    {
        // Removes only the first occurrence of the id, together with the entry at the same index
        // in modVOList, so the two lists stay aligned.
        int index = modList.IndexOf(id);
        if (index != -1)
        {
            modList.RemoveAt(index);
            modVOList.RemoveAt(index);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 通过下表卸下图纸
    /// </summary>
    /// <param name="index"></param>
    public virtual int RemoveCaseModAtIndex(int index)
    {
        int id = -1;
        // An index at or beyond Count leaves both lists unchanged and returns -1.
        if (index < modList.Count)
        {
            id = modList[index];
            modList.RemoveAt(index);
            modVOList.RemoveAt(index);
        }
        return id;
    }
    public override string DecodeJson()
    {
        // Only these four fields are saved. modList is nested as its own JSON string inside a
        // string value, which EncodeDic parses back with EncodeJsonIntList.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("floorIndex", floorIndex.ToString());
        dic.Add("caseIndex", caseIndex.ToString());
        dic.Add("buildTime", buildTime.ToString());
        dic.Add("modList", JsonMapper.ToJson(modList));
        return JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(dic);
    }

    public override void EncodeDic(Dictionary<string, string> data)
    {
        // A missing key throws KeyNotFoundException, and an unparsable number throws
        // FormatException.
        floorIndex = int.Parse(data["floorIndex"]);
        caseIndex = int.Parse(data["caseIndex"]);
        buildTime = float.Parse(data["buildTime"]);
        modList = GameDataUtility.EncodeJsonIntList(data["modList"]);
        // modVOList is appended to, not cleared, so it lines up with modList only when it starts
        // empty, as it does after construction.
        foreach (var item in modList)
        {
            modVOList.Add(BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(item));
        }
    }
}
