/*
 * Counts a floor's active cases whose case type is in a '^'-separated list parsed by EncodeString.
 * A -1 anywhere in that list turns the value into a count of all active cases, whatever their
 * type.
 */
using UnityEngine;
using System.Collections.Generic;
//casetype	商店街种类数达到指定个数【配置为橱窗种类ID】
public class FloorThemeConditionValueData_3 : FloorThemeConditionValueData
{
    private List<int> caseTypeList;
    public override void EncodeString(string str)
    {
        caseTypeList = new List<int>();
        string[] param = str.Split('^');
        foreach (var s in param)
        {
            caseTypeList.Add(int.Parse(s));
        }
    }
    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        var setCaseEftList = floorDA.caseEtyList;
        // Example: "-1^3" counts every active case, while "3^4" counts only active cases of types
        // 3 and 4.
        bool IsContainAll = caseTypeList.Contains(-1);
        if (IsContainAll)
        {
            foreach (var setCase in setCaseEftList)
            {
                if (setCase.IsActivity)
                {
                    result = result + 1;
                }
            }
        }
        else
        {
            foreach (var setCase in setCaseEftList)
            {
                if (setCase.IsActivity && caseTypeList.Contains(setCase.sciDA.caseVO.type))
                {
                    result = result + 1;
                }
            }
        }
        return result;
    }
}
