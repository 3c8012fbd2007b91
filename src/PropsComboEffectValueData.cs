using UnityEngine;

public class PropsComboEffectValueData : EffectValueData
{
    public int value;
    public float rate;
    /// <summary>
    /// Subclasses are found by the name "PropsComboEffectValueData_" plus the type number, so
    /// renaming one breaks lookup without any compile error.
    /// </summary>
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        System.Reflection.Assembly mySelfAssembly = System.Reflection.Assembly.GetExecutingAssembly();
        return mySelfAssembly.CreateInstance("PropsComboEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        if (type >= 300 && type <= 399)
        {
            return true;
        }
        return false;
    }
    public override string DecodeString()
    {
        // A rate of zero means the effect was written as a flat value. Because rate is stored as a
        // fraction, it is scaled back to a percentage, so 0.15 comes back as "15%".
        if (rate == 0)
        {
            return value + "";
        }
        else
        {
            return rate * 100 + "%";
        }
    }
}
