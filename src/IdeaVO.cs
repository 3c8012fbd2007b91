/*
 * Idea row with an icon, name, description, price, level and one effect parsed by BaseEffectData.
 * ColorName picks a rich-text colour from level: 1 is green, 2 is cyan, 3 is gold, and any other
 * level falls back to the same green as level 1.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 意见数据
/// </summary>
public class IdeaVO : BaseConfigVO
{
	/// <summary>
	/// 图标
	/// </summary>
	public string icon;

	/// <summary>
	/// 名字
	/// </summary>
	public string name;

	/// <summary>
	/// 效果
	/// </summary>
	public BaseEffectData effect;

	/// <summary>
	/// 描述
	/// </summary>
	public string desc;

	public int productPrice;

	public int level;

	public string ColorName
	{
		get
		{
			switch (this.level)
			{
			case 1:
				return "<color=#00ff00>" + this.name + "</color>";
			case 2:
				return "<color=#00ffde>" + this.name + "</color>";
			case 3:
				return "<color=#ffcc00>" + this.name + "</color>";
			default:
				return "<color=#00ff00>" + this.name + "</color>";
			}
		}
	}

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
		this.icon = jsonData["icon"].ToString();
		// The whole string goes to one BaseEffectData, with no "-1" check.
		string data = jsonData["effect"].ToString();
		this.effect = new BaseEffectData();
		this.effect.EncodeEffectValue(data);
		this.productPrice = int.Parse(jsonData["productPrice"].ToString());
		this.level = int.Parse(jsonData["level"].ToString());
	}

	/// <summary>
	/// Only name and desc are reloaded; the effect, price and level are kept.
	/// </summary>
	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
	}
}
