/*
 * Clerk design condition: each design count change event calls ReachCondition, and MatchCondition
 * compares GameManager's ClerkDesignCount with the parsed threshold.
 */
using UnityEngine;

//设计店员动作N次
public class HonorConditionData_20 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onClerkDesignCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onClerkDesignCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// The test is inclusive: a threshold of 2 is met on the second design.
		if (BaseSingle<GameManager>.GetInstance().ClerkDesignCount >= count) return true;
		return false;
	}
}
