/*
 * Grants a prop to sign during the travel, and only in story mode. The prop is propsID when that
 * is positive, or otherwise a random prop from GetPropsWithSupplier(0). Props that are already
 * signed or already in the travel list are skipped. Success reports key 28_48 with the prop's
 * coloured name; every other path ends at key 28_49.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationEventEffectValueData_1009 : StationEventEffectValueData
{
    int propsID;
    public override void EncodeString(string str)
    {
        propsID = int.Parse(str);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        GameManager gameManager = BaseSingle<GameManager>.GetInstance();
        if (gameManager.GameMode == GameModeType.StoryMode)
        {
            PropsVO propsVO;
            List<int> travelSignPropsList = gameManager.GameStation.travelDA.TravelSignPropsList; //考察中签约道具
            // A specific prop that is already signed or listed is not swapped for a random one;
            // this path falls through to 28_49.
            if (propsID > 0)
            {
                if (!gameManager.GetStorePropsInfoData(propsID).IsSign && !travelSignPropsList.Contains(propsID))
                {
                    travelSignPropsList.Add(propsID);
                    propsVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(propsID);
                    callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_48"].Replace("[name]", propsVO.ColorName));
                    // Returning here skips the failure text at the end.
                    return;
                }
            }
            else
            {
                // The supplier list is copied, so picks can be removed without changing the
                // config's list. Because each pick is removed, every prop is tried at most once
                // and the loop always ends.
                List<PropsVO> list = new List<PropsVO>(BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(0));
                while (list.Count > 0)
                {
                    propsVO = list[Random.Range(0, list.Count)];
                    list.Remove(propsVO);
                    if (!gameManager.GetStorePropsInfoData(propsVO.id).IsSign && !travelSignPropsList.Contains(propsVO.id))
                    {
                        travelSignPropsList.Add(propsVO.id);
                        callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_48"].Replace("[name]", propsVO.ColorName));
                        return;
                    }
                }
            }
        }
        callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_49"]);
    }
}
