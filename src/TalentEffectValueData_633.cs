/*
 * Records the 发展路线_解锁三商品自定义组合 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_633 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_解锁三商品自定义组合.ToString(), 0);
    }
}
