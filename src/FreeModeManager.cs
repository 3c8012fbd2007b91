/*
 * Sets up and periodically reshuffles free-mode store data held by the GameManager singleton.
 * InitFreeModeData copies the chosen options from an event into a new GameFreeModeData. It then
 * runs three steps in order: build the case supplier and prop supplier records, register a
 * StorePropsInfoData for every configured prop, and only then open suppliers, because the refresh
 * reads both dictionaries the earlier steps filled. RefreshFreeModeDataInNewDay repeats that
 * supplier refresh every thirty days and queues a news popup. Each refresh closes all open
 * suppliers, opens four at random and fills their per-relation-level sale lists from a shrinking
 * random pool.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class FreeModeManager : BaseSingle<FreeModeManager>
{
    /// <summary>
    /// Cached in the constructor; every method reads and writes save state through it instead of
    /// keeping its own copy.
    /// </summary>
    private readonly GameManager gameMgr;

    public FreeModeManager()
    {
        gameMgr = GameManager.GetInstance();
    }

    public int TimeLimit
    {
        // Stored as the "timeLimit" entry in the current game's integer prefs, so the value lives
        // with the save rather than in this object.
        set => gameMgr.AddGamePrefs("timeLimit", value);
        get => gameMgr.GetGamePrefs("timeLimit");
    }

    public void InitFreeModeData(EventData e)
    {
        GameFreeModeData freeData = new GameFreeModeData();
        freeData.IsLostVisitor = e.GetParameter<bool>("isLostVisitor");
        freeData.IsGetVisitor = e.GetParameter<bool>("isGetVisitor");
        freeData.MaxTalentCount = e.GetParameter<int>("talentCount");
        freeData.NewsCountLevel = e.GetParameter<int>("newsCountLevel");
        freeData.NewsTimeLevel = e.GetParameter<int>("newsTimeLevel");
        freeData.IsRandomPC = e.GetParameter<bool>("isRandomPC");
        freeData.IsClerkDead = e.GetParameter<bool>("isClerkDead");
        // GameFree must be assigned before InitPorpsInfo runs, because that step reads IsRandomPC
        // from it.
        gameMgr.GameFree = freeData;

        InitSupplier();

        InitPorpsInfo();

        RefreshPropsSupplierInfo();
    }

    private void InitSupplier()
    {
        var caseSupplier1 = gameMgr.GetCaseSupplier(1);

        // Case supplier 1 is emptied and then given a fixed list of seven case types, each added
        // with the -1 shown.
        caseSupplier1.sellCaseDic.Clear();
        caseSupplier1.newCaseList.Clear();

        caseSupplier1.AddSellCase((int)GameCaseType.MasterMind, -1);
        caseSupplier1.AddSellCase((int)GameCaseType.FLOC, -1);
        caseSupplier1.AddSellCase((int)GameCaseType.CaseE, -1);
        caseSupplier1.AddSellCase((int)GameCaseType.CaseB, -1);
        caseSupplier1.AddSellCase((int)GameCaseType.LOCK2, -1);
        caseSupplier1.AddSellCase((int)GameCaseType.Watch, -1);
        caseSupplier1.AddSellCase((int)GameCaseType.LieDetector2, -1);

        // Creates a closed SupplierData at relation level 0 for every configured supplier id above
        // 0. Dictionary.Add throws on a duplicate key, so the save's supplier dictionary must not
        // already hold any of these ids.
        var supplierDic = gameMgr.GetSupplierDic();

        var allSupplierKeys = new List<int>(ConfigManager.GetInstance().supplierDic.Keys);
        foreach (var id in allSupplierKeys)
        {
            if (id > 0)
            {
                var supplierData = new SupplierData();
                supplierData.id = id;
                supplierData.sellCount = 0;
                supplierData.IsOpen = false;
                supplierData.SetFreeRelationLV(0);
                supplierDic.Add(id, supplierData);
            }
        }
    }

    private void InitPorpsInfo()
    {
        var classifyPropsDic = new Dictionary<int, List<StorePropsInfoData>>();
        // One bucket for each supplier id from 1 to 7. A prop whose supplier falls outside that
        // range would make the bucket lookup below throw.
        for (var i = 1; i <= 7; i++)
        {
            classifyPropsDic.Add(i, new List<StorePropsInfoData>());
        }

        var supplyPropsDic = ConfigManager.GetInstance().propsSupplierDic;

        foreach (var key in supplyPropsDic.Keys)
        {
            var valueList = supplyPropsDic[key];

            foreach (var pVO in valueList)
            {
                var infoData = new StorePropsInfoData();
                infoData.id = pVO.id;
                infoData.purchaseCount = 0;
                infoData.oneDaySaleCount = 0;
                infoData.oneDaySaleProfit = 0;
                infoData.totalSaleCount = 0;
                infoData.caseBoxPos = "";
                // Props listed under a key of 0 or below get a random supplier. Random.Range with
                // ints excludes its upper bound, so the result is 1 to 7, which matches the
                // buckets.
                if (key <= 0)
                {
                    infoData.Supplier = Random.Range(1, 8);
                }
                else
                {
                    infoData.Supplier = key;
                }

                // Registers the prop in the save, so RefreshPropsSupplierInfo can later find it
                // through GetStorePropsInfoDic.
                gameMgr.SetStorePropsInfoData(infoData);

                classifyPropsDic[infoData.Supplier].Add(infoData);
            }
        }

        // The per-supplier grouping is passed to FreePropsComboCreator only when the random option
        // is on; otherwise the grouping is discarded.
        if (gameMgr.GameFree.IsRandomPC)
        {
            gameMgr.GameFree.randomPCData = FreePropsComboCreator.CreateFreePropsCombo(classifyPropsDic);
        }
    }

    /// <summary>
    /// Runs on days that are multiples of 30, such as day 30 or 60, but not day 0 or 31. It is called
    /// at closing, before the clock moves on, so the day that begins is GetCurrDay() + 1.
    /// </summary>
    public void RefreshFreeModeDataInNewDay()
    {
        if ((gameMgr.GetCurrDay() + 1) % 30 == 0)
        {
            RefreshPropsSupplierInfo();

            var newsVO = ConfigManager.GetInstance().GetNewsVO(9997);
            // The popup is queued as a buffered function: it shows the news and signals completion
            // through fun only when the news UI reports it is done.
            new GameFunctionBufferEventData()
            {
                buffFun = (fun) =>
                {
                    NewsUI.ShowNewsUI(newsVO, null);

                    NewsUI.OnComplete.AddListener((e) =>
                    {
                        // Listeners are cleared before fun runs, so this handler does not fire
                        // again for a later news popup.
                        NewsUI.OnComplete.RemoveAllListener();
                        fun();
                    });
                },
                buffName = "FreeModeManager line:134"
            }.Send();
        }
    }

    /// <summary>
    /// Closes every open supplier: it resets the supplier's relation level and clears its prop list
    /// at each level from 1 to FreeModeSupplierMaxLV. It then resets every prop's sign flag and
    /// purchase count.
    /// </summary>
    private void RefreshPropsSupplierInfo()
    {
        var supplierDic = gameMgr.GetSupplierDic();
        foreach (var v in supplierDic.Values)
        {
            if (v.IsOpen)
            {
                v.IsOpen = false;
                v.IsCorp = false;
                v.SetFreeRelationLV(0);

                for (var i = 1; i <= gameMgr.FreeModeSupplierMaxLV; i++)
                {
                    v.GetFreeSupplierProps(i).Clear();
                }
            }
        }

        var allPropsInfoDic = gameMgr.GetStorePropsInfoDic();
        var allClassifyPropsDic = new Dictionary<int, List<StorePropsInfoData>>();

        // Groups all registered props by their Supplier id, creating each list the first time that
        // id appears, so each opened supplier gets its own candidates.
        foreach (var v in allPropsInfoDic.Values)
        {
            if (!allClassifyPropsDic.TryGetValue(v.Supplier, out var list))
            {
                list = new List<StorePropsInfoData>();
                allClassifyPropsDic.Add(v.Supplier, list);
            }

            v.IsSign = false;
            v.purchaseCount = 0;
            list.Add(v);
        }

        var allSupplier = new List<SupplierData>(supplierDic.Values);
        // Picks four distinct suppliers by removing each pick from the candidate list. The save
        // needs at least four suppliers, and each chosen supplier needs at least one prop, because
        // the dictionary indexer below throws for an id that has none.
        var count = 4;
        while (count > 0)
        {
            var supplier = allSupplier[Random.Range(0, allSupplier.Count)];
            allSupplier.Remove(supplier);
            count -= 1;

            supplier.IsOpen = true;
            supplier.IsCorp = true;

            CreateSupplierSellProps(supplier, allClassifyPropsDic[supplier.id]);
        }
    }

    /// <summary>
    /// Buckets the supplier's props by config level, then walks relation levels 1 to
    /// FreeModeSupplierMaxLV with one pool that only grows: level-1 props join at relation level 1,
    /// level-2 props at 3 and level-3 props at 5.
    /// </summary>
    private void CreateSupplierSellProps(SupplierData supplier, List<StorePropsInfoData> list)
    {
        var copyDic = new Dictionary<int, List<StorePropsInfoData>>();

        foreach (var infoData in list)
        {
            if (!copyDic.TryGetValue(infoData.pVO.level, out var copyList))
            {
                copyList = new List<StorePropsInfoData>();
                copyDic.Add(infoData.pVO.level, copyList);
            }

            copyList.Add(infoData);
        }

        var cacheList = new List<StorePropsInfoData>();

        for (var i = 1; i <= gameMgr.FreeModeSupplierMaxLV; i++)
        {
            switch (i)
            {
                case 1:
                    if (copyDic.TryGetValue(1, out var cacheList0)) cacheList.AddRange(cacheList0);
                    break;
                case 3:
                    if (copyDic.TryGetValue(2, out var cacheList1)) cacheList.AddRange(cacheList1);
                    break;
                case 5:
                    if (copyDic.TryGetValue(3, out var cacheList2)) cacheList.AddRange(cacheList2);
                    break;
            }

            // Each relation level draws 2 to 4 props (Random.Range(0, 3) yields 0 to 2), without
            // replacement from the shared pool, so a prop is listed at one level at most. For
            // example, with three level-1 props, a draw of 4 at level 1 takes all three, and level
            // 2 gets none.
            var count = 2 + Random.Range(0, 3);
            var relationList = supplier.GetFreeSupplierProps(i);
            while (count > 0)
            {
                // An empty pool ends the draw early, so that level gets fewer props than its
                // count.
                if (cacheList.Count <= 0) break;
                var infoData = cacheList[Random.Range(0, cacheList.Count)];
                cacheList.Remove(infoData);

                relationList.Add(infoData.id);
                count -= 1;
            }
        }
    }
}
