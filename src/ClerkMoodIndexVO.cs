/*
 * Mood-text row: EncodeJson loads the id, the mood bonus and the advice text, and
 * ResfrshConfigText reloads only moodText, so the numeric fields keep their first-loaded values.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 心情文本配置数据
/// </summary>
public class ClerkMoodIndexVO : BaseConfigVO
{
	/// <summary>
	/// 增加心情值
	/// </summary>
	public int addMoodValue;

	/// <summary>
	/// 建议文本
	/// </summary>
	public string moodText;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.addMoodValue = int.Parse(jsonData["addMoodValue"].ToString());
		this.moodText = jsonData["moodText"].ToString();
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.moodText = jsonData["moodText"].ToString();
	}
}
