/*
 * Tracks fair participation: every join-count change event calls ReachCondition, and
 * MatchCondition reports whether GameManager's FairJoinCount has reached the configured threshold.
 */
using UnityEngine;

//参加N次展销会
public class HonorConditionData_11 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		// The config string must be a plain integer, because int.Parse throws on anything else.
		count = int.Parse(str);
	}

	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onFairJoinCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onFairJoinCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		if (BaseSingle<GameManager>.GetInstance().FairJoinCount >= count) return true;
		return false;
	}
}
