/// <summary>
/// Counts suppliers in the game manager's dictionary that have IsCorp set; every floor gets the
/// same count.
/// </summary>
public class FloorThemeConditionValueData_7 : FloorThemeConditionValueData
{

    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        foreach (var sData in BaseSingle<GameManager>.GetInstance().GetSupplierDic().Values)
        {
            if (sData.IsCorp) result = result + 1;
        }
        return result;
    }
}
