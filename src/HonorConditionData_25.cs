/*
 * Judges a finished game from the FIN_GAME event. The handler copies the event's type and day, and
 * MatchCondition then requires type 1 and a finishing day no later than the configured day.
 */
using UnityEngine;

//委托商品中心，在N天内完成第一个任务
public class HonorConditionData_25 : HonorConditionData
{
    private int day;
    private int tempType;
    private int tempDay;

	public override void EncodeString(string str)
	{
        day = int.Parse(str);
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
        tempDay = e.GetParameter<int>("day");
		ReachCondition();
	}

	public override bool MatchCondition()
	{
        // The day test is inclusive: with day 5 configured, a finish on day 5 passes and a finish
        // on day 6 fails.
        if (tempType == 1 && tempDay <= day) return true;

		return false;
	}
}
