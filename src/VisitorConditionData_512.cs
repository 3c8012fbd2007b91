/// <summary>
/// 获得某一营销
/// </summary>
public class VisitorConditionData_512 : VisitorConditionData
{
    /// <summary>
    /// Visitor id looked up in the game's visitor info dictionary.
    /// </summary>
    private int visitorID;

    /// <summary>
    /// Format is "floor_id", for example "0_12"; floorIndex is stored but not used by the match.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        visitorID = int.Parse(arr[1]);
    }

    /// <summary>
    /// Passes only when the visitor id exists in the dictionary and its IsGet flag is set. An
    /// unknown id yields false, not an exception. Both arguments are ignored.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        StoreVisitorInfoData sviData;
        if (BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic()
            .TryGetValue(visitorID, out sviData))
        {
            if (sviData.IsGet)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The placeholder is spelled [visiorName] and must appear exactly that way in the text entry,
    /// or it is left unreplaced.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_29"];
        str = str.Replace(
            "[visiorName]",
            BaseSingle<ConfigManager>
                .GetInstance()
                .GetVisitorVO(visitorID)
                .ColorName);
        return str;
    }
}
