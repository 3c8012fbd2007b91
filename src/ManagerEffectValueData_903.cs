/// <summary>
/// The whole string is the office type; the enum cast accepts any integer.
/// </summary>
public class ManagerEffectValueData_903 : ManagerEffectValueData
{
    public override void EncodeString(string str)
    {
        officeType = (ClerkJobType)int.Parse(str);
    }
}
