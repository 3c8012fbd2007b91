/*
 * Reports a floor's audience share as a whole percentage. The parsed type picks one of keys 1–4 in
 * AudProDic, and -1 averages all four.
 */
using System.Collections.Generic;
using UnityEngine;
//audience	指定受众类型提高:1:一般顾客，2:烧钱顾客，3:文艺顾客，4:设计师：【如:D1】（-1为所有 需保证综合受众总和为100%）
public class FloorThemeConditionValueData_1 : FloorThemeConditionValueData
{
    private int type;

    public override void EncodeString(string str)
    {
        type = int.Parse(str);
    }
    public override int GetFloorValue(StoreFloorEntityData floorDA)
    {
        int result = 0;
        Dictionary<int, float> AudProDic = floorDA.AudProDic;
        // Example: shares 0.2, 0.3, 0.4 and 0.1 give (1.0 / 4) * 100 = 25, while type 2 alone with
        // 0.3 gives 30.
        if (type == -1)
        {
            result = Mathf.RoundToInt((AudProDic[1] + AudProDic[2] +
                AudProDic[3] + AudProDic[4]) / 4f * 100);
            return result;
        }
        result = Mathf.RoundToInt(AudProDic[type]*100);
        return result;
    }
}
