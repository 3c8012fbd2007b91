/*
 * Counts a floor's active cases whose case ID is in a '^'-separated list, so "101^102" matches IDs
 * 101 and 102.
 */
using UnityEngine;
using System.Collections.Generic;

//case	商店街已有指定某个ID的设施【配置为设施ID】
public class FloorThemeConditionValueData_2 : FloorThemeConditionValueData
{
    private List<int> caseIDList;
    public override void EncodeString(string str)
    {
        caseIDList = new List<int>();
        string[] param = str.Split('^');
        foreach (var s in param)
        {
            caseIDList.Add(int.Parse(s));
        }
    }
    public override int GetFloorValue(StoreFloorEntityData sfEtyDA)
    {
        int result = 0;
        // Each active case with a listed ID adds 1, so two cases with the same ID add 2.
        foreach(var setCase in sfEtyDA.caseEtyList)
        {
            if (setCase.IsActivity && caseIDList.Contains(setCase.sciDA.id))
            {
                result = result + 1;
            }
        }
        return result;
    }
}
