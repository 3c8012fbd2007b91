/// <summary>
/// Parses either a percentage into hpAddRate ("20%" gives 0.2) or a flat integer into hpAddValue,
/// and leaves the other field as it was.
/// </summary>
public class ProductEffectValueData_802 : EffectValueData
{
    public int hpAddValue;
    public float hpAddRate;
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
            hpAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            hpAddValue = int.Parse(str);
        }
    }
}
