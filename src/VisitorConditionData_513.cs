/// <summary>
/// 营销触发条件变化
/// </summary>
public class VisitorConditionData_513 : VisitorConditionData
{
    /// <summary>
    /// Visitor id looked up in the game's visitor info dictionary.
    /// </summary>
    private int visitorID;

    /// <summary>
    /// Format is "floor_id"; only the id affects matching.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        visitorID = int.Parse(arr[1]);
    }

    /// <summary>
    /// Requires the visitor to be present, obtained (IsGet), and its config entry to have
    /// IsLoseCondition set. A missing id gives false. Both arguments are ignored.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        StoreVisitorInfoData sviData;
        if (BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic()
            .TryGetValue(visitorID, out sviData))
        {
            if (sviData.IsGet && sviData.vVO.IsLoseCondition)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same [visiorName] placeholder spelling as the other visitor text, filled with the
    /// visitor's coloured name.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_30"];
        str = str.Replace(
            "[visiorName]",
            BaseSingle<ConfigManager>
                .GetInstance()
                .GetVisitorVO(visitorID)
                .ColorName);
        return str;
    }
}
