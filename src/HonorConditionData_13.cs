/*
 * Condition on money held: each currency change event calls ReachCondition, and MatchCondition
 * compares the store's 金钱 balance with the configured amount.
 */
using UnityEngine;

//持有N元
public class HonorConditionData_13 : HonorConditionData
{
	private int value;

	public override void EncodeString(string str)
	{
		value = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
        StoreStateEventDispatcher.onGameCurrencyChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
        StoreStateEventDispatcher.onGameCurrencyChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		// Only the 金钱 balance is read and other StoreCurrencyType balances are ignored. A balance
		// equal to the amount already matches.
		if (BaseSingle<GameManager>.GetInstance().GetStoreCurrency(StoreCurrencyType.金钱) >= value) return true;
		return false;
	}
}
