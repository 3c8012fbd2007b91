/*
 * Mood-loss row holding an icon, a loss amount and a description. EncodeJson fills every field,
 * and ResfrshConfigText replaces only text, so id, icon and value stay as they were first loaded.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 店员心情折损配置数据
/// </summary>
public class ClerkMoodVO : BaseConfigVO
{
	/// <summary>
	/// 图标
	/// </summary>
	public string icon;

	/// <summary>
	/// 折损数值
	/// </summary>
	public int value;

	/// <summary>
	/// 描述文本
	/// </summary>
	public string text;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.icon = jsonData["icon"].ToString();
		this.value = int.Parse(jsonData["value"].ToString());
		this.text = jsonData["text"].ToString();
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.text = jsonData["text"].ToString();
	}
}
