/*
 * Records the 发展路线_全球视野 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_620:TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_全球视野.ToString(), 0);
    }
}
