/// <summary>
/// Reads a percentage into addRate as a fraction; the % sign is optional, so "25%" and "25" both
/// give 0.25.
/// </summary>
public class OfficeEffectValueData_1104 : EffectValueData
{
    public float addRate;
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
        }
        addRate = float.Parse(str) * 0.01f;
    }
}
