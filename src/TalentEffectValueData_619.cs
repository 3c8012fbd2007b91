/*
 * Parses a level step and raises the stored 发展路线_捆绑销售 pref by that amount.
 */
using UnityEngine;

public class TalentEffectValueData_619 : TalentEffectValueData
{
    public int level;
    public override void EncodeString(string str)
    {
        level = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        // The current value is read and added to before being written back, so with a stored 1 and
        // a level of 2 the new value is 3.
        int oldLv = GameManager.GetInstance().GetGamePrefs(StoreEffectType.发展路线_捆绑销售.ToString());
        oldLv += level;
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_捆绑销售.ToString(), oldLv);
    }
}
