/*
 * Met when the talent event carries the configured talent ID. The handler stores the event's tID
 * in tempID before calling ReachCondition, so MatchCondition judges only the most recent talent
 * event.
 */
using UnityEngine;

//完成指定天赋
public class HonorConditionData_17 : HonorConditionData
{
	private int tempID;
	private int tID;

	public override void EncodeString(string str)
	{
		tID = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("STORE_TALENT", OnTriggerConditionHandle);
	}
	
	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("STORE_TALENT", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		tempID = eda.GetParameter<int>("tID");
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		if (tempID == tID) return true;
		return false;
	}
}
