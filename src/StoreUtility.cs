/*
 * Finds which cases fall inside a case's effect range and counts completed product combos. Both
 * range methods parse effRange once, switch on its type, and collect neighbours through
 * AddInsideCase or AddFrontCase, which skip missing cases and duplicates. AddColumn walks up and
 * down a column two indices at a time. The case itself is never added, and an unknown range type
 * leaves the list empty. GetTakePropsComboCount reads the signed products from GameManager and the
 * combos from PropsComboManager.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 店铺工具：设施效果范围、商品组合统计。
/// </summary>
public class StoreUtility
{
    /// <summary>
    /// 室内设施效果范围内的设施(不含自身)。
    /// effRange is "type" or "type,count" as CommonCaseEffRangeUI draws it: 1 cross, 2 row, 3 column,
    /// 4 X up and down, 5 X up, 6 X down, 7 whole floor, 8 left, 9 right. A floor has two columns:
    /// even case indices stand on the left, odd ones on the right, two indices per layer.
    /// </summary>
    public static List<StoreBaseCaseEntityData> GetEffectLinkCaseEty(StoreInsideCaseEntityData caseDA, string effRange)
    {
        List<StoreBaseCaseEntityData> list = new List<StoreBaseCaseEntityData>();
        // A null case or an empty range returns an empty list, never null.
        if (caseDA == null || string.IsNullOrEmpty(effRange))
        {
            return list;
        }
        MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        string[] range = effRange.Split(',');
        // count only matters for types 4 to 6; int.Parse throws if the second part is not a
        // number.
        int count = range.Length > 1 ? int.Parse(range[1]) : 1;
        int floor = caseDA.floorIndex;
        int index = caseDA.caseIndex;
        // sideIndex is the case on the same layer across the floor: index 4 pairs with 5, and 5
        // pairs with 4.
        int sideIndex = index % 2 == 0 ? index + 1 : index - 1;
        switch (range[0])
        {
            case "1":
                // Cross: the cases one layer away in the same column, two indices apart, plus the
                // side neighbour.
                AddInsideCase(list, storeMgr, floor, index - 2);
                AddInsideCase(list, storeMgr, floor, index + 2);
                AddInsideCase(list, storeMgr, floor, sideIndex);
                break;
            case "2":
                AddInsideCase(list, storeMgr, floor, sideIndex);
                break;
            case "3":
                // int.MaxValue makes AddColumn run to both ends of the column, limited only by its
                // bounds checks.
                AddColumn(list, storeMgr, floor, index, int.MaxValue, int.MaxValue);
                break;
            case "4":
                AddColumn(list, storeMgr, floor, index, count, count);
                break;
            case "5":
                // Up only means smaller indices; type 6 is the mirror with larger ones.
                AddColumn(list, storeMgr, floor, index, count, 0);
                break;
            case "6":
                AddColumn(list, storeMgr, floor, index, 0, count);
                break;
            case "7":
                StoreFloorEntityData floorDA = storeMgr.GetStoreFloorEtyData(floor);
                if (floorDA != null)
                {
                    foreach (StoreInsideCaseEntityData item in floorDA.caseEtyList)
                    {
                        // Entities are compared by reference to leave out the source case.
                        if (item != caseDA)
                        {
                            list.Add(item);
                        }
                    }
                }
                break;
            case "8":
                // Only a case on the right side has a neighbour on its left.
                if (index % 2 == 1)
                {
                    AddInsideCase(list, storeMgr, floor, sideIndex);
                }
                break;
            case "9":
                if (index % 2 == 0)
                {
                    AddInsideCase(list, storeMgr, floor, sideIndex);
                }
                break;
        }
        return list;
    }

    /// <summary>
    /// 门面设施效果范围内的设施(不含自身)：门面只有一排，只有左右与全排。
    /// </summary>
    public static List<StoreBaseCaseEntityData> GetEffectLinkFrontCaseEty(StoreFrontCaseEntityData caseDA, string effRange)
    {
        List<StoreBaseCaseEntityData> list = new List<StoreBaseCaseEntityData>();
        if (caseDA == null || string.IsNullOrEmpty(effRange))
        {
            return list;
        }
        MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        string[] range = effRange.Split(',');
        // The front row has no columns, so types 3 to 6 match no case and give an empty list.
        int count = range.Length > 1 ? int.Parse(range[1]) : 1;
        int index = caseDA.caseIndex;
        switch (range[0])
        {
            case "1":
            case "2":
                // Types 1 and 2 both mean the left and right neighbours by index.
                AddFrontCase(list, storeMgr, index - 1);
                AddFrontCase(list, storeMgr, index + 1);
                break;
            case "7":
                foreach (StoreFrontCaseEntityData item in BaseSingle<GameManager>.GetInstance().GetStoreFrontCaseEtyList())
                {
                    if (item != caseDA)
                    {
                        list.Add(item);
                    }
                }
                break;
            case "8":
                // Walks count cases to the left: count 2 at index 5 adds 4 and 3 when they exist.
                for (int i = 1; i <= count; i++)
                {
                    AddFrontCase(list, storeMgr, index - i);
                }
                break;
            case "9":
                for (int i = 1; i <= count; i++)
                {
                    AddFrontCase(list, storeMgr, index + i);
                }
                break;
        }
        return list;
    }

    /// <summary>
    /// 该商品已凑成的组合数量：组合里其他商品都已签约
    /// </summary>
    public static int GetTakePropsComboCount(int pID)
    {
        Dictionary<int, StorePropsInfoData> spiDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
        int count = 0;
        foreach (PropsComboVO vo in BaseSingle<PropsComboManager>.GetInstance().GetPropsComboDicWithPID(pID).Values)
        {
            bool reach = true;
            foreach (int id in vo.comboIDList)
            {
                // Same rule as the combo book: every other product is in stock and signed.
                StorePropsInfoData spiDA;
                // pID itself is skipped, so only the other members must be known and signed: for
                // combo 3,5,9 and pID 5, both 3 and 9 must be signed.
                if (id != pID && (!spiDic.TryGetValue(id, out spiDA) || !spiDA.IsSign))
                {
                    reach = false;
                    break;
                }
            }
            if (reach)
            {
                count++;
            }
        }
        return count;
    }

    private static void AddInsideCase(List<StoreBaseCaseEntityData> list, MyStoreManager storeMgr, int floor, int index)
    {
        StoreInsideCaseEntityData item = storeMgr.GetStoreInsideCaseEtyData(floor, index);
        // The Contains check keeps a case listed once even if two steps reach it.
        if (item != null && !list.Contains(item))
        {
            list.Add(item);
        }
    }

    private static void AddFrontCase(List<StoreBaseCaseEntityData> list, MyStoreManager storeMgr, int index)
    {
        StoreFrontCaseEntityData item = storeMgr.GetStoreFrontCaseEtyData(index);
        if (item != null && !list.Contains(item))
        {
            list.Add(item);
        }
    }

    /// <summary>
    /// 同一列(同侧)向上up层、向下down层
    /// </summary>
    private static void AddColumn(List<StoreBaseCaseEntityData> list, MyStoreManager storeMgr, int floor, int index, int up, int down)
    {
        StoreFloorEntityData floorDA = storeMgr.GetStoreFloorEtyData(floor);
        if (floorDA == null)
        {
            return;
        }
        int total = floorDA.caseEtyList.Count;
        // Each step moves one layer, which is two indices: index 6 on a floor of 10 cases with
        // unlimited range adds 4, 2 and 0 upward and 8 downward, stopping before 10.
        for (int i = 1; i <= up && index - i * 2 >= 0; i++)
        {
            AddInsideCase(list, storeMgr, floor, index - i * 2);
        }
        for (int i = 1; i <= down && index + i * 2 < total; i++)
        {
            AddInsideCase(list, storeMgr, floor, index + i * 2);
        }
    }
}
