/*
 * Honor row that also tracks its own unlock. IsGet checks the global list of unlocked honors.
 * RegisterCondition builds a condition object from the condition string and listens for it being
 * reached. When it is reached, the handler grants the honor through GlobalDataManager and then
 * detaches itself.
 */
using LitJson;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 称号数据
/// </summary>
public class HonorVO : BaseConfigVO
{
    /// <summary>
    /// 理论索引。希望可以用enum管理不过次元比较高，so，用int值吧。
    /// </summary>
    public int index;
	/// <summary>
	/// 称号等级
	/// </summary>
	public int level;

	/// <summary>
	/// 称号名字
	/// </summary>
	public string name;

	/// <summary>
	/// 称号图标
	/// </summary>
	public string icon;

	/// <summary>
	/// 称号描述
	/// </summary>
	public string desc;

	/// <summary>
	/// 获取条件
	/// </summary>
	public string condition;

	/// <summary>
	/// Stays null until RegisterCondition first runs.
	/// </summary>
	public DynamicConditionData condDA;

	/// <summary>
	/// 是否已获取
	/// </summary>
	public bool IsGet
	{
		get
		{
			// Looked up on every read; the result is not cached.
			return BaseSingle<GlobalDataManager>.GetInstance().UnLockHonorList.Contains(this.id);
		}
	}

	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.level = int.Parse(jsonData["level"].ToString());
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
		this.icon = jsonData["icon"].ToString();
		this.condition = jsonData["condition"].ToString();
        this.index = int.Parse(jsonData["index"].ToString());

    }

	public override void ResfrshConfigText(JsonData jsonData)
	{
		this.name = jsonData["name"].ToString();
		this.desc = jsonData["desc"].ToString();
	}

    /// <summary>
    /// 注册监听。一个事件只需要注册唯一一次,所以放在启动里而不是Get时
    /// </summary>
    public void RegisterCondition()
    {
        // The condition object is parsed only on the first call and is reused by later calls.
        if (condDA == null)
            condDA = BaseConditionData.GetConditionData(condition) as HonorConditionData;
        condDA.onReachCondition.AddListener(OnReachConditionHandle);
        condDA.RegisterCondition();
    }
    /// <summary>
    /// 删除监听。已获得的一定要删除监听
    /// </summary>
    public void UnRegisterCondition()
    {
        // Does nothing if RegisterCondition never ran.
        if(condDA != null)
        {
            condDA.UnRegisterCondition();
            condDA.onReachCondition.RemoveListener(OnReachConditionHandle);
        }
    }

    private void OnReachConditionHandle(EventData e)
    {
        // The honor is granted first, and the listener is removed afterwards.
        BaseSingle<GlobalDataManager>.GetInstance().GetGameHonor(this.id);
        UnRegisterCondition();
    }
}
