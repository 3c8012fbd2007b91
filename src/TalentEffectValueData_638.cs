/*
 * Records the 发展路线_头脑风暴不会失败 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_638 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_头脑风暴不会失败.ToString(), 0);
    }
}
