/*
 * Rolls items from a station drop list, using the travel level and a random count. It shows the
 * items in a discard-mode store window, or reports key 28_44 when nothing dropped.
 */
using UnityEngine;

public class StationEventEffectValueData_1004 : StationEventEffectValueData
{
    public int dropID;
    public int minCount;
    public int maxCount;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        dropID = int.Parse(dataArrays[0]);
        minCount = int.Parse(dataArrays[1]);
        maxCount = int.Parse(dataArrays[2]);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        TeamtravelData travelDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        // The integer Random.Range excludes maxCount, so "7^1^4" asks drop list 7 for 1 to 3
        // items.
        DropProductPackageData dropProductPackageData = GameFormulaUtility.Get随机掉落物品(
            BaseSingle<ConfigManager>.GetInstance().GetStationDropListVO(dropID),
            travelDA.TravelLevel, Random.Range(minCount, maxCount));
        if (dropProductPackageData.GetDropList().Count > 0)
        {
            StationReportCheckPointStoreUI.ShowStationReportCheckPointStore(dropProductPackageData.GetDropList(), StationReportCheckPointStoreType.Discard);
            // The callback runs only after the player confirms. The handler first clears every
            // OnConfirm listener, so a later confirm does not call it again.
            StationReportCheckPointStoreUI.OnConfirm.AddListener((e) => {
                StationReportCheckPointStoreUI.OnConfirm.RemoveAllListener();
                callback.Invoke("");
            });
        }
        else
        {
            callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_44"]);
        }
        dropProductPackageData.CleanUp();
    }
}
