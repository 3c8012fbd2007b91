/*
 * Records the 发展路线_免除图纸维护费 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_635 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_免除图纸维护费.ToString(), 0);
    }
}
