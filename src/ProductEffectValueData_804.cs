/// <summary>
/// Parses the whole string as one skill ID into addClerkSkillID.
/// </summary>
public class ProductEffectValueData_804 : EffectValueData
{
    public int addClerkSkillID;
    public override void EncodeString(string str)
    {
        addClerkSkillID = int.Parse(str);
    }
}
