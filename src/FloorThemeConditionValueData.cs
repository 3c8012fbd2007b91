/*
 * Base reader for a floor's condition number; readers that don't override it report 0.
 */
using UnityEngine;

public class FloorThemeConditionValueData : BaseVO {

    public virtual int GetFloorValue(StoreFloorEntityData floorDA)
    {
        return 0;
    }
}
