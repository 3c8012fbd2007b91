/*
 * Parses "attType^addValue", such as "3^10", into two integers, and describes the effect as the
 * ability name for attType, then a fixed label, then the value.
 */
using UnityEngine;

public class ProductEffectValueData_807 : EffectValueData
{
    public int attType;
    public int addValue;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        attType = int.Parse(dataArrays[0]);
        addValue = int.Parse(dataArrays[1]);
    }
    public string GetEffectDesc()
    {
        return BaseSingle<ConfigManager>.GetInstance().GetClerkAbilityInfoVO(attType).name + "上限+" + addValue;
    }
}
