/*
 * Reports how many distinct suppliers stock the active boxes on a floor's active shelf cases.
 */
using System.Collections.Generic;
//传统产品种类
public class FloorThemeConditionValueData_8 : FloorThemeConditionValueData
{

    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        List<int> supplierList = new List<int>();
        foreach (StoreInsideCaseEntityData sicEtyDA in floorDA.caseEtyList)
        {
            if (sicEtyDA.IsActivity && sicEtyDA.IsShelf)
            {
                foreach (StoreCaseBoxEntityData scbEtyDA in ((sicEtyDA.function as SCBaseShelfFunctionData).boxList))
                {
                    // Each supplier is kept once, so boxes from suppliers 3, 3 and 7 give a count
                    // of 2.
                    if (scbEtyDA.IsActivity && !supplierList.Contains(scbEtyDA.spiDA.Supplier))
                    {
                        supplierList.Add(scbEtyDA.spiDA.Supplier);
                    }
                }
            }
        }
        result = supplierList.Count;
        return result;
    }
}
