/*
 * Met on the end-of-day event when every configured visitor of the region is in the store's
 * visitor dictionary, has been obtained and is at max level.
 */
using UnityEngine;
using System.Collections.Generic;

//完成某地区单日业务
public class StoreSkinConditionData_602 : StoreSkinConditionData
{
	private int regionID;
	
	public override void EncodeString(string str)
	{
		regionID = int.Parse(str);
	}

	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("OVER_THIS_DAY", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("OVER_THIS_DAY", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		List<VisitorVO> visitorVOList = BaseSingle<ConfigManager>.GetInstance().GetVisitorWithRegion(regionID);
		Dictionary<int, StoreVisitorInfoData> svDic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
		StoreVisitorInfoData visitorDA;
		foreach(VisitorVO vVO in visitorVOList)
		{
			// The check stops at the first visitor that is missing from the dictionary, not yet
			// obtained or below max level. Later visitors are not examined.
			if (!svDic.TryGetValue(vVO.id, out visitorDA))
			{
				return false;
			}
			if (!visitorDA.IsGet)
			{
				return false;
			}
			if (!visitorDA.IsMaxLevel)
			{
				return false;
			}
		}

		// A region with no configured visitors passes.
		return true;
	}
}
