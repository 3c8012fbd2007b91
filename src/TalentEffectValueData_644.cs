/*
 * Records the 发展路线_员工升职不会获得负面技能 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_644 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_员工升职不会获得负面技能.ToString(), 0);
    }
}
