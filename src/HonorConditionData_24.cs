/*
 * Counts store floor entities: a floor building completion event calls ReachCondition, and
 * MatchCondition compares the length of GetStoreFloorEtyList with the threshold.
 */
using UnityEngine;

//出现N个模块
public class HonorConditionData_24 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("FLOOR_BUILDING_COMPLETE", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("FLOOR_BUILDING_COMPLETE", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// Every listed floor counts, because IsBuilding is not checked here. Three floors meet a
		// threshold of 3.
		if (BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count >= count) return true;
		return false;
	}
}
