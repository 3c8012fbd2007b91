/// <summary>
/// Decodes one drop entry from "type^id^maxCount^weight", so "2^10^3^50" gives type 2, id 10,
/// maxCount 3 and weight 50. Fewer than four '^' parts, or a non-integer part, throws.
/// </summary>
public class StationDropVO : BaseVO
{
    public StoreProductType dropType;
    public int dropId;
    public int maxCount;
    public int weight;

    public override void EncodeString(string str)
    {
        string[] strs = str.Split('^');
        dropType = (StoreProductType)int.Parse(strs[0]);
        dropId = int.Parse(strs[1]);
        maxCount = int.Parse(strs[2]);
        weight = int.Parse(strs[3]);
    }
}
