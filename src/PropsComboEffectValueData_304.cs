/// <summary>
/// Parses "visitorAudType_amount" so that "2_15%" gives visitorAudType 2 and rate 0.15, and "2_40"
/// gives value 40. DecodeString puts the "2_" prefix back in front of the base text, which turns
/// the first example back into "2_15%".
/// </summary>
public class PropsComboEffectValueData_304 : PropsComboEffectValueData
{
    public int visitorAudType;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('_');
        string tempStr = dataArrays[0];
        visitorAudType = int.Parse(tempStr);
        tempStr = dataArrays[1];
        int charIndex = tempStr.IndexOf('%');
        if (charIndex != -1)
        {
            tempStr = tempStr.Remove(charIndex, 1);
            rate = float.Parse(tempStr) * 0.01f;
        }
        else
        {
            value = int.Parse(tempStr);
        }
    }
    public override string DecodeString()
    {
        return visitorAudType + "_" + base.DecodeString();
    }
}
