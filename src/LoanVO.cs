using LitJson;
using UnityEngine;

/// <summary>
/// 接待界面愿望列表的配置数据
/// </summary>
public class LoanVO : BaseConfigVO
{
	/// <summary>
	/// 关联的NPC
	/// </summary>
	public int npcID;

	/// <summary>
	/// 数值
	/// </summary>
	public int value;

	/// <summary>
	/// 描述
	/// </summary>
	public string desc;

	/// <summary>
	/// 期限
	/// </summary>
	public int deadLine;

	/// <summary>
	/// 对话文本
	/// </summary>
	public string talkStr;

	/// <summary>
	/// The numeric fields must be integer strings or loading throws.
	/// </summary>
	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.npcID = int.Parse(jsonData["npcID"].ToString());
		this.value = int.Parse(jsonData["value"].ToString());
		this.desc = jsonData["desc"].ToString();
		this.deadLine = int.Parse(jsonData["deadLine"].ToString());
		this.talkStr = jsonData["talkStr"].ToString();
	}

	/// <summary>
	/// Only the description and talk text are localized.
	/// </summary>
	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.desc = jsonData["desc"].ToString();
		this.talkStr = jsonData["talkStr"].ToString();
	}
}
