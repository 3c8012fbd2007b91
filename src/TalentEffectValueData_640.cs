/*
 * Records the 发展路线_火车站外派结束时剩下的预算全回收 game pref with a value of 0.
 */
using UnityEngine;

public class TalentEffectValueData_640 : TalentEffectValueData
{
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_火车站外派结束时剩下的预算全回收.ToString(), 0);
    }
}
