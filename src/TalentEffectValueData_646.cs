/*
 * Parses an integer, records the 发展路线_机率回收拆除图纸 pref with 0, and assigns the integer to
 * recoveryCaseBlueprintRate.
 */
using UnityEngine;

public class TalentEffectValueData_646 : TalentEffectValueData
{
    public int value;
    public override void EncodeString(string str)
    {
        value = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_机率回收拆除图纸.ToString(), 0);
        // The rate is assigned rather than added, so a later execution replaces it.
        GameManager.GetInstance().StoreTalent.recoveryCaseBlueprintRate = value;
    }
}
