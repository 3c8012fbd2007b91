/*
 * Base for talent effects, which apply themselves through ExecuteEffect. Instances are created by
 * reflection from the class named TalentEffectValueData_ plus the numeric type, and only types 600
 * to 699 inclusive count as talents.
 */
using System.Reflection;

public abstract class TalentEffectValueData : EffectValueData
{
    public abstract void ExecuteEffect();
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        Assembly mySelfAssembly = Assembly.GetExecutingAssembly();
        return mySelfAssembly.CreateInstance("TalentEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        if (type >= 600 && type <= 699)
        {
            return true;
        }
        return false;
    }
}
