/*
 * Parses a per-clerk personal row: plain fields, a default skill list, and two tables keyed by
 * ability type, one for default potential and one for default ability. EncodeJson builds
 * everything. ResfrshConfigText later swaps only name and desc.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 店员个性化数据
/// </summary>
public class ClerkSPInfoVO : BaseConfigVO
{
	/// <summary>
	/// 名字
	/// </summary>
	public string name;

	/// <summary>
	/// 资源名字
	/// </summary>
	public string asset;

	/// <summary>
	/// 默认技能
	/// </summary>
	public List<int> defaultSkills;

	/// <summary>
	/// 经营技能
	/// </summary>
	public int mgrSkill;

	/// <summary>
	/// 默认等级
	/// </summary>
	public int defaultLv;

	/// <summary>
	/// 默认属性值
	/// </summary>
	public Dictionary<ClerkAbilityType, int> defaultAbility;

	/// <summary>
	/// 默认潜力值
	/// </summary>
	public Dictionary<ClerkAbilityType, int> defaultPotential;

	/// <summary>
	/// 默认学历
	/// </summary>
	public int defaultEdu;

	/// <summary>
	/// 默认专业
	/// </summary>
	public int defaultMajor;

	/// <summary>
	/// 描述
	/// </summary>
	public string desc;

	/// <summary>
	/// 是否随机出现在招聘列表
	/// </summary>
	public int isRandom;

	/// <summary>
	/// 解锁描述
	/// </summary>
	public string unlockDesc;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
		this.asset = jsonData["asset"].ToString();
		this.defaultLv = int.Parse(jsonData["defaultLv"].ToString());
		this.defaultEdu = int.Parse(jsonData["defaultEdu"].ToString());
		this.defaultMajor = int.Parse(jsonData["defaultMajor"].ToString());
		this.mgrSkill = int.Parse(jsonData["mgrSkill"].ToString());
		this.isRandom = int.Parse(jsonData["isRandom"].ToString());
		this.unlockDesc = jsonData["unlockDesc"].ToString();
		this.defaultSkills = new List<int>();
		// "-1" marks "no default skills"; defaultSkills is then left as an empty list, not null.
		string text = jsonData["defaultSkills"].ToString();
		if (text != "-1")
		{
			string[] array = text.Split(new char[]
			{
				','
			});
			for (int i = 0; i < array.Length; i++)
			{
				string text2 = array[i];
				this.defaultSkills.Add(int.Parse(text2));
			}
		}
		this.defaultPotential = new Dictionary<ClerkAbilityType, int>();
		// The format is "abilityType,value|abilityType,value", for example "1,5|2,8" gives
		// {(ClerkAbilityType)1:5, (ClerkAbilityType)2:8}. The number is cast to the enum without a
		// range check, and a repeated type throws from Add.
		string[] array2 = jsonData["defaultPotential"].ToString().Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < array2.Length; i++)
		{
			string text3 = array2[i];
			string[] array3 = text3.Split(new char[]
			{
				','
			});
			this.defaultPotential.Add((ClerkAbilityType)int.Parse(array3[0]), int.Parse(array3[1]));
		}
		this.defaultAbility = new Dictionary<ClerkAbilityType, int>();
		// Uses the same format as defaultPotential, with no "-1" check, so every segment must hold
		// two ints.
		array2 = jsonData["defaultAbility"].ToString().Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < array2.Length; i++)
		{
			string text4 = array2[i];
			string[] array4 = text4.Split(new char[]
			{
				','
			});
			this.defaultAbility.Add((ClerkAbilityType)int.Parse(array4[0]), int.Parse(array4[1]));
		}
	}

	/// <summary>
	/// unlockDesc is not reloaded here, so it keeps the text from EncodeJson.
	/// </summary>
	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
	}
}
