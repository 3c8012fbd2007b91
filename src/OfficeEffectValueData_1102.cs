/// <summary>
/// The whole string is parsed as one integer addValue.
/// </summary>
public class OfficeEffectValueData_1102 : EffectValueData
{
    public int addValue;

    public override void EncodeString(string str)
    {
        addValue = int.Parse(str);
    }
}
