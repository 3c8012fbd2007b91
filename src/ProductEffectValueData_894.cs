/*
 * Stores a percentage in rate as a fraction; the % sign is optional, so "30" and "30%" both give
 * 0.3.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductEffectValueData_894 : EffectValueData
{
    public float rate;
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
        }
        rate = float.Parse(str) * 0.01f;
    }
}
