/*
 * Creates product effect objects by reflection from this assembly, building the class name
 * ProductEffectValueData_ plus the numeric effect type, so type 801 gives
 * ProductEffectValueData_801.
 */
using UnityEngine;

public class ProductEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        System.Reflection.Assembly mySelfAssembly = System.Reflection.Assembly.GetExecutingAssembly();
        // The result is null when no class has that name, or when the class is not an
        // EffectValueData.
        return mySelfAssembly.CreateInstance("ProductEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueDdata(int type)
    {
        if (type >= 800 && type <= 899)
        {
            return true;
        }
        return false;
    }
}
