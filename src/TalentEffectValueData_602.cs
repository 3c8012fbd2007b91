/*
 * Parses officeID and, when run, adds a game pref named after that ClerkJobType member followed by
 * "_mgr", with the value 0.
 */
using UnityEngine;

public class TalentEffectValueData_602 : TalentEffectValueData
{
    public int officeID;
    public override void EncodeString(string str)
    {
        officeID = int.Parse(str);
    }
    public override void ExecuteEffect()
    {
        BaseSingle<GameManager>.GetInstance().AddGamePrefs(((ClerkJobType)officeID).ToString() + "_mgr", 0);
    }
}
