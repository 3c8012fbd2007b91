/*
 * Compares a combo count with a configured target. EncodeString reads floor, target and comparison
 * type. MatchCondition sums ComboCount across the store or takes one floor's value, and passes it
 * to CompareValue. GetConditionInfo fills the matching text template.
 */
using System;
using UnityEngine;

/// <summary>
/// 道具连击
/// </summary>
public class VisitorConditionData_504 : VisitorConditionData
{
    private int count;

    private ConditionCompareType compareType;

    public override void EncodeString(string str)
    {
        // Format is "floor_count^compare", for example "1_5^0"; the second part needs two '^'
        // fields.
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        count = int.Parse(arr[0]);
        compareType = (ConditionCompareType)int.Parse(arr[1]);
    }

    /// <summary>
    /// Without a floor, the combo counts of all non-building floors are summed, so floors at 3 and
    /// 5 give 8. A given floor's ComboCount is used even while that floor is building.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        int tCount = 0;
        if (sfEtyDA == null)
        {
            var listFloor = BaseSingle<GameManager>
                .GetInstance()
                .GetStoreFloorEtyList();
            for (int i = 0; i < listFloor.Count; ++i)
            {
                sfEtyDA = listFloor[i];
                if (!sfEtyDA.IsBuilding)
                {
                    tCount += sfEtyDA.ComboCount;
                }
            }
        }
        else
        {
            tCount = sfEtyDA.ComboCount;
        }
        return CompareValue(tCount, count, compareType);
    }

    /// <summary>
    /// The floor placeholder is filled only for floorIndex -1, 0 or 1. The comparison word and the
    /// target count follow.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_21"];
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
        str = str.Replace("[compareType]", CompareString(compareType));
        str = str.Replace("[count]", "" + count);
        return str;
    }
}
