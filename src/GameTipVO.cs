/*
 * Tip-text row holding an id and one tip string; ResfrshConfigText reloads only the tip and keeps
 * the id set by EncodeJson.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// Game扩展界面歌词
/// </summary>
public class GameTipVO : BaseConfigVO
{
	/// <summary>
	/// 提示文本
	/// </summary>
	public string tip;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.tip = jsonData["tip"].ToString();
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.tip = jsonData["tip"].ToString();
	}
}
