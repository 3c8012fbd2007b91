/*
 * One display box in a fair store. It holds the shelved product, its store and box indices, and
 * derived stats: Heat, Pop, Price and Audience per visitor type. Each stat is the product's config
 * value scaled by (1 + combo rate) plus a flat combo value. RefreshPropsToPropsComboEffect resets
 * and re-sums those combo modifiers from the store's active combos, and RefershValue then
 * recomputes the stats; FairStoreEntityData calls them in that order. OpenBox counts down the
 * shelf time, and the box counts as active once it has a product and the countdown has reached
 * zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


public class FairStoreBoxEntityData : BaseVO
{


	/// <summary>
	/// 所有可以出现的类型
	/// </summary>
	public Dictionary<int, int> Audience = null;


	#region 属性面板数据
	/// <summary>
	/// 商品ID
	/// </summary>
	public int propsID = 0;

	public FairPropsInfoData fpiDA = null;

	/// <summary>
	/// 商店索引
	/// </summary>
	public int storeIndex = 0;
	/// <summary>
	/// 柜子格子的索引
	/// </summary>
	public int boxIndex = 0;
	/// <summary>
	/// 是否未完成
	/// </summary>
	public bool isInComplete = false;

	/// <summary>
	/// 是否待维修
	/// </summary>
	public bool isFix = false;
	/// <summary>
	/// 是否待销毁
	/// </summary>
	public bool isDestroy = false;

	//------------------------------------------------
	public FairStoreBoxItemUI itemUI = null;
	//------------------------------------------------


	#region 属性变化派发器
	private EventDispatcher<EventData> onPropsChangeDispatcher = null;
	/// <summary>
	/// Created on first access. SetProps and UnSetProps dispatch only after something has read this
	/// property.
	/// </summary>
	public EventDispatcher<EventData> OnPropsChange
	{
		get
		{
			if (onPropsChangeDispatcher == null)
			{
				onPropsChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onPropsChangeDispatcher;
		}
	}
	#endregion

	public FairStoreBoxEntityData()
	{
		Audience = new Dictionary<int, int>();
		PCAudience = new Dictionary<int, int>();
		PCAudienceRate = new Dictionary<int, float>();

		int key;
		// Seeds every VisitorType key with zero, so indexer reads of those keys later find an
		// entry.
		foreach (var type in Enum.GetValues(typeof(VisitorType)))
		{
			key = (int) type;
			Audience[key] = PCAudience[key] = 0;
			PCAudienceRate[key] = 0.0F;
		}
	}
	#endregion




	#region 设置商品

	/// <summary>
	/// Stats are recomputed right away from the product's PropsVO and whatever combo modifiers the
	/// box already holds.
	/// </summary>
	public void SetProps(FairPropsInfoData _fpiDA)
	{
		fpiDA = _fpiDA;
		propsID = fpiDA.id;
		RefershValue();
		if (onPropsChangeDispatcher != null)
		{
			onPropsChangeDispatcher.Dispatcher(null);
		}
	}

	/// <summary>
	/// 没有商品
	/// </summary>
	public void UnSetProps()
	{
		// -1 means no product. Unsetting an empty box changes nothing and fires no event.
		if (propsID != -1)
		{
			propsID = -1;
			fpiDA = null;

			if (onPropsChangeDispatcher != null)
			{
				onPropsChangeDispatcher.Dispatcher(null);
			}
		}
	}

	/// <summary>
	/// 刷新柜子
	/// /// 真事件返回 True
	/// </summary>
	/// <param name="t"></param>
	/// <returns></returns>
	public bool OpenBox(float t)
	{
		// Needs a product. Once the time reaches zero it stays at 0, so every later call also
		// returns true and asks FairManager to refresh this store's combos again.
		fpiDA.shelfTime -= t;
		if (fpiDA.shelfTime <= 0)
		{
			fpiDA.shelfTime = 0;
			BaseSingle<FairManager>.GetInstance().RefreshPropsToPropsCombo(storeIndex);
			return true;
		}
		return false;
	}
	#endregion

	#region 商品属性
	/// <summary>
	/// 展开中 (官方的开启中)
	/// </summary>
	public bool IsInBox
	{
		get
		{
			if (fpiDA.shelfTime > 0)
				return true;
			return false;
		}
	}

	/// <summary>
	/// 是否保有商品
	/// </summary>
	/// <returns></returns>
	public bool HasProps()
	{
		if (propsID != -1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 是否在营业状态
	/// 有商品并且在铺开状态
	/// </summary>
	public bool IsActivity
	{
		// Example: a box with a product and shelfTime 0 is active, while one with shelfTime 3 is
		// still opening.
		get { return HasProps() && !IsInBox; }
	}

	/// <summary>
	/// 刷新属性
	/// (不保证性能)
	/// </summary>
	public void RefershValue()
	{
		var p = fpiDA.pVO;

		//热度计算
		float rate = 0.0F;
		int value = 0;
		// Example: heat 40, rate 0.25 and flat 5 give (int)(40 × 1.25) + 5 = 55, clamped to 0–100.
		// Pop and Price use the same formula without a clamp, and the int cast truncates toward
		// zero.
		rate = 1.0F + PCHeatRate;
		value = PCHeat;
		Heat = (int) (p.heat*rate) + value;
		Heat = Mathf.Clamp(Heat, 0, 100);
		//人气计算
		rate = 1.0F + PCPopRate;
		value = PCPop;
		Pop = (int) (p.pop*rate) + value;
		//利润计算
		rate = 1.0F + PCProfitRate;
		value = PCProfit;
		Price = (int) (p.price*rate) + value;
		//喜爱度计算
		RefreshAudience();
	}

	/// <summary>
	/// 刷新商品的喜爱度
	/// </summary>
	void RefreshAudience()
	{
		var p = fpiDA.pVO;
		//注意 (对1-4) 不包括5 
		
		TotalAudience = 0;
		int champion = 0;
		int detoryAudi;
		float rate = 0.0F;
		int value = 0;
		// Covers visitor types 1–4 only. A type takes the top spot only when it is strictly
		// greater, so ties go to the lower type. If no value is above 0, TopAudienceType keeps its
		// previous value. Example: 30, 50, 50, 10 gives top 2 and total 140.
		for (int i = 1; i <= 4; i++)
		{
			rate = 1.0F + PCAudienceRate[i];
			value = PCAudience[i];
			detoryAudi = (int)(p.audience[i] * rate) + value;
            if (detoryAudi > champion)
            {
                TopAudienceType = i;
                champion = detoryAudi;
            }
			Audience[i] = detoryAudi;
			TotalAudience += detoryAudi;
		}
	}
	#endregion

	#region 商店组合效果
	/// <summary>
	/// 商品热度变化
	/// </summary>
	private int PCHeat;
	/// <summary>
	/// 商品热度变化百分比
	/// </summary>
	private float PCHeatRate = 0;
	//----------------------------
	/// <summary>
	/// 商品热度
	/// </summary>
	public int Heat;

	/// <summary>
	/// 商品人气变化
	/// </summary>
	private int PCPop;
	/// <summary>
	/// 商品人气变化百分比
	/// </summary>
	private float PCPopRate = 0;
	//----------------------------
	/// <summary>
	/// 商品人气
	/// </summary>
	public int Pop;

	/// <summary>
	/// 商品售价变化
	/// </summary>
	private int PCProfit;
	/// <summary>
	/// 商品售价变化百分比
	/// </summary>
	private float PCProfitRate = 0;
	//----------------------------
	/// <summary>
	/// 商品价格
	/// </summary>
	public int Price;

	/// <summary>
	/// 商品组合数量 (至少包括本身)
	/// </summary>
	public int PropsComboLV = 0;

	/// <summary>
	/// 总共观众喜爱度总和
	/// </summary>
	public int TotalAudience = 0;

	/// <summary>
	/// 本商品 最受欢迎的
	/// </summary>
	public int TopAudienceType;
	/// <summary>
	/// 商品喜爱度变化
	/// </summary>
	public Dictionary<int, int> PCAudience;
	/// <summary>
	/// 商品喜爱度变化百分比
	/// </summary>
	public Dictionary<int, float> PCAudienceRate;
	//----------------------------


	/// <summary>
	/// 返回该商铺在商品组合中的效果
	/// </summary>
	public void RefreshPropsToPropsComboEffect(List<PropsComboVO> comboList)
	{
		// PropsComboLV counts the combos that contain this box's product, and their effects are
		// gathered for the sums below.
		PropsComboLV = 0;
		List<BaseEffectData> list = new List<BaseEffectData>();

		PropsComboEffectValueData_301 em301;
		PropsComboEffectValueData_302 em302;
		PropsComboEffectValueData_303 em303;
		PropsComboEffectValueData_304 em304;

		foreach (var vo in comboList)
		{
			if (vo.comboIDList.Contains(propsID))
			{
				PropsComboLV++;
				list.Add(vo.effect);
			}
		}

		// All modifiers are zeroed first so that repeated refreshes do not add up across calls.
		PCHeat = 0;
		PCHeatRate = 0;
		PCPop = 0;
		PCPopRate = 0;
		PCProfit = 0;
		PCProfitRate = 0;
		for (int i = 1; i <= 4; i++)
		{
			PCAudience[i] = 0;
			PCAudienceRate[i] = 0;
		}
		foreach (var ee in list)
		{
			if (ee.type == StoreEffectType.商品组合_商品热度变化)
			{
				em301 = ee.effectValue as PropsComboEffectValueData_301;
				PCHeat += em301.value;
				PCHeatRate += em301.rate;
			}
			else if (ee.type == StoreEffectType.商品组合_商品售价变化)
			{
				em302 = ee.effectValue as PropsComboEffectValueData_302;
				PCProfit += em302.value;
				PCProfitRate += em302.rate;
			}
			else if (ee.type == StoreEffectType.商品组合_商品人气变化)
			{
				em303 = ee.effectValue as PropsComboEffectValueData_303;
				PCPop += em303.value;
				PCPopRate += em303.rate;
			}
			else if (ee.type == StoreEffectType.商品组合_商品喜爱度变化)
			{
			    em304 = ee.effectValue as PropsComboEffectValueData_304;
                // visitorAudType 0 applies the value and rate to all four types, while any other
                // value targets that single type.
                if (em304.visitorAudType == 0)
                {
                    for (int i = 1; i <= 4; i++)
			        {
				        PCAudience[i] += em304.value;
				        PCAudienceRate[i] += em304.rate;
			        }
                }
                else
                {
                    PCAudience[em304.visitorAudType] += em304.value;
                    PCAudienceRate[em304.visitorAudType] += em304.rate;
                }
			}
		}
	}
	#endregion











	#region 继承父类方法
	public override void CleanUp()
	{
		base.CleanUp();
		// After CleanUp the dictionaries are gone, so RefershValue and the combo refresh can no
		// longer run on this object.
		propsID = -1;

		//展示相关
		itemUI = null;

		fpiDA = null;
		Audience.Clear();
		Audience = null;
		PCAudience.Clear();
		PCAudience = null;
		PCAudienceRate.Clear();
		PCAudienceRate = null;
	}
	#endregion
}
