/*
 * Met on FIN_GAME when the finished game's type equals the configured story type and its
 * difficulty matches. The handler stores the event's type and diff before ReachCondition, so the
 * latest finished game is judged.
 */
using UnityEngine;

//完成开启的无文化商场N关卡
public class HonorConditionData_5 : HonorConditionData
{
	private int storyType;
	private int diffType;
	private int tempType;
    private int tempDiff;

	public override void EncodeString(string str)
	{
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
		tempType = e.GetParameter<int>("type");
		tempDiff = e.GetParameter<int>("diff");
        ReachCondition();
	}

	public override bool MatchCondition()
	{
        if (tempType == storyType)
        {
            // diffType 0 accepts any difficulty. For example, "3^2" needs type 3 at diff 2.
            if (diffType == 0 || diffType == tempDiff) return true;
        }

		return false;
	}
}
