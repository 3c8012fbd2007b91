/// <summary>
/// Holds one integer supplier id parsed from the whole string.
/// </summary>
public class NewsEffectValueData_3101 : EffectValueData
{
    public int supplierID;

    public override void EncodeString(string str)
    {
        supplierID = int.Parse(str);
    }
}
