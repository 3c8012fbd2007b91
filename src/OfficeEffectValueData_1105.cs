/// <summary>
/// Parses the whole effect string as one integer into addValue.
/// </summary>
public class OfficeEffectValueData_1105 : EffectValueData
{
    public int addValue;
    public override void EncodeString(string str)
    {
        addValue = int.Parse(str);
    }
}
