/*
 * Counts the boxes on a floor's active shelf cases. EncodeString stores a product level.
 * GetFloorValue counts every active box when that level is -1, and otherwise only boxes whose
 * product has that level, looked up by propsID in the game manager. Both helpers walk the same
 * case and box loops and differ only in the level test.
 */
using UnityEngine;
//props	商店街上已上架至少指定个数的产品【配置为上架个数数量】
public class FloorThemeConditionValueData_4 : FloorThemeConditionValueData
{

    private int level;
    public override void EncodeString(string str)
    {
        level = int.Parse(str);
    }
    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        if(level == -1)
        {
            return GetAllPropsCount(floorDA);
        }
        return GetPropsCount(floorDA);
    }
    private int GetAllPropsCount(StoreFloorEntityData floorDA)
    {
        int result = 0;
        foreach (StoreInsideCaseEntityData sicEtyDA in floorDA.caseEtyList)
        {
            // The IsShelf test comes before the shelf-function cast, so non-shelf cases never
            // reach the box list.
            if (sicEtyDA.IsActivity && sicEtyDA.IsShelf)
            {
                foreach (StoreCaseBoxEntityData scbEtyDA in ((sicEtyDA.function as SCBaseShelfFunctionData).boxList))
                {
                    if (scbEtyDA.IsActivity)
                    {
                        result = result + 1;
                    }
                }
            }
        }
        return result;
    }
    private int GetPropsCount(StoreFloorEntityData floorDA)
    {
        int result = 0;
        var gm = BaseSingle<GameManager>.GetInstance();
        foreach (StoreInsideCaseEntityData sicEtyDA in floorDA.caseEtyList)
        {
            if (sicEtyDA.IsActivity && sicEtyDA.IsShelf)
            {
                foreach (StoreCaseBoxEntityData scbEtyDA in ((sicEtyDA.function as SCBaseShelfFunctionData).boxList))
                {
                    // Example: with level 2 and active boxes holding products of levels 1, 2 and
                    // 2, the result is 2.
                    if (scbEtyDA.IsActivity && gm.GetStorePropsInfoData(scbEtyDA.propsID).pVO.level == level)
                    {
                        result = result + 1;
                    }
                }
            }
        }
        return result;

    }
}
