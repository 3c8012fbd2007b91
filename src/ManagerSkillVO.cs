/*
 * Management skill row holding a weight, a random flag and one effect. OfficeName reads the office
 * type from that effect, which must hold ManagerEffectValueData.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 管理技能静态数据
/// </summary>
public class ManagerSkillVO : BaseConfigVO
{
	/// <summary>
	/// 技能故事背景
	/// </summary>
	public string desc;

	/// <summary>
	/// 是否随机
	/// </summary>
	public bool isRandom;

	/// <summary>
	/// 技能效果
	/// </summary>
	public BaseEffectData effect;

	/// <summary>
	/// 权重
	/// </summary>
	public int weight;

	public string OfficeName
	{
		get
		{
			// If effectValue is not ManagerEffectValueData, the as-cast gives null and this line
			// throws NullReferenceException; an undefined office number prints as digits.
			return ((StoreOfficeType)(this.effect.effectValue as ManagerEffectValueData).officeType).ToString();
		}
	}

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.desc = jsonData["desc"].ToString();
		// Only the exact text "1" makes the skill random.
		this.isRandom = (jsonData["isRandom"].ToString() == "1");
		this.effect = new BaseEffectData();
		this.effect.EncodeEffectValue(jsonData["effect"].ToString());
		this.weight = int.Parse(jsonData["weight"].ToString());
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.desc = jsonData["desc"].ToString();
	}
}
