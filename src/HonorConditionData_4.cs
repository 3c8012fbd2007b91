/*
 * Met when any floor that is not building reaches the configured combo count. A combo count change
 * event starts runner, and runner's callback calls ReachCondition.
 */
using UnityEngine;

//无建设成品收银台达到N连击
public class HonorConditionData_4 : HonorConditionData
{
	//成品收银台连击的次数
	private int count;

	private GameRunner runner;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}

	public override void RegisterCondition()
	{
		//成品收银台连击变化时,检测是否有未建设的收银台达到条件
		BaseSingle<EventManager>.GetInstance().AddListener("FLOOR_CONBO_COUNT_CHANGE", OnTriggerConditionHandle);

		runner = new GameRunner(RunnerHandle, 1);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("FLOOR_CONBO_COUNT_CHANGE", OnTriggerConditionHandle);

		if (runner != null)
		{
			runner.CleanUp();
			runner = null;
		}
	}

	/// <summary>
	/// The float argument is not used.
	/// </summary>
	private void RunnerHandle(float t)
	{
		ReachCondition();
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		// RegisterCondition must run first, because runner is created there and set to null on
		// unregister.
		runner.Start();
	}

	public override bool MatchCondition()
	{
		foreach (StoreFloorEntityData data in BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList())
		{
			if (!data.IsBuilding)
			{
				if (data.ComboCount >= count) return true;
			}
		}

		return false;
	}
}
