/// <summary>
/// Parses the whole string as one integer into removeClerkSkillPerferType.
/// </summary>
public class ProductEffectValueData_805 : EffectValueData
{
    public int removeClerkSkillPerferType;
    public override void EncodeString(string str)
    {
        removeClerkSkillPerferType = int.Parse(str);
    }
}
