/*
 * Parses a level step and adds it to the stored 发展路线_解锁发掘顾客等级 pref.
 */
using UnityEngine;

public class TalentEffectValueData_627 : TalentEffectValueData
{
    private int level;
    public override void EncodeString(string str)
    {
        level = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        // This is a read-modify-write, so a stored 2 and a level of 1 give 3.
        int l = GameManager.GetInstance().GetGamePrefs(StoreEffectType.发展路线_解锁发掘顾客等级.ToString());
        l += level;
        GameManager.GetInstance().AddGamePrefs(StoreEffectType.发展路线_解锁发掘顾客等级.ToString(), l);
    }
}
