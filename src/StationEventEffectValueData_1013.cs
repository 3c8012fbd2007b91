/*
 * Teaches the given clerk a random skill chosen with the prefer value, recomputes the clerk's
 * expected salary, and reports the clerk and skill names with key 28_54.
 */
using UnityEngine;

public class StationEventEffectValueData_1013 : StationEventEffectValueData
{
    public int prefer;
    public override void EncodeString(string str)
    {
        prefer = int.Parse(str);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        int skillID = ClerkFormulaUtility.GetClerkRandomSkill(clerkDA, prefer);
        // A result of -1 means no skill was found. That case, and a clerk already at the skill
        // cap, both report 28_55 and leave the clerk unchanged.
        if (skillID != -1 && !clerkDA.IsMaxSkillCount())
        {
            clerkDA.AddSkill(skillID);
            // The salary is recomputed after the skill is added, so it takes the new skill into
            // account.
            clerkDA.defaultSalary = ClerkFormulaUtility.Get员工默认期望薪资(clerkDA);
            string talkDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_54"];
            talkDes = talkDes.Replace("[name]", clerkDA.ColorName);
            talkDes = talkDes.Replace("[skill]", BaseSingle<ConfigManager>.GetInstance().GetClerkSkillsVO(skillID).ColorName);
            callback.Invoke(talkDes);
        }
        else
        {
            callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_55"]);
        }
    }
}
