/*
 * Removes a clerk skill through RemoveClerkSkill using the prefer value, then reports with key
 * 28_56 the clerk's name and the name of the skill whose ID the call returns.
 */
using UnityEngine;

public class StationEventEffectValueData_1014 : StationEventEffectValueData
{
    public int prefer;
    public override void EncodeString(string str)
    {
        prefer = int.Parse(str);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        int skillID = ClerkFormulaUtility.RemoveClerkSkill(clerkDA, prefer);
        string talkDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_56"];
        talkDes = talkDes.Replace("[name]", clerkDA.ColorName);
        talkDes = talkDes.Replace("[skill]", BaseSingle<ConfigManager>.GetInstance().GetClerkSkillsVO(skillID).ColorName);
        callback.Invoke(talkDes);
    }
}
