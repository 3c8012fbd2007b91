/*
 * Records the 发展路线_超级员工 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_623 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_超级员工.ToString(), 0);
    }
}
