/*
 * Yields 1 while the finance manager's Has圣诞活动 check is true, otherwise 0; the floor is ignored.
 */
using UnityEngine;

public class FloorThemeConditionValueData_10 : FloorThemeConditionValueData
{

    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        if(BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has圣诞活动())
        {
            result = 1;
        }
        return result;
    }
}
