/*
 * Records the 发展路线_创意至上 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_618:TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_创意至上.ToString(), 0);
    }
}
