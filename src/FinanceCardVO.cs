/*
 * Finance card row: icon, type, name, description, the required cash amount and one effect parsed
 * by BaseEffectData.EncodeEffectValue. EncodeJson fills everything, and ResfrshConfigText later
 * replaces only name and desc.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 财政卡片数据
/// </summary>
public class FinanceCardVO : BaseConfigVO
{
    public string icon;
    /// <summary>
    /// 财政卡片类型
    /// </summary>
    public FinanceCardType type;
    /// <summary>
    /// 财政卡片名称
    /// </summary>
    public string name;
    /// <summary>
    /// 财政卡片描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 使用需要金额
    /// </summary>
    public int condition;

    /// <summary>
    /// 效果
    /// </summary>
    public BaseEffectData effect;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.icon = jsonData["icon"].ToString();
        this.name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
        // The number is cast to FinanceCardType without checking that it is a defined member.
        this.type = (FinanceCardType)int.Parse(jsonData["type"].ToString());
        this.condition = int.Parse(jsonData["condition"].ToString());
        this.effect = new BaseEffectData();
        // The whole effect string goes to one BaseEffectData, with no "-1" or "|" handling.
        this.effect.EncodeEffectValue(jsonData["effect"].ToString());
    }

    public override void ResfrshConfigText(JsonData jsonData)
    {
        this.name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
    }
}
