/*
 * Turnover condition: each total turnover change event calls ReachCondition, and MatchCondition
 * compares GameManager's TotalTurnoverExp with the parsed value, inclusive.
 */
using UnityEngine;

//周转金达到N
public class HonorConditionData_6 : HonorConditionData
{
	private int value;

	public override void EncodeString(string str)
	{
		// int.Parse throws if the config entry is not an integer.
		value = int.Parse(str);
	}

	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onTotalTurnoverChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onTotalTurnoverChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		if (BaseSingle<GameManager>.GetInstance().TotalTurnoverExp >= value) return true;
		return false;
	}
}
