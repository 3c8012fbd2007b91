/*
 * Title row holding an id and a name; ResfrshConfigText reloads only the name and keeps the id set
 * by EncodeJson.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏名称暂时命名为冠词
/// </summary>
public class GameTitleVO : BaseConfigVO
{
	/// <summary>
	/// 名称
	/// </summary>
	public string name;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
	}
}
