/*
 * Grants a random floor theme that OfficeManager does not already have and that has not been
 * collected on this travel. The theme is added to the travel list and reported with key 28_52 and
 * its name.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationEventEffectValueData_1012 : StationEventEffectValueData
{
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        OfficeManager officeManager = BaseSingle<OfficeManager>.GetInstance();
        List<int> travelGetFloorThemeList = BaseSingle<GameManager>.GetInstance().GameStation.travelDA.TravelGetFloorThemeList; //考察中获得楼层主题
        // The keys are copied so each tried ID can be removed. The loop stops when a theme fits or
        // when every theme has been tried, and then 28_53 is reported.
        List<int> tempIdList = new List<int>(BaseSingle<ConfigManager>.GetInstance().floorThemeDic.Keys);
        while (tempIdList.Count > 0)
        {
            int tempId = tempIdList[Random.Range(0, tempIdList.Count)];
            tempIdList.Remove(tempId);
            if (!officeManager.HasFloorTheme(tempId) && !travelGetFloorThemeList.Contains(tempId))
            {
                travelGetFloorThemeList.Add(tempId);
                callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_52"].Replace("[name]", BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(tempId).name));
                return;
            }
        }
        callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_53"]);
    }
}
