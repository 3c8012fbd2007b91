/*
 * Compares popularity (Pop) with a configured threshold, summed over the store or read from one
 * floor. EncodeString reads the threshold and comparison, and MatchCondition passes the total to
 * CompareValue.
 */
using System;

/// <summary>
/// 热度
/// </summary>
public class VisitorConditionData_509 : VisitorConditionData
{
    /// <summary>
    /// Threshold that the actual Pop total is compared against.
    /// </summary>
    private int pop;
    private ConditionCompareType compareType;

    /// <summary>
    /// Format is "floor_pop^compare", for example "-1_200^1".
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        pop = int.Parse(arr[0]);
        compareType = (ConditionCompareType)int.Parse(arr[1]);
    }

    /// <summary>
    /// Store-wide, only non-building floors add to the total, so floors with Pop 40 and 60 give
    /// 100. A given floor's Pop is used as is, even while that floor is building.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        int tPop = 0;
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
                    tPop += sfEtyDA.Pop;
                }
            }
        }
        else
        {
            tPop = sfEtyDA.Pop;
        }
        return CompareValue(tPop, pop, compareType);
    }

    /// <summary>
    /// The floor placeholder is filled only for -1, 0 and 1, then the comparison word and pop
    /// value.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_26"];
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

        str = str.Replace("[pop]", "" + pop);
        return str;
    }
}
