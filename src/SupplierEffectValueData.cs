/*
 * Creates supplier effect objects by reflection from the class named SupplierEffectValueData_ plus
 * the numeric type. Only types 3000 to 3099 inclusive count as supplier effects.
 */
using System.Reflection;

public class SupplierEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        Assembly mySelfAssembly = Assembly.GetExecutingAssembly();
        return mySelfAssembly.CreateInstance("SupplierEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        if (type >= 3000 && type <= 3099)
        {
            return true;
        }
        return false;
    }
}
