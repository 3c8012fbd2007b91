/*
 * Compares the number of store floors with a configured count.
 */
using System;

/// <summary>
/// 当日开店足迹
/// </summary>
public class VisitorConditionData_510 : VisitorConditionData
{
    private int count;
    private ConditionCompareType compareType;

    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);//这里可以不要传参数
        arr = arr[1].Split('^');
        count = int.Parse(arr[0]);
        compareType = (ConditionCompareType)int.Parse(arr[1]);
    }

    /// <summary>
    /// Counts every entry in the floor list, building floors included. Both arguments are ignored.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        var listFloor = BaseSingle<GameManager>
               .GetInstance()
                .GetStoreFloorEtyList();
        return CompareValue(listFloor.Count, count,
            compareType);
    }

    /// <summary>
    /// Only the comparison word and count are filled in; no floor placeholder is touched.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_27"];
        str = str.Replace("[compareType]", CompareString(compareType));
        str = str.Replace("[count]", "" + count);
        return str;
    }
}
