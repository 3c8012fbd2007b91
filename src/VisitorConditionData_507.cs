/*
 * Counts the distinct suppliers of items currently on sale and compares that count with a target.
 * Store-wide, MatchCondition reads every store props entry. For one floor, it walks active shelf
 * cases and their active boxes. Both paths collect supplier ids into one list, and
 * GetConditionInfo shows the comparison and target.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 供应商数量
/// </summary>
public class VisitorConditionData_507 : VisitorConditionData
{
    private int supplierCount;

    private ConditionCompareType compareType;

    /// <summary>
    /// Format is "floor_count^compare", for example "0_3^1".
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        supplierCount = int.Parse(arr[0]);
        compareType = (ConditionCompareType)int.Parse(arr[1]);
    }

    /// <summary>
    /// Supplier -1 is never counted, and Contains keeps each supplier once. So suppliers 3, 3, 5
    /// and -1 count as 2. The floor path relies on each case flagged IsShelf having an
    /// SCBaseShelfFunctionData function, and on each active box carrying a spiDA.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        List<int> supplierIDList = new List<int>();
        StorePropsInfoData spiDA;
        if (sfEtyDA == null)
        {
            var spiDataDic = BaseSingle<GameManager>
                 .GetInstance()
                 .GetStorePropsInfoDic();
            foreach (var item in spiDataDic.Values)
            {
                if (item.IsOnSell && item.Supplier != -1 &&
                    !supplierIDList.Contains(item.Supplier))
                {
                    supplierIDList.Add(item.Supplier);
                }
            }
        }
        else
        {
            foreach (var item in sfEtyDA.caseEtyList)
            {
                if (item.IsActivity && item.IsShelf)
                {
                    foreach (var box in (item.function as
                        SCBaseShelfFunctionData).boxList)
                    {
                        if (box.IsActivity)
                        {
                            spiDA = box.spiDA;
                            if (spiDA.Supplier != -1 &&
                                !supplierIDList.Contains(spiDA.Supplier))
                            {
                                supplierIDList.Add(spiDA.Supplier);
                            }
                        }
                    }
                }
            }
        }
        // An empty store or floor gives 0, which is still compared rather than failing outright.
        return CompareValue(supplierIDList.Count, supplierCount, compareType);
    }

    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_24"];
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
        str = str.Replace("[supplierCount]", "" + supplierCount);
        return str;
    }
}
