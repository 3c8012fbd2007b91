/*
 * Clerk skill row with a list of mutually exclusive skill ids and a list of effects, each effect
 * built by BaseEffectData.EncodeEffectValue. ColorName wraps the name in a rich-text colour tag
 * chosen by the sign of prefer.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 店员技能静态数据
/// </summary>
public class ClerkSkillsVO : BaseConfigVO
{
	/// <summary>
	/// 名字
	/// </summary>
	public string name;

	/// <summary>
	/// 技能描述
	/// </summary>
	public string desc;

	/// <summary>
	/// 是否偏好
	/// </summary>
	public int prefer;

	/// <summary>
	/// 互斥技能组
	/// </summary>
	public List<int> mutex;

	/// <summary>
	/// 技能效果数据类
	/// </summary>
	public List<BaseEffectData> effectList;

	/// <summary>
	/// 是否刷新生成
	/// </summary>
	public bool isRefresh;

	/// <summary>
	/// 是否随机生成
	/// </summary>
	public bool isRandom;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
		this.prefer = int.Parse(jsonData["prefer"].ToString());
		// Only the exact text "1" yields true; "2" or "true" give false.
		this.isRefresh = (jsonData["isRefresh"].ToString() == "1");
		this.isRandom = (jsonData["isRandom"].ToString() == "1");
		this.mutex = new List<int>();
		// There is no "-1" check here, so "-1" is stored as a single entry of -1, and every comma
		// segment must parse as an int.
		string[] array = jsonData["mutex"].ToString().Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			this.mutex.Add(int.Parse(text));
		}
		this.effectList = new List<BaseEffectData>();
		string text2 = jsonData["effect"].ToString();
		// "-1" means the skill has no effects, and effectList stays empty; each "|" segment
		// otherwise gets its own BaseEffectData.
		if (text2 != "-1")
		{
			string[] array2 = text2.Split(new char[]
			{
				'|'
			});
			for (int i = 0; i < array2.Length; i++)
			{
				string effectStr = array2[i];
				BaseEffectData baseEffectData = new BaseEffectData();
				baseEffectData.EncodeEffectValue(effectStr);
				this.effectList.Add(baseEffectData);
			}
		}
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
	}

	public string ColorName
	{
		get
		{
			// prefer > 0 gives green, prefer < 0 gives red, and 0 gives gold; for example prefer
			// -2 yields "<color=#ff0000>name</color>".
			if (this.prefer > 0)
			{
				return "<color=#00ff00>" + this.name + "</color>";
			}
			if (this.prefer < 0)
			{
				return "<color=#ff0000>" + this.name + "</color>";
			}
			return "<color=#ffcc00>" + this.name + "</color>";
		}
	}
}
