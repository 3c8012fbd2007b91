/*
 * Holds one clerk-level row: its id, the mood cap and the experience cap, each parsed from text
 * with int.Parse, which throws on non-numeric input.
 */
using LitJson;

/// <summary>
/// 店员等级信息静态数据
/// </summary>
public class ClerkLvInfoVO : BaseConfigVO
{
    /// <summary>
    /// 心情值上限
    /// </summary>
    public int mood;

    /// <summary>
    /// 经验值上限
    /// </summary>
    public int expLimit;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.mood = int.Parse(jsonData["mood"].ToString());
        this.expLimit = int.Parse(jsonData["expLimit"].ToString());
    }
}
