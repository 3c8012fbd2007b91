/// <summary>
/// Stores the whole string parsed as one integer value.
/// </summary>
public class NewsEffectValueData_3116 : EffectValueData
{
    public int value;

    public override void EncodeString(string str)
    {
        value = int.Parse(str);
    }
}
