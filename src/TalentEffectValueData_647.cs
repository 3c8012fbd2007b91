/*
 * Records the 发展路线_楼层主题不会主动取消 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_647 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_楼层主题不会主动取消.ToString(), 0);
    }
}
