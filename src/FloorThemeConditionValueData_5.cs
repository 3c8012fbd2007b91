/*
 * Returns the floor's Pop as last computed by RefreshValue, in the range 0 to 999.
 */
using UnityEngine;
//pop	商店街人气值要达到指定数值【配置为人气数值】
public class FloorThemeConditionValueData_5 : FloorThemeConditionValueData
{

    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        return floorDA.Pop;
    }
}
