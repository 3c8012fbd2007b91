/// <summary>
/// 游戏成就条件数据
/// </summary>
public abstract class BaseConditionData : BaseVO
{
    /// <summary>
    /// 条件类型
    /// </summary>
    public StoreConditionType type;

    public abstract bool MatchCondition();

    /// <summary>
    /// Parses a "type,parameter" string. The part before the first comma is the integer condition
    /// type that picks the subclass. The second part, when present, is handed to that instance's
    /// EncodeString. For example, "2,5^7" builds type 2 and passes "5^7". A string with no comma
    /// builds the instance without a parameter, and anything after a second comma is ignored.
    /// </summary>
    public static BaseConditionData GetConditionData(string str)
    {
        string[] words = str.Split(',');
        BaseConditionData data = GetConditionData((StoreConditionType)int.Parse(words[0]));
        if (words.Length >= 2)
        {
            data.EncodeString(words[1]);
        }
        return data;
    }

    /// <summary>
    /// Dispatches on the integer value of the type, asking each family in turn whether the value
    /// falls in its range. A value that no family claims throws instead of returning null.
    /// </summary>
    public static BaseConditionData GetConditionData(StoreConditionType type)
    {
        BaseConditionData data;
        int value = (int)type;
        if (HonorConditionData.IsConditionData(value))
        {
            data = HonorConditionData.GetConditionData(type);
        }
        else if (VisitorConditionData.IsConditionData(value))
        {
            data = VisitorConditionData.GetConditionData(type);
        }
        else if (StoreSkinConditionData.IsConditionData(value))
        {
            data = StoreSkinConditionData.GetConditionData(type);
        }
        else
        {
            throw new System.Exception("GameCondition Error : No Registered \"ConditionData/" + type + "\"");
        }
        return data;
    }

    /// <summary>
    /// 对比方法
    /// </summary>
    /// <param name="value">目标数据</param>
    /// <param name="targetValue">要求数据</param>
    /// <param name="compareType">对比方式</param>
    /// <returns></returns>
    protected bool CompareValue(int value, int targetValue, ConditionCompareType compareType)
    {
        // Any compare type not listed here counts as not matching, including values outside the
        // enum.
        switch (compareType)
        {
            case ConditionCompareType.等于:
                return value == targetValue;
            case ConditionCompareType.不等于:
                return value != targetValue;
            case ConditionCompareType.大于等于:
                return value >= targetValue;
            case ConditionCompareType.小于等于:
                return value <= targetValue;
            default:
                return false;
        }
    }

    protected string CompareString(ConditionCompareType compareType)
    {
        // The display text for the compare type is the name of the game title entry whose id is 70
        // plus the enum's integer value.
        return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(70  + (int)compareType).name;
    }
}
