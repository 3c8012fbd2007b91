/*
 * Met once GameManager's fair win count reaches the number parsed from config; each win-count
 * change event calls ReachCondition so the count is checked again.
 */
using UnityEngine;

//在展销会中获得N次胜利
public class HonorConditionData_10 : HonorConditionData
{
    private int count;

    public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}

	public override void RegisterCondition()
	{
        StoreStateEventDispatcher.onFairWinCountChange.AddListener(OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
    {
        StoreStateEventDispatcher.onFairWinCountChange.RemoveListener(OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
        // The test is inclusive: with count 3, the third win already matches.
        if (BaseSingle<GameManager>.GetInstance().FairWinCount >= count) return true;
        return false;
	}
}
