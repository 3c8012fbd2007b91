/*
 * Compares the type carried by the GET_ALL_ILL event with the configured type. The handler stores
 * that type in tempType before ReachCondition, so only the latest event's type is judged.
 */
using UnityEngine;

//诺玛的试练
public class HonorConditionData_26 : HonorConditionData
{
    private int illType;
    private int tempType;

	public override void EncodeString(string str)
	{
        // The config string is read as a single integer type.
        illType = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
        BaseSingle<EventManager>.GetInstance().AddListener("GET_ALL_ILL", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
        BaseSingle<EventManager>.GetInstance().RemoveListener("GET_ALL_ILL", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
        tempType = e.GetParameter<int>("type");
        ReachCondition();
	}

	public override bool MatchCondition()
	{
        return tempType == illType;
	}
}
