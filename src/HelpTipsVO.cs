/*
 * Help tip row: title, picture name and body text. EncodeJson reads all three along with the id,
 * and ResfrshConfigText reloads only title and helpText, so helpPic keeps its first-loaded value.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 帮助提示数据
/// </summary>
public class HelpTipsVO : BaseConfigVO
{
	/// <summary>
	/// 帮助提示标题
	/// </summary>
	public string title;

	/// <summary>
	/// 帮助提示的图片
	/// </summary>
	public string helpPic;

	/// <summary>
	/// 帮助提示的文本
	/// </summary>
	public string helpText;

	public override void EncodeJson(JsonData jsonData)
	{
        this.id = int.Parse(jsonData["id"].ToString());
		this.title = jsonData["title"].ToString();
		this.helpPic = jsonData["helpPic"].ToString();
		this.helpText = jsonData["helpText"].ToString();
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
        this.title = jsonData["title"].ToString();
        this.helpText = jsonData["helpText"].ToString();
	}
}
