/*
 * Creates floor-theme effect value objects by class name and tells whether an effect number is in
 * the floor-theme range.
 */
using UnityEngine;

public class FloorThemeEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        // For example, 201 resolves "FloorThemeEffectValueData_201"; an unknown name gives null.
        return System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("FloorThemeEffectValueData_" + (int)type) as EffectValueData;
    }

    public static bool IsEffectValueData(int type)
    {
        // Inclusive bounds are 200 and 299.
        if (type >= 200 && type <= 299)
            return true;

        return false;
    }
} // end FloorThemeEffectValueData class
