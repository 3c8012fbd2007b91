/// <summary>
/// Reads visitorType as a whole integer; text like "1.5" makes int.Parse throw.
/// </summary>
public class ClerkPreferenceEffectValueData_2027 : EffectValueData
{
    public int visitorType;
    public override void EncodeString(string str)
    {
        visitorType = int.Parse(str);
    }

}
