/*
 * Records the 发展路线_解锁火车站的团员位置 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_625 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_解锁火车站的团员位置.ToString(), 0);
    }
}
