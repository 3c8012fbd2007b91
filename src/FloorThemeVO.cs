/*
 * Floor theme row that combines base effects, conditional extra effects and the display data of a
 * derived product. EncodeJson builds effectList and effCondList from "|"-separated strings.
 * CompareCondition then tests a StoreFloorEntityData against every parsed condition.
 * ResfrshConfigText reloads the texts and rebuilds the condition list from the refreshed row.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 楼层主题数据
/// </summary>
public class FloorThemeVO : BaseConfigVO
{
	/// <summary>
	/// 名字
	/// </summary>
	public string name;

	/// <summary>
	/// 资源名字
	/// </summary>
	public string assets;

	/// <summary>
	/// 基础效果
	/// </summary>
	public List<BaseEffectData> effectList;

	/// <summary>
	/// 附加效果跟条件描述文本
	/// </summary>
	public string effText;

	/// <summary>
	/// 附加效果
	/// </summary>
	public List<BaseFloorConditionData> effCondList;

	/// <summary>
	/// 衍生产品的icon
	/// </summary>
	public string productIcon;

	/// <summary>
	/// 衍生产品的名字
	/// </summary>
	public string productName;

	/// <summary>
	/// 衍生产品的描述
	/// </summary>
	public string productDesc;

	/// <summary>
	/// 开放条件
	/// </summary>
	public int openCondition;

	/// <summary>
	/// 衍生产品的价格
	/// </summary>
	public int productPrice;

	/// <summary>
	/// 是否随机
	/// </summary>
	public bool isRandom;

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
		this.assets = jsonData["assets"].ToString();
		this.effText = jsonData["effText"].ToString();
		this.productIcon = jsonData["productIcon"].ToString();
		this.productName = jsonData["productName"].ToString();
		this.productDesc = jsonData["productDesc"].ToString();
		this.openCondition = int.Parse(jsonData["openCondition"].ToString());
		this.productPrice = int.Parse(jsonData["productPrice"].ToString());
		// isRandom is true only when the parsed number equals 1; non-numeric text throws.
		this.isRandom = (int.Parse(jsonData["isRandom"].ToString()) == 1);
		this.effectList = new List<BaseEffectData>();
		// There is no "-1" check here, so every segment, including a lone "-1", becomes a
		// BaseEffectData.
		foreach (string data in jsonData["effect"].ToString().Split(new char[]
		{
			'|'
		}))
		{
			BaseEffectData baseEffectData = new BaseEffectData();
			baseEffectData.EncodeEffectValue(data);
			this.effectList.Add(baseEffectData);
		}
		this.effCondList = new List<BaseFloorConditionData>();
		// string.Split always returns at least one element, so effCondList holds at least one
		// condition after this loop.
		foreach (string conditionStr in jsonData["effectCondition"].ToString().Split(new char[]
		{
			'|'
		}))
		{
			BaseFloorConditionData item = new BaseFloorConditionData(conditionStr);
			this.effCondList.Add(item);
		}
	}

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
		this.effText = jsonData["effText"].ToString();
		this.productName = jsonData["productName"].ToString();
		this.productDesc = jsonData["productDesc"].ToString();
		// The conditions are rebuilt, not just relabelled: the list is replaced with new
		// BaseFloorConditionData objects parsed from the refreshed row.
		this.effCondList = new List<BaseFloorConditionData>();
		foreach (string conditionStr in jsonData["effectCondition"].ToString().Split(new char[]
		{
			'|'
		}))
		{
			BaseFloorConditionData item = new BaseFloorConditionData(conditionStr);
			this.effCondList.Add(item);
		}
	}

	/// <summary>
	/// 比较店铺楼层条件
	/// </summary>
	public bool CompareCondition(StoreFloorEntityData fDA)
	{
		// Acts as a logical AND: the first condition whose Compare fails returns false, and true
		// comes back only when all of them pass.
		using (List<BaseFloorConditionData>.Enumerator enumerator = this.effCondList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				BaseFloorConditionData current = enumerator.Current;
				if (!current.Compare(fDA))
				{
					return false;
				}
			}
		}
		return true;
	}
}
