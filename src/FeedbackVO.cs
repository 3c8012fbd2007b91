using LitJson;
using System;
using UnityEngine;
/// <summary>
/// 意见箱配置
/// </summary>
public class FeedbackVO : BaseConfigVO
{
    /// <summary>
    /// 范围值 最小值
    /// </summary>
    public int minRange;
    /// <summary>
    /// 范围值 最大值
    /// </summary>
    public int maxRange;
    /// <summary>
    /// 作用到人气值的增减
    /// </summary>
    public float effect;
    /// <summary>
    /// 处理意见得到的武堂达到的等级
    /// </summary>
    public int level;
    /// <summary>
    /// value is written as "min,max". For example "10,50" gives minRange 10 and maxRange 50.
    /// </summary>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        var rangelist = jsonData["value"].ToString().Split(',');
        this.minRange = int.Parse(rangelist[0]);
        this.maxRange = int.Parse(rangelist[1]);
        // Stored as a fraction: a value of 25 becomes 0.25.
        this.effect = float.Parse(jsonData["effect"].ToString())*0.01f;
        this.level = int.Parse(jsonData["level"].ToString());
    }
}
