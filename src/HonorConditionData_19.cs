/*
 * Clerk training condition: each training count change event calls ReachCondition, and
 * MatchCondition compares GameManager's TrainClerkCount with the parsed threshold.
 */
using UnityEngine;

//培训店员N次
public class HonorConditionData_19 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onTrainClerkCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onTrainClerkCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// The test is inclusive: a threshold of 5 is met on the fifth training.
		if (BaseSingle<GameManager>.GetInstance().TrainClerkCount >= count) return true;
		return false;
	}
}
