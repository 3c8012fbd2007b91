/*
 * Records the 发展路线_增加自定义组合槽 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_630 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_增加自定义组合槽.ToString(), 0);
    }
}
