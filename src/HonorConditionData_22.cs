/*
 * Met once GetCurrDay reaches the configured day. This class listens on GameManager's own day
 * change event rather than on the store dispatcher.
 */
using UnityEngine;

//游戏时间推进到N天
public class HonorConditionData_22 : HonorConditionData
{
	private int day;

	public override void EncodeString(string str)
	{
		day = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<GameManager>.GetInstance().onGameDayChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<GameManager>.GetInstance().onGameDayChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// With day 10 configured, the condition matches on day 10 and on every later day.
		if (BaseSingle<GameManager>.GetInstance().GetCurrDay() >= day) return true;
		return false;
	}
}
