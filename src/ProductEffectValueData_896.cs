/*
 * Parses the whole string as one integer into level.
 */
using UnityEngine;

public class ProductEffectValueData_896 : EffectValueData
{
    public int level;
    public override void EncodeString(string str)
    {
        level = int.Parse(str);
    }
}
