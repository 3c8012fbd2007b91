/*
 * Counts clerks at max level, optionally filtered by SP status. It recounts GameManager's clerk
 * dictionary on each clerk level-up event and compares the total with the threshold.
 */
using UnityEngine;
using System.Collections.Generic;

//将N名店员培养到满级
public class HonorConditionData_7 : HonorConditionData
{
    //type为0任意 1店员 2SP店员
    private int clerkType;
	private int count;

	public override void EncodeString(string str)
	{
		// The config form is "type^count". For example, "2^3" needs three max-level SP clerks.
		string[] args = str.Split('^');
		clerkType = int.Parse(args[0]);
		count = int.Parse(args[1]);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("CLERK_LEVElUP", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("CLERK_LEVElUP", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData e)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
        int currCount = 0;
        Dictionary<int, ClerkData> cDic = BaseSingle<GameManager>.GetInstance().GetClerkDic();

        // Clerks below max level are skipped.
        foreach (ClerkData data in cDic.Values)
        {
            if (data.IsMaxLevel)
            {
                // Type 0 counts every max-level clerk. In the branch below, && binds before ||, so
                // it reads as (type 1 and not SP) or (type 2 and SP). Any other type counts
                // nobody.
                if (clerkType == 0)
                {
                    currCount += 1;
                }
                else if (clerkType == 1 && !data.IsSPClerk || clerkType == 2 && data.IsSPClerk)
                {
                    currCount += 1;
                }
            }
        }

        if (currCount >= count)
        {
            return true;
        }

		return false;
	}
}
