/*
 * Met when the store visitor dictionary holds at least the configured number of entries. Each new
 * visitor event calls ReachCondition so the size is checked again.
 */
using UnityEngine;

public class HonorConditionData_9 : HonorConditionData
{
    private int count;

	public override void EncodeString(string str)
	{
        count = int.Parse(str);
	}
	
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
        // Dictionary entries are counted, so each visitor ID counts once.
        if (BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic().Count >= count) return true;
		return false;
	}
}
