/*
 * Generic skin condition keyed by an event name taken directly from config. The named event calls
 * ReachCondition, and MatchCondition always returns true.
 */
using UnityEngine;

public class StoreSkinConditionData_603 : StoreSkinConditionData
{
	private string eventSign;
	
	public override void EncodeString(string str)
	{
        // EncodeString must run before RegisterCondition, since eventSign is null until then.
        eventSign = str;
	}

	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener(eventSign, OnTriggerConditionHandle);
	}
	
	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener(eventSign, OnTriggerConditionHandle);
	}
	
	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}
	
	public override bool MatchCondition()
	{
		return true;
	}
}
