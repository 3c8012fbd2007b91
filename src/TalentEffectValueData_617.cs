/*
 * Parses an integer cash bonus and adds it to StoreTalent.firstVisitAddCash each time the effect
 * executes.
 */
using UnityEngine;

public class TalentEffectValueData_617 : TalentEffectValueData
{
    public int firstVisitAddCash;
    public override void EncodeString(string str)
    {
        firstVisitAddCash = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.firstVisitAddCash += firstVisitAddCash;
    }
}
