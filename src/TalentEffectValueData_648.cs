/*
 * Records the 发展路线_楼层主题可以复数楼层同时设置 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_648 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_楼层主题可以复数楼层同时设置.ToString(), 0);
    }
}
