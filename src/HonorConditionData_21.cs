/*
 * No parameter is parsed. The guide completion event calls ReachCondition, and MatchCondition
 * always returns true, so the event arriving is the whole condition.
 */
using UnityEngine;

public class HonorConditionData_21 : HonorConditionData
{
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("GUIDE_COMPLETE", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("GUIDE_COMPLETE", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		return true;	
	}
}
