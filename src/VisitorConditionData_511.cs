/*
 * Compares the visitor's WaitPaymentCount with a configured count.
 */
using System;

/// <summary>
/// 当前层足迹数
/// </summary>
public class VisitorConditionData_511 : VisitorConditionData
{
    private int count;

    private ConditionCompareType compareType;

    /// <summary>
    /// Format is "floor_count^compare"; floorIndex is parsed but not used by the methods below.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        count = int.Parse(arr[0]);
        compareType = (ConditionCompareType)int.Parse(arr[1]);
    }

    /// <summary>
    /// Reads only the visitor argument, so the caller must pass a non-null sviDA; the floor is
    /// ignored.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        return CompareValue( sviDA.WaitPaymentCount, count,
            compareType);
    }

    /// <summary>
    /// Fills the comparison word and count into the template at key "28_28".
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_28"];
        str = str.Replace("[compareType]", CompareString(compareType));
        str = str.Replace("[count]", "" + count);
        return str;
    }
}
