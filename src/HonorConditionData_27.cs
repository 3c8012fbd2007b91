/*
 * Daily spending condition: on the OVER_DAILY_INCOME event, MatchCondition compares the Tax field
 * of today's income data with the configured value.
 */
using UnityEngine;

//当日顾客消费N元
public class HonorConditionData_27 : HonorConditionData
{
	private int value;

	public override void EncodeString(string str)
	{
		value = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("OVER_DAILY_INCOME", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("OVER_DAILY_INCOME", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// Inclusive: a value of 500 is met when Tax is exactly 500.
		return BaseSingle<GameManager>.GetInstance().GetTodayIncomeData().Tax >= value;
	}
}
