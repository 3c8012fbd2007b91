/*
 * Checks that listed store items are not on sale, either anywhere or on the floor being tested.
 * EncodeString reads floor, item ids and logic code. MatchCondition compares each id's sale state
 * in the store props dictionary with the passed floor's index. GetConditionInfo lists the item
 * names in a text template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物品下架
/// </summary>
public class VisitorConditionData_514 : VisitorConditionData
{
    /// <summary>
    ///     物品
    /// </summary>
    private List<int> propsList;

    /// <summary>
    /// With 与 every listed item must be off sale; any other value means one off-sale item is
    /// enough.
    /// </summary>
    private ConditionLogicType logicType;

    /// <summary>
    /// Same layout as the on-sale condition: "floor_id^id^..._logic". The logic code is read from
    /// arr[2] before arr is reused.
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
    /// For floorIndex -1 "on sale" means on sale anywhere. Otherwise it means sold on sfEtyDA's
    /// floor, so a floor must be passed then. Ids missing from the dictionary count as off sale.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        Dictionary<int, StorePropsInfoData> spiDataDic =
            BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
        StorePropsInfoData spiDA;
        // Example with floorIndex 2 and a floor whose index is 2: item A is sold on floor 2 and
        // item B on floor 3. This path fails at A, while the any-of path passes at B.
        if (logicType == ConditionLogicType.与)
        {
            foreach (int prosID in propsList)
            {
                if (spiDataDic.TryGetValue(prosID, out spiDA))
                {
                    if (spiDA.IsOnSell)
                    {
                        if (floorIndex == -1 ||
                            spiDA.SellFloorIndex == sfEtyDA.floorIndex)
                        {
                            return false;
                        }
                    }
                }
            }
            // Reached when no listed item is on sale in scope, including an empty list.
            return true;
        }

        // OR: passes on the first listed item that is unknown or is off sale. For floorIndex -1 any
        // floor counts; otherwise only the given floor.
        foreach (int prosID in propsList)
        {
            if (spiDataDic.TryGetValue(prosID, out spiDA))
            {
                // Off sale is the AND branch's test turned round: not on sale here (anywhere for -1).
                if (!spiDA.IsOnSell || (floorIndex != -1 && spiDA.SellFloorIndex != sfEtyDA.floorIndex))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        // Only reached when every listed item is on sale in scope, or when the list is empty.
        return false;
    }

    /// <summary>
    /// The template at key "28_31" gets the floor placeholder for -1, 0 and 1, then the
    /// comma-separated item names. The any-of suffix is added for 或, and a full stop ends the text.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_31"];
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
