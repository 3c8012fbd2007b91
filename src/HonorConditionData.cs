/*
 * Condition types 1 to 499 form the honor family, and each is built by reflection as the class
 * named HonorConditionData_ plus the type number. Both shown subclasses read their parameter in
 * EncodeString and subscribe to the honor-count change event in RegisterCondition, checking
 * straight away. They re-check on every event through ReachCondition, which fires onReachCondition
 * only once MatchCondition holds. UnRegisterCondition removes the same handler, so it pairs with
 * an earlier registration of the same instance.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class HonorConditionData : DynamicConditionData
{
    public static BaseConditionData GetConditionData(StoreConditionType type)
    {
        // Assembly.CreateInstance returns null when no class of that name exists in the executing
        // assembly, so a number in the 1 to 499 range without a matching class yields null here.
        return System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("HonorConditionData_" + (int)type) as BaseConditionData;
    }

    public static bool IsConditionData(int type)
    {
        if (type >= 1 && type <= 499)
        {
            return true;
        }
        return false;
    }
}

public class HonorConditionData_1 : HonorConditionData
{
    private int count;

    /// <summary>
    /// The parameter is a plain required count: "10" means at least ten honors must be unlocked.
    /// </summary>
    public override void EncodeString(string str)
    {
        this.count = int.Parse(str);
        //参数为0时，表示达成所有称号
        if (count == 0)
        {
            // The target becomes one less than the number of configured honors, so with 21 entries
            // in honorDic it becomes 20.
            count = BaseSingle<ConfigManager>.GetInstance().honorDic.Count - 1;
        }
    }

    public override void RegisterCondition()
    {
        BaseSingle<EventManager>.GetInstance().AddListener("GAME_HONOR_COUNT_CHANGE", OnTriggerConditionHandle);
        ReachCondition();
    }

    public override void UnRegisterCondition()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("GAME_HONOR_COUNT_CHANGE", OnTriggerConditionHandle);
    }
    /// <summary>
    /// 执行
    /// </summary>
    private void OnTriggerConditionHandle(EventData e)
    {
        ReachCondition();
    }

    public override bool MatchCondition()
    {
        return BaseSingle<GlobalDataManager>.GetInstance().UnLockHonorList.Count >= count;
    }
}

/// <summary>
/// 达成某个称号
/// 条件参数：称号ID，称号ID，....称号ID
/// </summary>
public class HonorConditionData_2 : HonorConditionData
{
    private List<int> idList;

    public override void EncodeString(string str)
    {
        // Ids are separated by '^' because the enclosing "type,parameter" string already uses
        // commas. For example, "5^7" gives the list [5, 7].
        var strList = str.Split('^');
        idList = new List<int>();
        foreach (var strVal in strList)
        {
            idList.Add(int.Parse(strVal));
        }
    }

    public override void RegisterCondition()
    {
        // Like type 1, this checks at registration so an already-met condition fires at once.
        BaseSingle<EventManager>.GetInstance().AddListener("GAME_HONOR_COUNT_CHANGE", OnTriggerConditionHandle);
        ReachCondition();
    }

    public override void UnRegisterCondition()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("GAME_HONOR_COUNT_CHANGE", OnTriggerConditionHandle);
    }
    /// <summary>
    /// 执行
    /// </summary>
    private void OnTriggerConditionHandle(EventData e)
    {
        ReachCondition();
    }

    public override bool MatchCondition()
    {
        List<int> honorList = BaseSingle<GlobalDataManager>.GetInstance().UnLockHonorList;
        // Returns false at the first listed id that is not yet unlocked, so every listed id must
        // be present.
        foreach (var id in idList)
        {
            if (honorList.Contains(id) == false)
                return false;
        }
        return true;
    }
}
