/*
 * Grants a finance card during the travel: card fcId when that is positive, or otherwise a random
 * card from the config. A card counts as taken when OfficeFinanceExecuteManager already has it or
 * when it is already in the travel list. A granted card is added to that list and reported with
 * key 28_50 and its name.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationEventEffectValueData_1011 : StationEventEffectValueData
{
    int fcId;
    public override void EncodeString(string str)
    {
        fcId = int.Parse(str);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        OfficeFinanceExecuteManager officeFinanceExecuteManager = BaseSingle<OfficeFinanceExecuteManager>.GetInstance();
        List<int> travelGetFinanceCardList = BaseSingle<GameManager>.GetInstance().GameStation.travelDA.TravelGetFinanceCardList; //考察中获得金融卡
        if (fcId > 0)
        {
            if (!officeFinanceExecuteManager.HasFinanceCard(fcId) && !travelGetFinanceCardList.Contains(fcId))
            {
                travelGetFinanceCardList.Add(fcId);
                callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_50"].Replace("[name]", BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(fcId).name));
            }
            else
            {
                // When a specific card is already taken, the result is an empty message, whereas
                // the random path reports 28_51 once no card is left.
                callback.Invoke("");
            }
        }
        else
        {
            // The key list is copied so each tried ID can be removed, which means every card is
            // tried at most once.
            List<int> tempFcIdList = new List<int>(BaseSingle<ConfigManager>.GetInstance().financeCardDic.Keys);
            while (tempFcIdList.Count > 0)
            {
                int tempId = tempFcIdList[Random.Range(0, tempFcIdList.Count)];
                tempFcIdList.Remove(tempId);
                if (!officeFinanceExecuteManager.HasFinanceCard(tempId) && !travelGetFinanceCardList.Contains(tempId))
                {
                    travelGetFinanceCardList.Add(tempId);
                    callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_50"].Replace("[name]", BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(tempId).name));
                    return;
                }
            }
            callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_51"]);
        }
    }
}
