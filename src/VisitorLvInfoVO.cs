/*
 * Parses one visitor level row; id is set to the level, so the level number is the lookup key.
 */
using LitJson;

/// <summary>
/// 访客等级信息
/// </summary>
public class VisitorLvInfoVO : BaseConfigVO
{
    //等級
    public int level;
    //経験値上限
    public int expLimit;
    public override void EncodeJson(JsonData jsonData)
    {
        this.level = int.Parse(jsonData["level"].ToString());
        this.expLimit = int.Parse(jsonData["expLimit"].ToString());
        this.id = this.level;
    }
}
