/// <summary>
/// Holds one integer; any non-integer text makes int.Parse throw.
/// </summary>
public class FloorThemeEffectValueData_207 : EffectValueData
{
    public int value;

    public override void EncodeString(string str)
    {
        value = int.Parse(str);
    }
}
