/*
 * Parses "attType^addValue", such as "3^10", into two integers, and describes the effect as the
 * name of ability 3 followed by "+10".
 */
using UnityEngine;

public class ProductEffectValueData_801 : EffectValueData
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
        return BaseSingle<ConfigManager>.GetInstance().GetClerkAbilityInfoVO(attType).name + "+" + addValue;
    }
}
