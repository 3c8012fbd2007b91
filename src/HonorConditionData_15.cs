/*
 * Interview condition: each interview count change event calls ReachCondition, and MatchCondition
 * holds once GameManager's InterviewCount is at least the parsed count.
 */
using UnityEngine;

//任意次面试
public class HonorConditionData_15 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		// A configured count of 0 or below matches at once.
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onInterviewCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onInterviewCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		if (BaseSingle<GameManager>.GetInstance().InterviewCount >= count) return true;
		return false;
	}
}
