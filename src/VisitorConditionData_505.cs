/// <summary>
/// 楼层主题
/// </summary>
public class VisitorConditionData_505 : VisitorConditionData
{
    /// <summary>
    /// Theme id the floor must carry.
    /// </summary>
    private int floorThemeID;

    /// <summary>
    /// Format is "floor_theme", for example "1_7", which gives floorIndex 1 and theme 7.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        floorThemeID = int.Parse(arr[1]);
    }

    /// <summary>
    /// Without a floor, passes on the first non-building floor that has a theme equal to
    /// floorThemeID. With a floor, building state is not checked. HasTheme is tested before
    /// themeID, so a floor without a theme never matches, whatever its themeID field holds.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        if (sfEtyDA == null)
        {
            var floorEtyDataList = BaseSingle<GameManager>
                .GetInstance()
                .GetStoreFloorEtyList();
            for (int i = 0; i < floorEtyDataList.Count; ++i)
            {
                sfEtyDA = floorEtyDataList[i];
                if (!sfEtyDA.IsBuilding && sfEtyDA.HasTheme() &&
                    sfEtyDA.themeID == floorThemeID)
                {
                    return true;
                }
            }
        }
        else
        {
            if (sfEtyDA.HasTheme() && sfEtyDA.themeID == floorThemeID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The floor placeholder is filled only for -1, 0 and 1. [floorTheme] becomes the configured
    /// name of the theme id.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_22"];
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
        str = str.Replace(
            "[floorTheme]",
            BaseSingle<ConfigManager>
                .GetInstance()
                .GetFloorThemeVO(floorThemeID)
                .name);
        return str;
    }
}
