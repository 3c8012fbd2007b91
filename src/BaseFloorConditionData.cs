/*
 * Parses one comma-separated floor-theme condition row and tests a floor against it. The
 * constructor reads the label, condition type, comparison kind and threshold, then builds a reader
 * for the condition type from field 2. Compare(StoreFloorEntityData) asks that reader for the
 * floor's number and checks it against the threshold with the chosen comparison.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class BaseFloorConditionData : BaseVO {

    public string info;
    public StoreFloorThemeConditionType type;
    public ConditionCompareType ccType;
    public int ccValue;
    public FloorThemeConditionValueData floorValue;

    public BaseFloorConditionData(string str)
    {
        // Fields are 0 label, 1 condition type, 2 reader-specific value text, 3 comparison kind
        // and 4 threshold; fewer than five fields throws.
        string[] param = str.Split(',');
        info = param[0];
        type = (StoreFloorThemeConditionType)int.Parse(param[1]);
        ccType = (ConditionCompareType)int.Parse(param[3]);
        string valueStr = param[4];

        // One '%' is stripped, so "30%" and "30" both give ccValue 30, which fits readers that
        // scale ratios by 100.
        int index = valueStr.IndexOf('%');
        if (index != -1)
        {
            valueStr = valueStr.Remove(index, 1);
        }
        ccValue = int.Parse(valueStr);
        // This must run after type is set, because the reader class is chosen from it.
        EncodeConditionValue(param[2]);
    }

    public void EncodeConditionValue(string str)
    {
        Assembly asm = Assembly.GetExecutingAssembly();
        // The class is resolved by name in this assembly; for example, type 5 creates
        // FloorThemeConditionValueData_5.
        floorValue = asm.CreateInstance("FloorThemeConditionValueData_" + (int)type) as FloorThemeConditionValueData;
        floorValue.EncodeString(str);
    }

    public bool Compare(int value) {

        switch (ccType)
        {
            case ConditionCompareType.等于: return value == ccValue; ;
            case ConditionCompareType.不等于: return value != ccValue; ;
            case ConditionCompareType.大于等于: return value >= ccValue; ;
            case ConditionCompareType.小于等于: return value <= ccValue; ;
            // An unknown comparison kind fails the condition.
            default: return false;
        }
    }

    public bool Compare(StoreFloorEntityData floorDA)
    {
        int value = floorValue.GetFloorValue(floorDA);

        switch (ccType)
        {
            case ConditionCompareType.等于: return value == ccValue; ;
            case ConditionCompareType.不等于: return value != ccValue; ;
            case ConditionCompareType.大于等于: return value >= ccValue; ;
            case ConditionCompareType.小于等于: return value <= ccValue; ;
            default: return false;
        }
    }
}
