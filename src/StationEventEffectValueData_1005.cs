/*
 * Takes items from the travel bag, or budget when the bag is empty, and reports what was lost.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationEventEffectValueData_1005 : StationEventEffectValueData
{
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        TeamtravelData travelDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        List<StoreProductData> productList = travelDA.bagItemList;
        if (productList.Count > 0)
        {
            string textDes = "<color=#ff0000>" + BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_45"] + " ";
            // Removes ceil(30%) of the bag, chosen at random: 7 items lose 3 and 1 item loses 1.
            // Each pick is removed before the next one, so no item is taken twice.
            for (int i = Mathf.CeilToInt(productList.Count * 0.3f); i > 0; i--)
            {
                StoreProductData storeProductData = productList[Random.Range(0, productList.Count)];
                productList.Remove(storeProductData);
                textDes += storeProductData.ProductName + "(×" + storeProductData.count + ") ，";
                // Each item is cleaned up after its name and count have been added to the red
                // text.
                storeProductData.CleanUp();
            }
            textDes += "</color>";
            callback.Invoke(textDes);
        }
        else
        {
            // With an empty bag, a fifth of the money is lost instead, so 1000 loses 200, reported
            // with key 28_41.
            int budgetCount = (int)(travelDA.Money * 0.2f);
            travelDA.Money -= budgetCount;
            string suffixTextDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_41"];
            suffixTextDes = suffixTextDes.Replace("[value]", Mathf.Abs(budgetCount).ToString());
            callback.Invoke(suffixTextDes);
        }
    }
}
