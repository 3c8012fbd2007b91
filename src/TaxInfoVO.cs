/*
 * Parses one tax bracket row, a profit value and its rate.
 */
using LitJson;

/// <summary>
/// 税率配置
/// </summary>
public class TaxInfoVO : BaseConfigVO
{
    //真实利润
    public int profitValue;
    //税率
    public float taxRate;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.profitValue = int.Parse(jsonData["profitValue"].ToString());
        // Percent to fraction: 15 becomes 0.15.
        this.taxRate = float.Parse(jsonData["taxRate"].ToString()) * 0.01f;
    }
}
