/*
 * Counts placed, active display cases, optionally of one case level, and compares that count with
 * a configured target. EncodeString reads the floor, level, target and comparison type.
 * MatchCondition counts either across all store floors or on the one floor it is given, then hands
 * the count to the shared CompareValue helper. GetConditionInfo fills a text template from the
 * same fields.
 */
using System;
using UnityEngine;

/// <summary>
/// 摆放陈列柜
/// </summary>
public class VisitorConditionData_502 : VisitorConditionData
{
    /// <summary>
    ///     陈列柜等级 -1代表不限等级
    /// </summary>
    private int level;

    /// <summary>
    /// Target number of matching cases that the actual count is compared against.
    /// </summary>
    private int count;

    private ConditionCompareType compareType;

    /// <summary>
    /// Format is "floor_level^count^compare", for example "0_-1^3^1" for any level with a target of
    /// 3. The second '_' part must hold at least three '^' parts.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        level = int.Parse(arr[0]);
        count = int.Parse(arr[1]);
        compareType = (ConditionCompareType)int.Parse(arr[2]);
    }

    /// <summary>
    /// With no floor given, every floor that is not building is scanned; otherwise only the given
    /// floor, and a building floor counts 0. For example, level -1 with two open floors holding 2
    /// active cases each gives tCount 4, which is then compared with count. floorIndex itself is
    /// not read here.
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
            for (int j = 0; j < listFloor.Count; ++j)
            {
                sfEtyDA = listFloor[j];
                if (!sfEtyDA.IsBuilding)
                {
                    foreach (var item in sfEtyDA.caseEtyList)
                    {
                        if (item.IsActivity)
                        {
                            if (level == -1 || level == item.sciDA.caseVO.level)
                            {
                                tCount++;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (!sfEtyDA.IsBuilding)
            {
                foreach (var item in sfEtyDA.caseEtyList)
                {
                    if (item.IsActivity)
                    {
                        if (level == -1 || level == item.sciDA.caseVO.level)
                        {
                            tCount++;
                        }
                    }
                }
            }
        }
        return CompareValue(tCount, count, compareType);
    }

    /// <summary>
    /// [caseLevel] is emptied for level -1; otherwise it becomes the name of game title 80 + level,
    /// so level 2 reads title 82.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_19"];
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
        if (level == -1)
        {
            str = str.Replace("[caseLevel]", "");
        }
        else
        {
            str = str.Replace(
                "[caseLevel]",
                BaseSingle<ConfigManager>
                    .GetInstance()
                    .GetGameTitleVO(80 + level)
                    .name);
        }
        str = str.Replace("[compareType]", CompareString(compareType));
        str = str.Replace("[count]", "" + count);
        return str;
    }
}
