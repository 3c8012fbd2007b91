/// <summary>
/// Reads min as a whole integer; non-integer text makes int.Parse throw.
/// </summary>
public class NewsEffectValueData_3105 : EffectValueData
{
    public int min;

    public override void EncodeString(string str)
    {
        min = int.Parse(str);
    }
}
