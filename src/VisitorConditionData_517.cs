/*
 * Counts the goods slots on a floor whose Heat passes a heat comparison, then compares that number
 * with a target. EncodeString reads heat, heat comparison, count and count comparison.
 * MatchCondition applies CompareValue to each box and then to the total, mirroring the price
 * condition.
 */
using System;
using UnityEngine;

/// <summary>
/// 道具热度
/// </summary>
public class VisitorConditionData_517 : VisitorConditionData
{
    private int heat;

    private ConditionCompareType heatCompareType;

    private int count;

    private ConditionCompareType compareType;

    /// <summary>
    /// Format is "floor_heat^heatCompare^count^compare"; four '^' fields are required after the
    /// floor.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        heat = int.Parse(arr[0]);
        heatCompareType = (ConditionCompareType)int.Parse(arr[1]);
        count = int.Parse(arr[2]);
        compareType = (ConditionCompareType)int.Parse(arr[3]);
    }

    /// <summary>
    /// A null floor always fails, and a building floor counts 0. Only active boxes on active shelf
    /// cases are tested. If heatCompareType accepts heat of at least 50, boxes at 30, 50 and 70
    /// give tCount 2, which is then compared with count.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        int tCount = 0;
        if (sfEtyDA == null)
        {
            return false;
        }
        else
        {
            if (!sfEtyDA.IsBuilding)
            {
                foreach (var item in sfEtyDA.caseEtyList)
                {
                    if (item.IsActivity && item.IsShelf)
                    {
                        foreach (var box in (item.function as
                            SCBaseShelfFunctionData).boxList)
                        {
                            if (box.IsActivity &&
                                CompareValue(box.Heat, heat,
                                heatCompareType))
                            {
                                tCount++;
                            }
                        }
                    }
                }
            }
        }
        return CompareValue(tCount, count, compareType);
    }

    /// <summary>
    /// The floor placeholder is filled only for -1, 0 and 1. Heat, both comparison words and count
    /// are then substituted separately.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_34"];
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
        str = str.Replace("[heat]", "" + heat);
        str = str.Replace("[heatCompareType]", CompareString(heatCompareType));
        str = str.Replace("[compareType]", CompareString(compareType));
        str = str.Replace("[count]", "" + count);
        return str;
    }
}
