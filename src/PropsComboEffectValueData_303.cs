/// <summary>
/// Fills the inherited rate from a percentage ("15%" gives 0.15), or the inherited value from a
/// plain integer, in the form the base DecodeString writes back.
/// </summary>
public class PropsComboEffectValueData_303 : PropsComboEffectValueData
{
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
            rate = float.Parse(str) * 0.01f;
        }
        else
        {
            value = int.Parse(str);
        }
    }
}
