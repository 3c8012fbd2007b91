/*
 * Yields 1 only for the top floor: with three floors in the game manager's list, floorIndex 2
 * matches.
 */
using UnityEngine;

public class FloorThemeConditionValueData_11 : FloorThemeConditionValueData
{

    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        if(floorDA.floorIndex == BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count - 1)
        {
            result = 1;
        }
        return result;
    }
}
