/// <summary>
/// Parses one integer and adds it to MaxClerkCount each time the effect runs, so running it twice
/// adds the amount twice.
/// </summary>
public class TalentEffectValueData_601 : TalentEffectValueData
{
    public int clerkMaxAddValue;
    public override void EncodeString(string str)
    {
        clerkMaxAddValue = int.Parse(str);
    }
    public override void ExecuteEffect()
    {
        BaseSingle<GameManager>.GetInstance().MaxClerkCount += clerkMaxAddValue;
    }
}
