/// <summary>
/// Counts active boxes on a floor's active shelf cases whose price passes this reader's own
/// comparison; the outer condition then compares that count.
/// </summary>
public class FloorThemeConditionValueData_6 : FloorThemeConditionValueData
{
    private int price;
    private ConditionCompareType ccType;
    public override void EncodeString(string str)
    {
        // The value text is the price and the comparison kind joined by '_'. For example, "200_1"
        // gives price 200 and kind 1, and a missing second part throws.
        string[] param = str.Split('_');
        price = int.Parse(param[0]);
        ccType = (ConditionCompareType)int.Parse(param[1]);
    }
    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        foreach (StoreInsideCaseEntityData sicEtyDA in floorDA.caseEtyList)
        {
            if (sicEtyDA.IsActivity && sicEtyDA.IsShelf)
            {
                foreach (StoreCaseBoxEntityData scbEtyDA in ((sicEtyDA.function as SCBaseShelfFunctionData).boxList))
                {
                    if (scbEtyDA.IsActivity && Compare(scbEtyDA.Price))
                    {
                        result = result + 1;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the same switch as BaseFloorConditionData.Compare but tests against price. An unknown
    /// kind rejects every box, so the count is 0.
    /// </summary>
    public bool Compare(int value)
    {
        switch (ccType)
        {
            case ConditionCompareType.等于: return value == price; ;
            case ConditionCompareType.不等于: return value != price; ;
            case ConditionCompareType.大于等于: return value >= price; ;
            case ConditionCompareType.小于等于: return value <= price; ;
            default: return false;
        }
    }
}
