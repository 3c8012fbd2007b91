/*
 * Adds a new clerk through PutinOutClerk and counts it with Add考察团发现新员工数量. When cID is 0 the clerk
 * is random; otherwise it is the special clerk with that ID.
 */
using UnityEngine;

public class StationEventEffectValueData_1007 : StationEventEffectValueData
{
    public int cID;
    public override void EncodeString(string str)
    {
        cID = int.Parse(str);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        if (cID == 0)
        {
            ClerkData clerkData;
            // Random creation can fail, and the failure is reported with key 28_47.
            if (ClerkFormulaUtility.TryCreateRandomClerkData(out clerkData))
            {
                BaseSingle<ClerkManager>.GetInstance().PutinOutClerk(clerkData);
                BaseSingle<GameManager>.GetInstance().GameStation.travelDA.Add考察团发现新员工数量(1);
                // Key 28_46 receives the clerk's coloured name in [name].
                callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_46"].Replace("[name]", clerkData.ColorName));
            }
            else
            {
                callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_47"]);
            }
        }
        else
        {
            // A special clerk is created only when its ID is not already in the created list, so
            // each one joins at most once; otherwise key 28_47 is shown.
            if (!ClerkFormulaUtility.CreatedSpClerkList().Contains(cID))
            {
                ClerkData clerkData = ClerkFormulaUtility.Create特殊员工Data(cID);
                BaseSingle<ClerkManager>.GetInstance().PutinOutClerk(clerkData);
                BaseSingle<GameManager>.GetInstance().GameStation.travelDA.Add考察团发现新员工数量(1);
                callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_46"].Replace("[name]", clerkData.ColorName));
            }
            else
            {
                callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_47"]);
            }
        }
    }
}
