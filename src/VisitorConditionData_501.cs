/*
 * Checks whether listed store items are on sale, for a visitor condition read from a config
 * string. EncodeString fills the inherited floorIndex, the item id list and the logic type.
 * MatchCondition then checks those ids against the game's store props dictionary, and
 * GetConditionInfo builds display text from the same fields. EncodeString must run before the
 * other two, since both read the list it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 部分物品出售中
/// </summary>
public class VisitorConditionData_501 : VisitorConditionData
{
    /// <summary>
    ///     物品
    /// </summary>
    private List<int> propsList;

    /// <summary>
    /// Chooses between all-of matching (与) and any-of matching. Any value other than 与 takes the
    /// any-of path in MatchCondition.
    /// </summary>
    private ConditionLogicType logicType;

    /// <summary>
    /// Expects three '_' parts: floor, '^'-separated item ids, logic code. For example
    /// "0_101^102_1" gives floorIndex 0 and ids [101, 102]. The logic code is read from arr[2]
    /// before arr is reused for the id split, so this order matters.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        logicType = (ConditionLogicType)int.Parse(arr[2]);
        arr = arr[1].Split('^');
        propsList = new List<int>();
        for (int i = 0; i < arr.Length; ++i)
        {
            propsList.Add(int.Parse(arr[i]));
        }
    }

    /// <summary>
    /// Neither the floor argument nor the visitor is read; every check goes through the store props
    /// dictionary. With floorIndex 0 an item must also be sold on floor 0, while other floorIndex
    /// values accept any floor. An id missing from the dictionary fails the all-of path and is
    /// skipped on the any-of path.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        Dictionary<int, StorePropsInfoData> spiDataDic =
            BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
        StorePropsInfoData spiDA;
        if (logicType == ConditionLogicType.与)
        {
            foreach (int prosID in propsList)
            {
                if (!spiDataDic.TryGetValue(prosID, out spiDA))
                {
                    return false;
                }
                if (!spiDA.IsOnSell)
                {
                    return false;
                }
                if (floorIndex == 0 && spiDA.SellFloorIndex != 0)
                {
                    return false;
                }
            }
            // Reached only if every id passed, so an empty list gives true here but false on the
            // any-of path below.
            return true;
        }

        foreach (int prosID in propsList)
        {
            if (spiDataDic.TryGetValue(prosID, out spiDA))
            {
                if (spiDA.IsOnSell)
                {
                    if (floorIndex == 0)
                    {
                        if (spiDA.SellFloorIndex == 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public override string GetConditionInfo()
    {
        // Fills [floorIndex] only for -1, 0 and 1; any other value leaves the placeholder in the
        // text. Item names follow, separated by commas, then the any-of suffix text and a closing
        // full stop.
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_17"];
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
        for (int i = 0; i < propsList.Count; ++i)
        {
            str += BaseSingle<ConfigManager>
                .GetInstance()
                .GetPropsVO(propsList[i])
                .ColorName;
            if (i != propsList.Count - 1)
            {
                str += ",";
            }
        }
        if (logicType == ConditionLogicType.或)
        {
            str += BaseSingle<ConfigManager>
                .GetInstance()
                .gameTextDic["28_18"];
        }
        str += "。";
        return str;
    }
}
