/*
 * Compares the global feedback level with a configured level, whatever floor or visitor is asked
 * about.
 */
using System;

/// <summary>
/// 反馈系统点
/// </summary>
public class VisitorConditionData_508 : VisitorConditionData
{
    private int feedbackLevel;

    private ConditionCompareType compareType;

    /// <summary>
    /// Format is "floor_level^compare"; floorIndex is parsed but no other method here uses it.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        arr = arr[1].Split('^');
        feedbackLevel = int.Parse(arr[0]);
        compareType = (ConditionCompareType)int.Parse(arr[1]);
    }

    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        // Both arguments are ignored; the level comes only from FeedbackManager.
        int level = BaseSingle<FeedbackManager>.GetInstance().GetFeedbackLevel();
        return CompareValue(level, feedbackLevel,
            compareType);
    }

    /// <summary>
    /// The template has no floor placeholder; only the comparison and the level are filled in.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_25"];
        str = str.Replace("[compareType]", CompareString(compareType));
        str = str.Replace("[feedbackLevel]", "" + feedbackLevel);
        return str;
    }
}
