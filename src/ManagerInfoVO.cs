/*
 * Manager row: four display texts, a comma list of tendency attributes, one effect, and a table of
 * required abilities. EncodeJson parses all of these, and ResfrshConfigText replaces only the four
 * texts.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 经理配置数据
/// </summary>
public class ManagerInfoVO : BaseConfigVO
{
	/// <summary>
	/// 名字
	/// </summary>
	public string name;

	/// <summary>
	/// 潜力属性
	/// </summary>
	public List<int> attribTendency;

	/// <summary>
	/// 能力属性描述
	/// </summary>
	public string listDesc;

	/// <summary>
	/// 目前还没有管理者显示的气泡文本
	/// </summary>
	public string NoMgrDesc;

	/// <summary>
	/// 交流界面对话文本
	/// </summary>
	public string talkDesc;

	/// <summary>
	/// 效果
	/// </summary>
	public BaseEffectData effect;

	/// <summary>
	/// 属性要求
	/// </summary>
	public Dictionary<ClerkAbilityType, int> requireAbility;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
		this.listDesc = jsonData["listDesc"].ToString();
		this.NoMgrDesc = jsonData["NoMgrDesc"].ToString();
		this.talkDesc = jsonData["talkDesc"].ToString();
		this.attribTendency = new List<int>();
		// There is no "-1" check; every comma segment must parse as an int.
		string[] array = jsonData["attribTendency"].ToString().Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			this.attribTendency.Add(int.Parse(text));
		}
		this.effect = new BaseEffectData();
		this.effect.EncodeEffectValue(jsonData["effect"].ToString());
		this.requireAbility = new Dictionary<ClerkAbilityType, int>();
		// Entries here are separated by "@", not "|". For example "1,30@2,20" gives
		// {(ClerkAbilityType)1:30, (ClerkAbilityType)2:20}, and a repeated type throws from Add.
		string[] array2 = jsonData["requireAbility"].ToString().Split(new char[]
		{
			'@'
		});
		for (int i = 0; i < array2.Length; i++)
		{
			string text2 = array2[i];
			string[] array3 = text2.Split(new char[]
			{
				','
			});
			this.requireAbility.Add((ClerkAbilityType)int.Parse(array3[0]), int.Parse(array3[1]));
		}
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
		this.listDesc = jsonData["listDesc"].ToString();
		this.NoMgrDesc = jsonData["NoMgrDesc"].ToString();
		this.talkDesc = jsonData["talkDesc"].ToString();
	}
}
