/*
 * Sales condition: each total sale count change event calls ReachCondition, and MatchCondition
 * compares GameManager's TotalSaleCount with the parsed threshold.
 */
using UnityEngine;

//累计办理N次物品售卖
public class HonorConditionData_23 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		StoreStateEventDispatcher.onTotalSaleCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		StoreStateEventDispatcher.onTotalSaleCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// The test is inclusive: a threshold of 100 is met on the hundredth sale.
		if (BaseSingle<GameManager>.GetInstance().TotalSaleCount >= count) return true;
		return false;
	}
}
