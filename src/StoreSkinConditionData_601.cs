/*
 * Skin condition met on FIN_GAME when the finished game's type equals storyType and its diff
 * matches diffType. A diffType of 0 accepts any difficulty.
 */
using UnityEngine;

public class StoreSkinConditionData_601 : StoreSkinConditionData
{
	private int storyType;
	private int diffType;
	private int tempType;
    private int tempDiff;


	public override void EncodeString(string str)
	{
		// The config form is "type^diff". For example, "2^0" needs type 2 at any difficulty.
		string[] args = str.Split('^');
		storyType = int.Parse(args[0]);
		diffType = int.Parse(args[1]);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("FIN_GAME", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("FIN_GAME", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		// Values from the latest event are kept, so MatchCondition judges only the most recent
		// finished game.
		tempType = e.GetParameter<int>("type");
		tempDiff = e.GetParameter<int>("diff");
        ReachCondition();
	}

	public override bool MatchCondition()
	{
        if (tempType == storyType)
        {
            if (diffType == 0 || diffType == tempDiff) return true;
        }

		return false;
	}
}
