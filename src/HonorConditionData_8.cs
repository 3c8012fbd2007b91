/*
 * Met when visitors at Level 3 cover every region. On each new visitor event, MatchCondition
 * collects the regions of those visitors and compares how many there are with the region count.
 */
using UnityEngine;
using System.Collections.Generic;

//访客全部到达吐槽2
public class HonorConditionData_8 : HonorConditionData
{
    /// <summary>
    /// This value is read once when the instance is constructed, so ConfigManager's regionDic must
    /// be loaded by then.
    /// </summary>
    private int maxCount = BaseSingle<ConfigManager>.GetInstance().regionDic.Count;

    public override void RegisterCondition()
	{
        BaseSingle<EventManager>.GetInstance().AddListener("GET_NEW_VISITOR", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
        BaseSingle<EventManager>.GetInstance().RemoveListener("GET_NEW_VISITOR", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
        Dictionary<int, int> regDic = new Dictionary<int, int>();
        Dictionary<int, StoreVisitorInfoData> cDic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        foreach (StoreVisitorInfoData visitorDA in cDic.Values)
        {
            if (visitorDA.Level == 3)
            {
                // The dictionary keys act as a set: three such visitors in one region add only one
                // entry.
                regDic[visitorDA.vVO.region] = 1;
            }
        }

		if (regDic.Count == maxCount) return true;
		return false;
	}
}
