/*
 * Sums the combo list sizes of a floor's active shelf cases. Unlike ComboCount, inactive and
 * non-shelf cases are skipped.
 */
using UnityEngine;

public class FloorThemeConditionValueData_9 : FloorThemeConditionValueData
{

    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        foreach (StoreInsideCaseEntityData sicEtyDA in floorDA.caseEtyList)
        {
            if (sicEtyDA.IsActivity && sicEtyDA.IsShelf)
            {
                result = result + sicEtyDA.propsComboList.Count;
            }
        }
        return result;
    }
}
