/*
 * Parses one clerk-initialisation row into two weighted tables, one for level and one for
 * education, and then draws random values from them. EncodeJson fills levelDic and eduDic from
 * "key,weight|key,weight" strings and sums the weights into maxLevelValue and maxEduValue.
 * GetRandomLevel and GetRandomEdu need those totals, so EncodeJson must run before either of them.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 店员初始化交换数据对象
/// </summary>
public class ClerkInitVO : BaseConfigVO
{
	/// <summary>
	/// 初始化来源
	/// </summary>
	public int source;

	/// <summary>
	/// 等级
	/// </summary>
	public int maxLevelValue;

	/// <summary>
	/// Maps each level to its weight; the weights together add up to maxLevelValue.
	/// </summary>
	public Dictionary<int, int> levelDic;
	/// <summary>
	/// 学历
	/// </summary>
	public int maxEduValue;

	public Dictionary<int, int> eduDic;

	public override void EncodeJson(JsonData jsonData)
	{
		this.source = int.Parse(jsonData["source"].ToString());
		this.levelDic = new Dictionary<int, int>();
		this.maxLevelValue = 0;
		string[] array;
		string[] array2 = jsonData["level"].ToString().Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < array2.Length; i++)
		{
			string text = array2[i];
			array = text.Split(new char[]
			{
				','
			});
			// Each segment needs a comma and two ints, or an IndexOutOfRangeException or
			// FormatException is thrown; a repeated key throws from Dictionary.Add.
			this.levelDic.Add(int.Parse(array[0]), int.Parse(array[1]));
			this.maxLevelValue += int.Parse(array[1]);
		}
		this.eduDic = new Dictionary<int, int>();
		this.maxEduValue = 0;
		array2 = jsonData["edu"].ToString().Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < array2.Length; i++)
		{
			string text = array2[i];
			array = text.Split(new char[]
			{
				','
			});
			this.eduDic.Add(int.Parse(array[0]), int.Parse(array[1]));
			this.maxEduValue += int.Parse(array[1]);
		}
		// The source value also becomes the row id.
		this.id = this.source;
	}

	public int GetRandomLevel()
	{
		// Weighted pick: with weights {1:3, 2:1} the total is 4, so a roll of 0–2 returns 1, and a
		// roll of 3 drops to 0 after subtracting 3 and returns 2; the int Range excludes its upper
		// bound.
		int num = UnityEngine.Random.Range(0, this.maxLevelValue);
		foreach (int num2 in this.levelDic.Keys)
		{
			int num3 = this.levelDic[num2];
			if (num < num3)
			{
				return num2;
			}
			num -= num3;
		}
		// Reached only when no weight takes the roll, for example when every weight is 0, so
		// Range(0, 0) gives 0 and 0 < 0 never holds.
		return 0;
	}

	public int GetRandomEdu()
	{
		// Uses the same weighted walk as GetRandomLevel, over eduDic and maxEduValue.
		int num = UnityEngine.Random.Range(0, this.maxEduValue);
		foreach (int num2 in this.eduDic.Keys)
		{
			int num3 = this.eduDic[num2];
			if (num < num3)
			{
				return num2;
			}
			num -= num3;
		}
		return 0;
	}
}
