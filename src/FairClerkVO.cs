/*
 * Recruitment-screen clerk row. Ability values are assigned by position from a "|" list, following
 * the ClerkAbilityType values in Enum.GetValues order and stopping at luck. Skills and duty
 * preferences come from comma lists in which "-1" means none.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 招聘界面店员配置
/// </summary>
public class FairClerkVO : BaseConfigVO
{
	/// <summary>
	/// 名字
	/// </summary>
	public string name;

	/// <summary>
	/// 立绘图片
	/// </summary>
	public string image;

	/// <summary>
	/// 属性
	/// </summary>
	public Dictionary<ClerkAbilityType, int> ability;

	/// <summary>
	/// 职务偏好
	/// </summary>
	public List<ClerkDutyType> dutyList;

	/// <summary>
	/// 技能
	/// </summary>
	public List<int> skills;

	/// <summary>
	/// 对立面指数
	/// </summary>
	public int opponent;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
		this.image = jsonData["image"].ToString();
		this.opponent = int.Parse(jsonData["opponent"].ToString());
		this.ability = new Dictionary<ClerkAbilityType, int>();
		string[] array = jsonData["ability"].ToString().Split(new char[]
		{
			'|'
		});
		int num = 0;
		// The Nth segment goes to the Nth enum value. luck and every value after it get no entry,
		// extra segments are ignored, and too few segments throw IndexOutOfRangeException.
		foreach (ClerkAbilityType clerkAbilityType in Enum.GetValues(typeof(ClerkAbilityType)))
		{
			if (clerkAbilityType == ClerkAbilityType.luck)
			{
				break;
			}
			this.ability.Add(clerkAbilityType, int.Parse(array[num]));
			num++;
		}
		this.skills = new List<int>();
		string text = jsonData["skills"].ToString();
		// "-1" leaves skills empty.
		if (text != "-1")
		{
			array = text.Split(new char[]
			{
				','
			});
			for (int i = 0; i < array.Length; i++)
			{
				string text2 = array[i];
				this.skills.Add(int.Parse(text2));
			}
		}
		this.dutyList = new List<ClerkDutyType>();
		text = jsonData["duty"].ToString();
		// "-1" leaves dutyList empty; other numbers are cast to ClerkDutyType without a range
		// check.
		if (text != "-1")
		{
			array = text.Split(new char[]
			{
				','
			});
			for (int j = 0; j < array.Length; j++)
			{
				string text3 = array[j];
				this.dutyList.Add((ClerkDutyType)int.Parse(text3));
			}
		}
	}

	/// <summary>
	/// Only name is reloaded; ability, skills and duties keep their first-loaded values.
	/// </summary>
	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
	}
}
