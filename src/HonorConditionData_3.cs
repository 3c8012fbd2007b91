/*
 * Story-mode condition that requires every product of the chosen suppliers to be signed.
 * EncodeString builds the supplier list, and each SIGN_NEW_PROPS event calls ReachCondition.
 * MatchCondition checks each supplier's signed list against its configured product count.
 */
using System;
using System.Collections.Generic;

public class HonorConditionData_3 : HonorConditionData
{
    private List<int> sList;

    public override void EncodeString(string str)
    {
        int id = int.Parse(str);

        // ID 0 selects every configured supplier except key 0. Any other ID selects only that
        // supplier.
        if (id == 0)
        {
            sList = new List<int>(BaseSingle<ConfigManager>.GetInstance().supplierDic.Keys);
            sList.Remove(0);
        }
        else
        {
            sList = new List<int>() { id };
        }
    }

    public override void RegisterCondition()
    {
        BaseSingle<EventManager>.GetInstance().AddListener("SIGN_NEW_PROPS", OnTriggerConditionHandle);
    }

    public override void UnRegisterCondition()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("SIGN_NEW_PROPS", OnTriggerConditionHandle);
    }

    private void OnTriggerConditionHandle(EventData e)
    {
        ReachCondition();
    }

    public override bool MatchCondition()
    {
        GameModeType curr = BaseSingle<GameManager>.GetInstance().GameMode;

        if (curr == GameModeType.StoryMode)
        {
            // One unfinished supplier fails the whole check. An empty supplier list passes in
            // story mode.
            foreach(int sID in sList)
            {
                if (!IsOverSignSupplier(sID)) return false;
            }

            return true;
        }

        return false;
    }

    private bool IsOverSignSupplier(int sID)
    {
        // Only counts are compared, not contents: 12 signed against 12 configured products passes.
        if (BaseSingle<GameManager>.GetInstance().GetSupplier(sID).SignedList.Count == BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(sID).Count)
        {
            return true;
        }

        return false;
    }
}
