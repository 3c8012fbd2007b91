/// <summary>
/// Parses either a percentage into expAddRate ("20%" gives 0.2) or a flat integer into expAddValue,
/// and leaves the other field as it was.
/// </summary>
public class ProductEffectValueData_803 : EffectValueData
{
    public int expAddValue;
    public float expAddRate;
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
            expAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            expAddValue = int.Parse(str);
        }
    }
}
