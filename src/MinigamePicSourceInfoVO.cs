using LitJson;
using UnityEngine;

/// <summary>
/// 小游戏中图片来源配置表
/// </summary>
public class MinigamePicSourceInfoVO : BaseConfigVO
{
	/// <summary>
	/// 图片类型
	/// </summary>
	public int type;

	/// <summary>
	/// 小图片
	/// </summary>
	public string icon;

	/// <summary>
	/// All three columns are required; type must be an integer.
	/// </summary>
	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.type = int.Parse(jsonData["type"].ToString());
		this.icon = jsonData["icon"].ToString();
	}
}
