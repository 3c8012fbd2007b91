/*
 * Tests one audience share on a floor against a percentage threshold. EncodeString reads floor,
 * audience type, percent value and comparison type. MatchCondition needs a floor: it scales that
 * floor's stored fraction to a whole percent before comparing. GetConditionInfo shows the audience
 * title and threshold.
 */
using System;
using UnityEngine;

/// <summary>
/// 营销条件
/// </summary>
public class VisitorConditionData_506 : VisitorConditionData
{
    /// <summary>
    ///     营销类型
    /// </summary>
    private int visitorType;
    /// <summary>
    ///     百分比值
    /// </summary>
    private int value;

    private ConditionCompareType compareType;

    /// <summary>
    /// Format is "floor_type^value^compare"; value is a whole percent, such as 30.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        visitorType = int.Parse(arr[0]);
        value = int.Parse(arr[1]);
        compareType = (ConditionCompareType)int.Parse(arr[2]);
    }

    /// <summary>
    /// A null floor always fails, so this condition cannot pass store-wide. The share is multiplied
    /// by 100 and rounded, so 0.347 becomes 35 before it is compared with value. visitorType must
    /// be a key of AudProDic.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        if (sfEtyDA == null)
        {
            return false;
        }
        int tCount = Mathf.RoundToInt(sfEtyDA.AudProDic[visitorType] * 100);
        return CompareValue(tCount, value, compareType);
    }

    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_23"];
        if (floorIndex == -1)
        {
            str = str.Replace(
                "[floorIndex]",
                BaseSingle<ConfigManager>
                    .GetInstance()
                    .gameTextDic["28_15"]);
        }
        else if (floorIndex == 0)
        {
            str = str.Replace(
                "[floorIndex]",
                BaseSingle<ConfigManager>
                    .GetInstance()
                    .gameTextDic["28_16"]);
        }
        else if (floorIndex == 1)
        {
            str = str.Replace("[floorIndex]", "");
        }
        // The audience name comes from game title 50 + visitorType, so type 3 reads title 53.
        str = str.Replace(
                "[visitorType]",
                BaseSingle<ConfigManager>
                    .GetInstance()
                    .GetGameTitleVO(50 + visitorType)
                    .name);
        str = str.Replace("[compareType]", CompareString(compareType));
        str = str.Replace("[value]", "" + value);
        return str;
    }
}
