/*
 * Parses the whole string as one integer into count.
 */
using UnityEngine;

public class ProductEffectValueData_893 : EffectValueData
{
    public int count;
    public override void EncodeString(string str)
    {
        count = int.Parse(str);
    }
}
