/*
 * Counts store case placements, either of every case or only of cases at one level. The counts are
 * summed from GameManager's case info dictionary each time the case store count change event
 * fires.
 */
using UnityEngine;
using System.Collections.Generic;

//CaseN设施累计摆放N次
public class HonorConditionData_16 : HonorConditionData
{
	private int caseLevel;
	private int count;

	/// <summary>
	/// The expected form is "level^count". For example, "2^5" needs five placements of level-2
	/// cases. A string with fewer parts throws.
	/// </summary>
	public override void EncodeString(string str)
	{
		string[] args = str.Split('^');
		caseLevel = int.Parse(args[0]);
		count = int.Parse(args[1]);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("CASE_STORE_COUNT_CHANGE", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("CASE_STORE_COUNT_CHANGE", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		Dictionary<int, StoreCaseInfoData> cDic = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoDic();

		int currCount = 0;

		// Level 0 acts as a wildcard and sums storeCount over every case.
		if (caseLevel == 0)
		{
			foreach(StoreCaseInfoData cD in cDic.Values)
			{
				currCount += cD.storeCount;
			}
		}
		else
		{
			// Cases whose caseVO.level differs add nothing, so a level that no case has gives 0.
			foreach(StoreCaseInfoData cD in cDic.Values)
			{
				if (cD.caseVO.level == caseLevel)
				{
					currCount += cD.storeCount;
				}
			}
		}

		// Inclusive: with count 5, five placements are needed to match.
		if (currCount >= count) return true;

		return false;
	}
}
