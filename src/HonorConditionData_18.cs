/*
 * Tracks GameManager's SetCaseModCount: the mod count change event calls ReachCondition, and
 * MatchCondition compares that count with the threshold parsed from config.
 */
using UnityEngine;

//改装收银台摆放N次
public class HonorConditionData_18 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onSetCaseModCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onSetCaseModCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// Equal values match: a threshold of 10 is met when SetCaseModCount is 10.
		if (BaseSingle<GameManager>.GetInstance().SetCaseModCount >= count) return true;
		return false;
	}
}
