/*
 * Parses a '_'-separated list of "type^productID^count" entries into StoreProductData and hands
 * each entry to GameManager.AddStoreProduct.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalentEffectValueData_624 : TalentEffectValueData
{
    public List<StoreProductData> spList;
    public override void EncodeString(string str)
    {
        //type^productID^count_type^productID^count
        spList = new List<StoreProductData>();
        string[] strArr = str.Split('_');
        foreach (string s in strArr)
        {
            string[] strs = s.Split('^');
            StoreProductData spData = new StoreProductData();
            // Every entry needs three integer fields, and the first is cast to StoreProductType.
            // For example, "1^20^3_2^7^1" gives two products.
            spData.type = (StoreProductType)int.Parse(strs[0]);
            spData.productID = int.Parse(strs[1]);
            spData.count = int.Parse(strs[2]);
            spList.Add(spData);
        }
    }
    public override void ExecuteEffect()
    {
        GameManager gameManager = GameManager.GetInstance();
        // The products are added in the order they appear in the string.
        foreach(StoreProductData spData in spList)
        {
            gameManager.AddStoreProduct(spData);
        }
    }
}
