using LitJson;
using UnityEngine;

/// <summary>
/// 店员潜力值相关配置数据
/// </summary>
public class ClerkPotentialVO : BaseConfigVO
{
    /// <summary>
    /// 最大值
    /// </summary>
    public int max;

    /// <summary>
    /// 权重
    /// </summary>
    public int weight;

    /// <summary>
    /// 影响关联的学历类型
    /// </summary>
    public int eduType;

    /// <summary>
    /// Every column must be an integer string or int.Parse throws during loading.
    /// </summary>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.max = int.Parse(jsonData["max"].ToString());
        this.weight = int.Parse(jsonData["weight"].ToString());
        this.eduType = int.Parse(jsonData["eduType"].ToString());
    }
}
