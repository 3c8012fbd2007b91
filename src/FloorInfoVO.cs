using LitJson;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reward type codes used for floor rewards.
/// </summary>
public class FloorInfoRewardType
{
	/// <summary>
	/// 店员空位
	/// </summary>
	public const int ClerkMaxCount = 1;

	/// <summary>
	/// 天赋点
	/// </summary>
	public const int TalentPoint = 2;

	/// <summary>
	/// 最大库存数
	/// </summary>
	public const int StoreMaxCapacity = 3;

	/// <summary>
	/// 楼层主题
	/// </summary>
	public const int FloorTheme = 4;
}

/// <summary>
/// 楼层信息配置
/// </summary>
public class FloorInfoVO : BaseConfigVO
{
	/// <summary>
	/// 楼层数量
	/// </summary>
	public int floorCount;

	/// <summary>
	/// 租赁费
	/// </summary>
	public int rentCost;

	/// <summary>
	/// 扩建楼层排名限制
	/// </summary>
	public int rankCondition;

	/// <summary>
	/// 扩建所需金额
	/// </summary>
	public int buildCost;

	/// <summary>
	/// 扩建所需时间
	/// </summary>
	public int buildTime;

	/// <summary>
	/// 奖励信息
	/// </summary>
	public string reward;

	/// <summary>
	/// 受效果影响的实际扩建所需金钱
	/// </summary>
	public int BuildCost
	{
		// Applies the multiplier first, then the additive offset, and never goes below 0. For
		// example 1000 × 0.8 − 100 = 700.
		get
		{
			float rate = 1f;
			int value = 0;
			BaseSingle<StoreEffectExecuteManager>.GetInstance().Get扩建楼层所需金钱的变化(ref value, ref rate);
			return Mathf.Max((int)(this.buildCost * rate) + value, 0);
		}
	}

	/// <summary>
	/// 受效果影响的实际扩建所需时间
	/// </summary>
	public int BuildTime
	{
		// Same as BuildCost but clamped to at least 1. For example 10 × 0.5 − 20 gives 1.
		get
		{
			float rate = 1f;
			int value = 0;
			BaseSingle<StoreEffectExecuteManager>.GetInstance().Get扩建楼层所需时间的变化(ref value, ref rate);
			return Mathf.Max((int)(this.buildTime * rate) + value, 1);
		}
	}

	public override void EncodeJson(JsonData jsonData)
	{
		this.floorCount = int.Parse(jsonData["floorCount"].ToString());
		this.rentCost = int.Parse(jsonData["rentCost"].ToString());
		this.rankCondition = int.Parse(jsonData["rankCondition"].ToString());
		this.buildCost = int.Parse(jsonData["buildCost"].ToString());
		this.buildTime = int.Parse(jsonData["buildTime"].ToString());
		this.reward = jsonData["reward"].ToString();
		// The row is keyed by floor count.
		this.id = this.floorCount;
	}
}
