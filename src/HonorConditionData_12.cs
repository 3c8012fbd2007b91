/*
 * Tracks GameManager's MissionCount: each mission-count change event calls ReachCondition, and
 * MatchCondition is true once that count reaches the threshold parsed from config.
 */
using UnityEngine;

//委托商品任务连续完成N次 
public class HonorConditionData_12 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onMissionCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onMissionCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// The comparison is inclusive, so threshold 4 matches at MissionCount 4.
		if (BaseSingle<GameManager>.GetInstance().MissionCount >= count) return true;
		return false;
	}
}
