/*
 * Records the 发展路线_自定义商品组合时不需要消耗铜钱 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_639 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_自定义商品组合时不需要消耗铜钱.ToString(), 0);
    }
}
