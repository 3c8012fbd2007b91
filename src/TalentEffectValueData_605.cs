/// <summary>
/// Parses either a percentage into caseMaintainCostAddRate or a flat integer into
/// caseMaintainCostAddValue. When run, it adds both to the store talent's case maintenance cost
/// fields. For example, on a new object "-5%" lowers the rate total by 0.05 and leaves the flat
/// total unchanged.
/// </summary>
public class TalentEffectValueData_605 : TalentEffectValueData
{
    public int caseMaintainCostAddValue;
    public float caseMaintainCostAddRate;
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
            caseMaintainCostAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            caseMaintainCostAddValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect()
    {
        StoreTalentData storeTalentData = BaseSingle<GameManager>.GetInstance().StoreTalent;
        storeTalentData.caseMaintainCostAddValue += caseMaintainCostAddValue;
        storeTalentData.caseMaintainCostAddRate += caseMaintainCostAddRate;
    }
}
