/*
 * Parses the whole string as one integer into clerkMoodIndexID.
 */
using UnityEngine;

public class ProductEffectValueData_808 : EffectValueData
{
    public int clerkMoodIndexID;
    public override void EncodeString(string str)
    {
        clerkMoodIndexID = int.Parse(str);
    }
}
