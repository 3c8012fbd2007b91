/*
 * Parses the whole string as one integer into time.
 */
using UnityEngine;

public class ProductEffectValueData_895 : EffectValueData
{
    public int time;
    public override void EncodeString(string str)
    {
        time = int.Parse(str);
    }
}
