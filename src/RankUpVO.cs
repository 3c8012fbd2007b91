/*
 * Loads one rank-up step: the experience requirement, a currency reward list, product rewards, a
 * scene unlock and unlock lists for cases, suppliers, scene NPCs and NPC removals. Every list is
 * created even when its column is absent, so callers get empty lists rather than null. The absent
 * markers differ by column: "0" for caseUnlock and supplierUnlock, "-1" for reward2,
 * sceneNpcUnlock and removeSceneNpc, and none for reward1.
 */
using System.Collections.Generic;
using LitJson;

public class RankUpVO : BaseConfigVO {
    public int exp;
    public List<StoreCurrencyData> currencyList;
    public List<int> caseUnlock;
    public List<int> supplierUnlock;
    public List<StoreProductData> rewardList;
    public int sceneUnlock;
    public List<int> sceneNpcUnlock;
    public List<int> removeSceneNpc;
    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        exp= int.Parse(jsonData["exp"].ToString());
        sceneUnlock = int.Parse(jsonData["sceneUnlock"].ToString());
        caseUnlock = new List<int>();
        string data = jsonData["caseUnlock"].ToString();
        if (data != "0") {
            string[] temp= data.Split(',');
            foreach (var item in temp) {
                caseUnlock.Add(int.Parse(item));
            }
        }
        currencyList = new List<StoreCurrencyData>();
        data = jsonData["reward1"].ToString();
        // reward1 has no absent marker. Each '|' part goes straight to the StoreCurrencyData
        // constructor.
        string[] rewards = data.Split('|');
        foreach (var item in rewards) {
            StoreCurrencyData storeCurrencyData = new StoreCurrencyData(item);
            currencyList.Add(storeCurrencyData);
        }
        supplierUnlock = new List<int>();
        data = jsonData["supplierUnlock"].ToString();
        if (data != "0") {
            string[] temps = data.Split(',');
            foreach (var item in temps) {
                // Individual "-1" entries inside supplierUnlock are skipped, so "3,-1,5" gives [3,
                // 5].
                if (item != "-1") {
                    supplierUnlock.Add(int.Parse(item));
                }
            }
        }
        rewardList = new List<StoreProductData>();
        data = jsonData["reward2"].ToString();
        if (data != "-1") {
            string[] temps = data.Split('|');
            foreach (var item in temps) {
                // Each reward2 item is "type,id^count", so "2,105^3" gives type 2, productID 105
                // and count 3. A missing part throws.
                string[] strings = item.Split(',');
                StoreProductData _data = new StoreProductData {
                    type = (StoreProductType)int.Parse(strings[0])
                };
                strings = strings[1].Split('^');
                _data.productID = int.Parse(strings[0]);
                _data.count = int.Parse(strings[1]);
                rewardList.Add(_data);
            }
        }
        sceneNpcUnlock = new List<int>();
        data = jsonData["sceneNpcUnlock"].ToString();
        if (data != "-1") {
            string[] temps = data.Split(',');
            foreach (var item in temps) {
                sceneNpcUnlock.Add(int.Parse(item));
            }
        }

        removeSceneNpc = new List<int>();
        data = jsonData["removeSceneNpc"].ToString();
        if (data != "-1") {
            string[] temps = data.Split(',');
            foreach (var item in temps) {
                removeSceneNpc.Add(int.Parse(item));
            }
        }
    }
}
