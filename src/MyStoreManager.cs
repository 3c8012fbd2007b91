/*
 * Keeps the running state of the player's store and acts on the store data held by GameManager. It
 * signs, stocks and shelves goods, counts and finds cases on the floors and in the front row, and
 * lays out the starting store of a new game. When a store is loaded, it links saved case and goods
 * records back to their slots. Slots are addressed by floor and slot index, with floor -1 meaning
 * the front row, and positions are stored as "floor,slot" or "floor,slot,box" strings.
 * InitAllStoreEntityValue rebuilds effects bottom-up (box, then case, then floor) and ends by
 * recomputing StoreCapacity and PaymentFeedbackTime; the smaller Refresh methods repeat parts of
 * that chain. Timed crowd spawning fills readyVisitorList, and CheckCanCloseStore reports true
 * only when the payment queue, the present visitors and the trucks are all empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One shared instance is reached through BaseSingle. The runtime lists below are filled and
/// drained by other code, and InitAllStoreEntityValue empties every one of them before entities are
/// rebuilt.
/// </summary>
public class MyStoreManager: BaseSingle<MyStoreManager>
{ 
    private GameManager gameMgr;
    private GlobalDataManager globalMgr;

    public StoreUI storeUI;

    /// <summary>
    /// Written only by RefreshStoreCapacity and left at 0 until that first runs.
    /// </summary>
    public int StoreCapacity = 0;
    /// <summary>
    /// Within this class it is only ever reset to 0, by UnInitAllStoreEntityValue.
    /// </summary>
    public int CurrFloorIndex = 0;

    /// <summary>
    /// AddStoreCrowdPassTime appends one new entry here for each visitor it spawns.
    /// CheckCanCloseStore does not look at this list.
    /// </summary>
    public List<StoreVisitorEntityData> readyVisitorList = new List<StoreVisitorEntityData>(); // 准备去商店的客人_状态ready，从准备到最终结束 等待购买流程完毕 如果等买了所有东西后去结账，将从这个列表移除
    public List<SCManualCounterFunctionData> freeCounterList = new List<SCManualCounterFunctionData>();// 空闲的柜台_状态free 从设施上架到最终下架
    public List<StoreCaseBoxItemUI> emptyCaseBoxList = new List<StoreCaseBoxItemUI>();// 待上架的道具
    public List<SVPaymentBehavior> waitToPaymentVisitorList = new List<SVPaymentBehavior>();// 正在排队结账的客人_状态waitToPayment

    public List<StoreVisitorEntityData> existenceVisitor = new List<StoreVisitorEntityData>();// 存在商店的客人_状态existence 一旦客人表现创建立刻加入 直到客人表现销毁前一刻离开
    public List<StorePropsInfoData> needPlaceAnOrderProps = new List<StorePropsInfoData>();// 没货了需要补货的商品
    public List<StoreTruckEntityData> existenceTruckList = new List<StoreTruckEntityData>();// 存在商店的卡车
    public List<StoreTruckEntityData> arriveTruckList = new List<StoreTruckEntityData>();// 到达商店的卡车

    public List<StoreCaseItemUI> buildingCaseList = new List<StoreCaseItemUI>();// 建设中的架子
    public List<StoreFrontCaseItemUI> buildingFrontCaseList = new List<StoreFrontCaseItemUI>();// 建设中的前台架子

    public List<SCClerkLoungeFunctionData> clerkLoungeList = new List<SCClerkLoungeFunctionData>();// 员工休息室数据
    public List<SCSmokingCaseFunctionData> smokingCaseList = new List<SCSmokingCaseFunctionData>();// 室内吸烟区数据

    /// <summary>
    /// Recomputed by RefreshPaymentFeedbackTime as the formula's base time plus every front-case
    /// delay effect.
    /// </summary>
    public float PaymentFeedbackTime;

    /// <summary>
    /// Caches the two singletons that almost every method reads through, so both must be obtainable
    /// when this instance is first created.
    /// </summary>
    public MyStoreManager(){
        gameMgr = BaseSingle<GameManager>.GetInstance();
        globalMgr = BaseSingle<GlobalDataManager>.GetInstance();
    }

    /// <summary>
    /// Signs a good the first time only and returns false if it is already signed. On success it
    /// sets storeCount to count (it does not add to it), flags the good as new, and registers it
    /// with its supplier and in the illustration book.
    /// </summary>
    public bool AddNewSignProps(int pID, int count)
    {
        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pID);
        if (spiDA.IsSign == false)
        {
            spiDA.storeCount = count;
            spiDA.IsNew = true;
            spiDA.IsSign = true;

            // The supplier comes from the good's config. Only a positive supplier id gets the good
            // added to that supplier's SignedList.
            spiDA.Supplier = spiDA.pVO.supplierID;
            if (spiDA.Supplier > 0)
            {
                SupplierData sDA = gameMgr.GetSupplier(spiDA.Supplier);
                sDA.SignedList.Add(pID);
            }
            globalMgr.AddPropsIllustrations(pID);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Queues the new-goods tip as a buffered event instead of showing it at once. The buffered
    /// function receives a continuation, fun, and calls it only after the player confirms the tip.
    /// </summary>
    public void ShowSignNewPropsTips(int id){
        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(id);
        GameFunctionBufferEventData gbeData = new GameFunctionBufferEventData();
        gbeData.buffFun = delegate(System.Action fun){
            ShowTipEffUI.ShowNewProps(spiDA);
            ShowTipEffUI.OnConfirm.AddListener(delegate(EventData e){
                // Every confirm listener is cleared before fun runs, so this handler fires once
                // and no earlier handler stays attached to the shared event.
                ShowTipEffUI.OnConfirm.RemoveAllListener();
                fun();
            });
        };
        gbeData.buffName = "StoreManager line:48";
        gbeData.Send();
    }

    /// <summary>
    /// Records a sale on the good and on the store's total sale count. For goods with a supplier it
    /// also raises that supplier's sellCount. In story mode, if the sale lifts the supplier
    /// relation level, it queues a chain of three buffered UIs.
    /// </summary>
    public void AddPropsSellData(StorePropsInfoData spiDA, int count, int profit){
        spiDA.AddSaleCount(count, profit);
        gameMgr.StoreSaleCount += count;

        if(spiDA.Supplier>0){
            SupplierData sDA = gameMgr.GetSupplier(spiDA.Supplier);
            if(gameMgr.GameMode==GameModeType.StoryMode){// 剧情模式下增加关系
                SupplierVO supplVO = sDA.sVO;
                // 根据当前关系等级 计算出销量 对应的关系
                int preLV = 0, currLV = 0;
                // Example: relation [10,20,30], sellCount 25, count 10. Peeling 10 leaves 15,
                // which is below 20, so preLV is 1. Adding count gives 25, which covers 20 and
                // leaves 5, so currLV is 2. Past the last threshold the level stops at
                // relation.Count.
                int vv = sDA.sellCount;
                while (preLV < supplVO.relation.Count && vv >= supplVO.relation[preLV])
                {
                    vv -= supplVO.relation[preLV];
                    preLV++;
                }
                currLV = preLV;
                vv += count;
                while (currLV < supplVO.relation.Count && vv >= supplVO.relation[currLV])
                {
                    vv -= supplVO.relation[currLV];
                    currLV++;
                }
                // sellCount is only updated after both levels are known, because preLV has to be
                // worked out from the total before this sale.
                sDA.sellCount += count;
                // A level change queues, in this order: conversation 103, then the level-up popup
                // showing preLV to currLV, then conversation 104. Each hands control back through
                // fun only once its completion event fires.
                if(preLV!=currLV){
                    GameFunctionBufferEventData gbeData = new GameFunctionBufferEventData();
                    gbeData.buffFun = delegate(System.Action fun){// 友好度升级对话
                        ConversationUI.ShowConversationUI(supplVO, 103, null);
                        ConversationUI.OnTalkComplete.AddListener(delegate(EventData eda2){
                            ConversationUI.OnTalkComplete.RemoveAllListener();
                            fun();
                        });
                    };
                    gbeData.buffName = "MyStoreManager line:78";
                    gbeData.Send();

                    gbeData = new GameFunctionBufferEventData();
                    gbeData.buffFun = delegate(System.Action fun){// 友好度升级弹窗
                        ShowRelationLVUPUI.ShowShowRelationLVUPUI(preLV, currLV, supplVO);
                        ShowRelationLVUPUI.OnComplete.AddListener(delegate(EventData eda2){
                            ShowRelationLVUPUI.OnComplete.RemoveAllListener();
                            fun();
                        });
                    };
                    gbeData.buffName = "MyStoreManager line:90";
                    gbeData.Send();

                    // The supplier's location scene name replaces the [location] token in
                    // conversation 104.
                    SceneVO sVO = BaseSingle<ConfigManager>.GetInstance().GetSceneVO(supplVO.location);
                    Dictionary<string, string> repStr = new Dictionary<string, string>();
                    repStr["[location]"] = sVO.name;
                    gbeData = new GameFunctionBufferEventData();
                    gbeData.buffFun = delegate(System.Action fun){// 友好度升级对话
                        ConversationUI.ShowConversationUI(supplVO, 104, repStr);
                        ConversationUI.OnTalkComplete.AddListener(delegate(EventData eda2){
                            ConversationUI.OnTalkComplete.RemoveAllListener();
                            fun();
                        });
                    };
                    gbeData.buffName = "MyStoreManager line:108";
                    gbeData.Send();
                }
            }else{
                // Outside story mode the count is still added, but no level check or UI is run.
                sDA.sellCount += count;
            }
        }
    }

    /// <summary>
    /// Changes only storeCount, not the amount on shelves (caseCount).
    /// </summary>
    public void AddStoreProps(int pID, int count){
        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pID);
        spiDA.storeCount += count;
    }

    public void SubStoreProps(int pID, int count){
        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pID);
        spiDA.storeCount -= count;
    }

    /// <summary>
    /// Raises the shelved amount (caseCount) by count but never above storeCount. Example:
    /// caseCount 3, count 4, storeCount 5 gives 7, which is more than 5, so caseCount becomes 5.
    /// </summary>
    public void OnShelvesStoreProps(int pID, int count){
        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pID);
        count = spiDA.caseCount + count;
        if(spiDA.storeCount>=count){
            spiDA.caseCount = count;
        }else{
            spiDA.caseCount = spiDA.storeCount;
        }
    }

    public int GetStorePropsCount(int pID){
        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pID);
        return spiDA.storeCount;
    }

    /// <summary>
    /// Counts goods flagged on sale, leaving out those with IsInBox set.
    /// </summary>
    public int GetStoreOnSalePropsCount(){
        Dictionary<int, StorePropsInfoData> dic = gameMgr.GetStorePropsInfoDic();
        int c = 0;
        foreach (StorePropsInfoData spiDA in dic.Values){
            if(spiDA.IsOnSell && !spiDA.IsInBox){
                c++;
            }
        }
        return c;
    }

    /// <summary>
    /// Sums OnStoreCount over every case info record.
    /// </summary>
    public int GetOnStoreCaseCount(){
        Dictionary<int, StoreCaseInfoData> dic = gameMgr.GetStoreCaseInfoDic();
        int c = 0;
        foreach (StoreCaseInfoData sciDA in dic.Values){
            c += sciDA.OnStoreCount;
        }
        return c;
    }

    /// <summary>
    /// Counts floors for which HasTheme is true, including any floor still being built.
    /// </summary>
    public int GetHasThemeFloorCount(){
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        int c = 0;
        foreach (StoreFloorEntityData floorDA in floorList){
            if(floorDA.HasTheme()){
                c++;
            }
        }
        return c;
    }

    /// <summary>
    /// Looks up the case info by id and passes it to the overload below.
    /// </summary>
    public void AddStoreCase(int cID, int count){
        StoreCaseInfoData sciDA = gameMgr.GetStoreCaseInfoData(cID);
        this.AddStoreCase(sciDA, count);
    }

    /// <summary>
    /// Adds count to a case's stock. The first time a case arrives, it also clears isNew, records a
    /// game pref under NewName and adds the case to the illustration book. CASE_STORE_COUNT_CHANGE
    /// is sent on every call, including when count is 0.
    /// </summary>
    public void AddStoreCase(StoreCaseInfoData sciDA, int count){
        if(sciDA.isNew==true){
            sciDA.isNew = false;
            gameMgr.AddGamePrefs(sciDA.NewName, 0);

            globalMgr.AddCaseIllustrations(sciDA.id);// 增加图鉴
        }
        sciDA.storeCount += count;
        BaseSingle<EventManager>.GetInstance().Send("CASE_STORE_COUNT_CHANGE");
    }

    /// <summary>
    /// floorIndex -1 counts matching cases in the front row. Any other floor counts its inside
    /// slots. An index outside the floor list gives 0 rather than an error.
    /// </summary>
    public int GetStoreCaseCountInFloor(int floorIndex, int caseID)
    {
        int count = 0;
        if (floorIndex == -1)
        {
            List<StoreFrontCaseEntityData> frontCaseEtyList = gameMgr.GetStoreFrontCaseEtyList();
            foreach (StoreFrontCaseEntityData caseBaseEtyDA in frontCaseEtyList)
            {
                if (caseBaseEtyDA.HasCase() && caseBaseEtyDA.sciDA.id == caseID)
                {
                    count++;
                }
            }
        }
        else
        {
            List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
            if (floorIndex < floorList.Count && floorIndex >= 0)
            {
                List<StoreInsideCaseEntityData> caseEtyList = floorList[floorIndex].caseEtyList;
                foreach (StoreInsideCaseEntityData caseEtyDA in caseEtyList)
                {
                    if (caseEtyDA.HasCase() && caseEtyDA.sciDA.id == caseID)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Returns null for an index outside the floor list. Callers such as the Refresh methods use
    /// the result without a null check.
    /// </summary>
    public StoreFloorEntityData GetStoreFloorEtyData(int floorIndex)
    {
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        if (floorIndex >= floorList.Count || floorIndex < 0)
        {
            return null;
        }
        return floorList[floorIndex];
    }

    // 获取正在建造的楼层
    public StoreFloorEntityData GetBuildingStoreFloorEtyData()
    {
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        // Only the last floor is checked, since AddNewStoreFloor appends new floors to the end of
        // the list.
        StoreFloorEntityData sfetyDA = floorList[floorList.Count - 1];
        if (sfetyDA.IsBuilding)
        {
            return sfetyDA;
        }
        return null;
    }

    /// <summary>
    /// pos has the form "floor,slot", and an empty string gives null. Floor -1 goes to the front
    /// row and any other value goes to an inside slot. Both paths return null for out-of-range
    /// indexes.
    /// </summary>
    public StoreBaseCaseEntityData GetStoreCaseEtyData(string pos)
    {
        if (pos == "")
        {
            return null;
        }
        string[] posArr = pos.Split(',');
        int floorIndex = int.Parse(posArr[0]);
        int caseIndex = int.Parse(posArr[1]);
        if (floorIndex == -1)
        {
            return GetStoreFrontCaseEtyData(caseIndex);
        }
        else
        {
            return GetStoreInsideCaseEtyData(floorIndex, caseIndex);
        }
    }

    public StoreFrontCaseEntityData GetStoreFrontCaseEtyData(int caseIndex)
    {
        List<StoreFrontCaseEntityData> caseList = gameMgr.GetStoreFrontCaseEtyList();
        if (caseIndex >= caseList.Count || caseIndex < 0)
        {
            return null;
        }
        return caseList[caseIndex];
    }

    public StoreInsideCaseEntityData GetStoreInsideCaseEtyData(int floorIndex, int caseIndex)
    {
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        if (floorIndex >= floorList.Count || floorIndex < 0)
        {
            return null;
        }
        List<StoreInsideCaseEntityData> caseList = floorList[floorIndex].caseEtyList;
        if (caseIndex >= caseList.Count || caseIndex < 0)
        {
            return null;
        }
        return caseList[caseIndex];
    }

    /// <summary>
    /// pos has the form "floor,slot,box" and names a box on an inside shelf; the front row is not
    /// looked up here. It returns null for an empty pos, a slot that is not a shelf, or an index
    /// past the end of its list.
    /// </summary>
    public StoreCaseBoxEntityData GetStoreCaseBoxEtyData(string pos)
    {
        if (pos == "")
        {
            return null;
        }
        string[] posArr = pos.Split(',');
        int floorIndex = int.Parse(posArr[0]);
        int caseIndex = int.Parse(posArr[1]);
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        if (floorIndex >= floorList.Count)
        {
            return null;
        }
        List<StoreInsideCaseEntityData> caseList = floorList[floorIndex].caseEtyList;
        if (caseIndex >= caseList.Count)
        {
            return null;
        }
        StoreInsideCaseEntityData caseEtyDA = caseList[caseIndex];
        if (!caseEtyDA.IsShelf)
        {
            return null;
        }
        // The box index is read only after the slot is known to be a shelf, so only shelf
        // positions need a third part.
        int boxIndex = int.Parse(posArr[2]);
        SCBaseShelfFunctionData shelfDA = caseEtyDA.function as SCBaseShelfFunctionData;
        if (boxIndex >= shelfDA.boxList.Count)
        {
            return null;
        }
        return shelfDA.boxList[boxIndex];
    }

    /// <summary>
    /// Counts distinct case ids across the inside slots of every floor; the front row is not
    /// counted. Two slots with the same case count once.
    /// </summary>
    public int GetStoreCaseTypeCount()
    {
        List<int> idList = new List<int>();
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            List<StoreInsideCaseEntityData> caseEtyList = floorDA.caseEtyList;
            foreach (StoreInsideCaseEntityData caseEtyDA in caseEtyList)
            {
                if (caseEtyDA.HasCase())
                {
                    if (!idList.Contains(caseEtyDA.sciDA.id))
                    {
                        idList.Add(caseEtyDA.sciDA.id);
                    }
                }
            }
        }
        return idList.Count;
    }

    /// <summary>
    /// Counts inside slots with no case, on every floor, including one still being built.
    /// </summary>
    public int GetStoreEmptyCaseCount()
    {
        int c = 0;
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            List<StoreInsideCaseEntityData> caseEtyList = floorDA.caseEtyList;
            foreach (StoreInsideCaseEntityData caseEtyDA in caseEtyList)
            {
                if (!caseEtyDA.HasCase())
                {
                    c++;
                }
            }
        }
        return c;
    }

    /// <summary>
    /// Counts boxes, not distinct goods, that hold goods priced at or below the given value. Every
    /// shelf on every floor is scanned, without checking whether it is active.
    /// </summary>
    public int GetSellPropsTypeCountWhitPrice(int propSellPriceConditionValue)
    {
        int c = 0;
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            List<StoreInsideCaseEntityData> caseEtyList = floorDA.caseEtyList;
            foreach (StoreInsideCaseEntityData caseEtyDA in caseEtyList)
            {
                if (caseEtyDA.IsShelf)
                {
                    SCBaseShelfFunctionData shelfDA = caseEtyDA.function as SCBaseShelfFunctionData;
                    List<StoreCaseBoxEntityData> boxList = shelfDA.boxList;
                    foreach (StoreCaseBoxEntityData caseBoxDA in boxList)
                    {
                        if (caseBoxDA.HasProps() && caseBoxDA.Price <= propSellPriceConditionValue)
                        {
                            c++;
                        }
                    }
                }
            }
        }
        return c;
    }

    /// <summary>
    /// Counts floors that have a theme and whose themeID equals id.
    /// </summary>
    public int GetFloorThemeReachCount(int id)
    {
        int count = 0;
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            if (floorDA.HasTheme() && floorDA.themeID == id)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the first floor, in list order, that uses theme id, or null if none does.
    /// </summary>
    public StoreFloorEntityData GetUsedFloorThemeFloorEntityData(int id)
    {
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            if (floorDA.HasTheme() && floorDA.themeID == id)
            {
                return floorDA;
            }
        }
        return null;
    }

    /// <summary>
    /// The total floor count minus one when the newest floor is still under construction.
    /// </summary>
    public int GetActiveFloorCount()
    {
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        int c = floorList.Count;
        if (GetBuildingStoreFloorEtyData() != null)
        {
            c--;
        }
        return c;
    }

    /// <summary>
    /// 初始化商店道具数据
    /// </summary>
    private void InitStoreProps()
    {
        // Only supplier 1 is seeded. Goods with relation -1 are signed at once, and goods with
        // relation 0 go on that supplier's NewList; other relation values are left alone.
        SupplierData sDA = gameMgr.GetSupplier(1);
        List<PropsVO> pList = BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(sDA.id);
        // 初始化数据
        StorePropsInfoData spiDA;
        PropsVO pVO;
        for (int i = pList.Count - 1; i >= 0; i--)
        {
            pVO = pList[i];
            if (pVO.relation == -1)
            {
                this.AddNewSignProps(pVO.id, 5);
                spiDA = gameMgr.GetStorePropsInfoData(pVO.id);
                // Each signed good starts with 5 in stock, and 5 times its Cost is booked as
                // today's goods cost.
                gameMgr.GetTodayIncomeData().propsCost += spiDA.Cost*5;
            }
            else if (pVO.relation == 0)
            {
                sDA.NewList.Add(pVO.id);
            }
        }
    }

    /// <summary>
    /// 初始化商店设施数据
    /// </summary>
    private void InitStoreCase()
    {
        // Six of case 1 when the passGuide pref exists, otherwise one. One case 10 is added in
        // every mode.
        if (gameMgr.HasGamePrefs("passGuide"))
        {
            this.AddStoreCase(1, 6);
        }
        else
        {
            this.AddStoreCase(1, 1);
        }
        this.AddStoreCase(10, 1);
    }

    /// <summary>
    /// 初始化供应商商店数据
    /// </summary>
    private void InitSupplier()
    {
        GameModeType gameMode = gameMgr.GameMode;
        // Case supplier 1 is opened in every mode. Only story mode also opens supplier 1, marks it
        // IsCorp and posts its news.
        gameMgr.OpenNewCaseSupplier(1);
        if (gameMode == GameModeType.StoryMode)
        {
            SupplierData sDA = gameMgr.GetSupplier(1);
            sDA.IsOpen = true;
            sDA.IsCorp = true;
            BaseSingle<NewsManager>.GetInstance().OpenSupplierNews(1);

            // 跳过引导后，开启菜单的道具商人
            if (gameMgr.HasGamePrefs("passGuide"))
            {
                // With the guide skipped, supplier 2 is opened and announced as well.
                SupplierData dDA = gameMgr.GetSupplier(2);
                dDA.IsOpen = true;
                BaseSingle<NewsManager>.GetInstance().OpenSupplierNews(2);
            }    
        }
    }

    /// <summary>
    /// 初始化新游戏中的商店数据
    /// </summary>
    public void InitNewStoreInfo()
    {
        GameModeType gameMode = gameMgr.GameMode;
        // Must run first, because the story-mode setup below and the later lookups index floor 0
        // directly.
        this.AddNewStoreFloor().buildTime = 0; // 第一层立即建成

        this.InitSupplier();
        this.InitStoreCase();
        if (gameMode == GameModeType.StoryMode)//剧情模式下才补给第一个架子
        {
            // Goods are seeded after the case stock, and both must exist before slot 0 of floor 0
            // is given case 1 and boxes 0 and 1 of that shelf are given goods 1 and 2.
            this.InitStoreProps();

            // 第一层初始货架摆设
            StoreInsideCaseEntityData sicEtyDA = gameMgr.GetStoreFloorEtyList()[0].caseEtyList[0];
			// OnShelves registers the slot on the case info and SetCase links it back. With
			// buildTime 0 the slot counts as already built.
			var sciDA = gameMgr.GetStoreCaseInfoData(1);
            sciDA.OnShelves(sicEtyDA);
            sicEtyDA.SetCase(sciDA);//设置为已经建成
            sicEtyDA.buildTime = 0;
			var shelfDA = (sicEtyDA.function as SCBaseShelfFunctionData);
			StorePropsInfoData spiData;
			spiData = gameMgr.GetStorePropsInfoData(1);
            spiData.OnShelves(shelfDA.boxList[0]);
            spiData.shelfTime = 0;
            // Passing the whole storeCount moves all stock onto the shelf, because
            // OnShelvesStoreProps caps caseCount at storeCount.
            this.OnShelvesStoreProps(1, spiData.storeCount);
			spiData = gameMgr.GetStorePropsInfoData(2);
            spiData.OnShelves(shelfDA.boxList[1]);
            spiData.shelfTime = 0;
            this.OnShelvesStoreProps(2, spiData.storeCount);
        }
        List<StoreFrontCaseEntityData> frontCaseList = gameMgr.GetStoreFrontCaseEtyList();
        // Builds five front slots marked with floor -1. They are built immediately (buildTime 0)
        // and start empty.
        for (int i = 0; i < 5; i++)
        {
            StoreFrontCaseEntityData caseBaseEtyDA = new StoreFrontCaseEntityData();
            caseBaseEtyDA.floorIndex = -1;
            caseBaseEtyDA.caseIndex = i;
            caseBaseEtyDA.buildTime = 0;
            frontCaseList.Add(caseBaseEtyDA);
        }
        // 默认架子
        StoreFrontCaseEntityData caseEtyDA = frontCaseList[2];
        // Slot 2 of the front row gets case 10 as the default front case.
        var sciDA2 = gameMgr.GetStoreCaseInfoData(10);
        sciDA2.OnShelves(caseEtyDA);
        caseEtyDA.SetCase(sciDA2);
        caseEtyDA.buildTime = 0;
    }

    /// <summary>
    /// Needs floor index 1 to exist already, since it indexes floorList[1] directly. It adds two of
    /// case 1 and one of case 101 to stock, then fills slots 0 and 1 with case 1 and slot 9 with
    /// case 101.
    /// </summary>
    public void Init剧情新手第二层信息()
    {
        this.AddStoreCase(1, 2);
        this.AddStoreCase(101, 1);
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        StoreInsideCaseEntityData sicEtyDA;
        // 默认架子 -- 计时器
        var sciDA = gameMgr.GetStoreCaseInfoData(1);
        sicEtyDA = floorList[1].caseEtyList[0];
        // Each slot is filled only when it is empty, so calling this a second time does not
        // replace cases already placed. BuildingCase(0f) finishes the build at once.
        if (!sicEtyDA.HasCase())
        {
            sciDA.OnShelves(sicEtyDA);
            sicEtyDA.buildTime = 0;
            sicEtyDA.SetCase(sciDA);
            sicEtyDA.BuildingCase(0f);
        }
        sicEtyDA = floorList[1].caseEtyList[1];
        if (!sicEtyDA.HasCase())
        {
            sciDA.OnShelves(sicEtyDA);
            sicEtyDA.buildTime = 0;
            sicEtyDA.SetCase(sciDA);
            sicEtyDA.BuildingCase(0f);
        }
        // 默认架子 -- 跑酷闹钟
        sciDA = gameMgr.GetStoreCaseInfoData(101);
        sicEtyDA = floorList[1].caseEtyList[9];
        if (!sicEtyDA.HasCase())
        {
            sciDA.OnShelves(sicEtyDA);
            sicEtyDA.buildTime = 0;
            sicEtyDA.SetCase(sciDA);
            sicEtyDA.BuildingCase(0f);
        }
    }

    /// <summary>
    /// 刷新商店中所有已经存在的实体
    /// </summary>
    public void InitAllStoreEntityValue()
    {
        // Every runtime list is emptied before anything is re-registered, so entries left from an
        // earlier store session do not carry over.
        this.readyVisitorList.Clear();
        this.freeCounterList.Clear();
        this.emptyCaseBoxList.Clear();
        this.waitToPaymentVisitorList.Clear();
        this.existenceVisitor.Clear();
        this.needPlaceAnOrderProps.Clear();
        this.existenceTruckList.Clear();
        this.arriveTruckList.Clear();
        this.buildingCaseList.Clear();
        this.buildingFrontCaseList.Clear();
        this.clerkLoungeList.Clear();
        this.smokingCaseList.Clear();

        // 统一注册道具组合
        BaseSingle<PropsComboManager>.GetInstance().RegisterPropsCombo();
        // 统一注册商店新手步骤指引
        BaseSingle<NoviceManager>.GetInstance().RegisterStoreGuide();
        // 统一注册办公室
        BaseSingle<OfficeManager>.GetInstance().RegisterOfficeEffect();
        // 统一注册办公室财务操作
        BaseSingle<OfficeFinanceExecuteManager>.GetInstance().RegisterFinanceEffect();

        // Clerks in GetClerkDic get skill effect, mood and value refreshed. Clerks in OutClerkDic
        // get skill effect and value only, with no mood refresh.
        Dictionary<int, ClerkData> cDic = BaseSingle<GameManager>.GetInstance().GetClerkDic();
        // 清除员工身上上下架检查buff(员工上架商品时会检查这个buff)
        foreach (ClerkData cDA in cDic.Values)
        {
            cDA.RefreshSkillEffect();
            cDA.RefreshMood();
            cDA.RefreshValue();
        }
        foreach (ClerkData cDA in gameMgr.OutClerkDic.Keys)
        {
            cDA.RefreshSkillEffect();
            cDA.RefreshValue();
        }

        // 设施
        Dictionary<int, StoreCaseInfoData> cidic = gameMgr.GetStoreCaseInfoDic();
        foreach (StoreCaseInfoData sciDA in cidic.Values)
        {
            List<string> posList = sciDA.casePosList;
            foreach (string p in posList)
            {
                // Each saved position string in a case info's casePosList is resolved to its slot
                // and linked back with SetCase. This must happen before the goods pass below,
                // because box lookup needs the slot's shelf function.
                StoreBaseCaseEntityData sceDA = this.GetStoreCaseEtyData(p);
                sceDA.SetCase(sciDA);
            }
        }

        // 道具
        Dictionary<int, StorePropsInfoData> pidic = gameMgr.GetStorePropsInfoDic();
        foreach (StorePropsInfoData spiDA in pidic.Values)
        {
            if (spiDA.IsOnSell)
            {
                // Goods on sale are put back into the box named by caseBoxPos.
                StoreCaseBoxEntityData scbDA = this.GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
                scbDA.SetProps(spiDA);//设置为已经建造
            }
        }

        // 商店柜台自动检查是否有收银机
        List<StoreFrontCaseEntityData> frontCaseList = gameMgr.GetStoreFrontCaseEtyList();
        // Front slots whose case works as an auto counter are set up again after the links are
        // restored.
        foreach (StoreFrontCaseEntityData sfceDA in frontCaseList)
        {
            if (sfceDA.GetCaseFunctionType() == StoreCaseFunctionType.autoCounter)
            {
                SCAutoCounterFunctionData autoCounterDA = sfceDA.function as SCAutoCounterFunctionData;
                autoCounterDA.SetupCounter();
            }
        }

        // 更新楼层
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        // Floors still under construction are skipped entirely.
        foreach (StoreFloorEntityData sfceDA in floorList)
        {
            if (!sfceDA.IsBuilding)
            {
                // 更新设施
                List<StoreInsideCaseEntityData> caseEtyList = sfceDA.caseEtyList;
                foreach (StoreInsideCaseEntityData caseEtyDA in caseEtyList)
                {
                    // For each active slot, goods combos are refreshed first, then each active box
                    // takes the case and blueprint combos and refreshes its value. After that the
                    // case applies its own blueprint and case combos and refreshes its value, so
                    // the floor value computed next sees the updated cases.
                    if (caseEtyDA.IsActivity)
                    {
                        // 架子注册摆放的道具 商品摆放效果
                        if (caseEtyDA.IsShelf)
                        {
                            // 更新待售商品组合效果
                            caseEtyDA.RefreshPropsToPropsComboEffect();
                            // 全货架待售商品组合效果
                            SCBaseShelfFunctionData scsDA = caseEtyDA.function as SCBaseShelfFunctionData;
                            foreach (StoreCaseBoxEntityData caseBoxDA in scsDA.boxList)
                            {
                                // 刷新货架上商品对效果的影响
                                if (caseBoxDA.IsActivity)
                                {
                                    // Passes the slot's takeEffectList and modVOList so that each
                                    // box takes effects from the case that holds it.
                                    caseBoxDA.RefreshCaseToPropsComboEffect(caseEtyDA.takeEffectList);
                                    caseBoxDA.RefreshCaseBlueprintToPropsComboEffect(caseEtyDA.modVOList);
                                    caseBoxDA.RefershValue();
                                }
                            }
                        }

                        // 这个架子接受设计图组合效果 - 只作用于自己 - 比如增加自己看点之类的动态效果
                        caseEtyDA.RefreshCaseBlueprintToCaseComboEffect();

                        // 刷新这个设施个体数据
                        // 这个设施接受设施组合效果 - 只作用于自己 - 比如增加自己看点之类的动态效果
                        caseEtyDA.RefreshCaseToCaseComboEffect();
                        caseEtyDA.RefreshValue();
                    }
                }

                // 刷新楼层个体数据
                sfceDA.RefreshValue();
                // 楼层接受楼层特色组合效果
                if (sfceDA.HasTheme() && sfceDA.CompareFloorTheme())
                {
                    // The floor-theme combo is applied only when the floor has a theme and
                    // CompareFloorTheme returns true.
                    sfceDA.RefreshFloorThemeToFloorComboEffect();
                }
            }
        }

        // 统一刷新一次店铺容积
        RefreshStoreCapacity();

        // Capacity and payment feedback time are computed last, because both read effects that the
        // passes above have just rebuilt.
        RefreshPaymentFeedbackTime();

    }

    /// <summary>
    /// Resets every front slot and every floor through InitEntityData and returns CurrFloorIndex to
    /// 0.
    /// </summary>
    public void UnInitAllStoreEntityValue(){
        List<StoreFrontCaseEntityData> caseBaseList = gameMgr.GetStoreFrontCaseEtyList();
        foreach (StoreFrontCaseEntityData caseBaseDA in caseBaseList)
        {
            caseBaseDA.InitEntityData();
        }

        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            floorDA.InitEntityData();
        }
        this.CurrFloorIndex = 0;
    }

    /// <summary>
    /// 添加新楼层并返回楼层数据
    /// 商店添加楼层所有主题清空
    /// </summary>
    /// <returns></returns>
    public StoreFloorEntityData AddNewStoreFloor()
    {
        // The new floor's index equals the count before it is added, so indexes stay 0-based and
        // match list positions. The floor starts with no theme (-1) and ten empty slots.
        List<StoreFloorEntityData> floorEtyList = gameMgr.GetStoreFloorEtyList();
        StoreFloorEntityData floorEtyDA = new StoreFloorEntityData();
        floorEtyDA.floorIndex = floorEtyList.Count;//该层的编号
        floorEtyDA.themeID = -1;
        List<StoreInsideCaseEntityData> caseEtyList = new List<StoreInsideCaseEntityData>();
        for (int i = 0; i < 10; i++)//每一层有10格子
        {
            StoreInsideCaseEntityData caseEtyDA = new StoreInsideCaseEntityData();
            caseEtyDA.floorIndex = floorEtyDA.floorIndex;//该层的编号
            caseEtyDA.caseIndex = i;//该格子的编号
            // A slot's id is set equal to its caseIndex. CheckStoreCrowdVisitCase stores this id
            // as the dictionary value.
            caseEtyDA.id = i;
            caseEtyList.Add(caseEtyDA);
        }
        floorEtyDA.caseEtyList = caseEtyList;
        floorEtyList.Add(floorEtyDA);

        // 刷新所有
        foreach (StoreFloorEntityData floorDA in floorEtyList)
        {
            // Every floor's theme comparison is re-run once the new floor is in the list.
            floorDA.CompareFloorTheme();
        }

        return floorEtyDA;
    }

    /// <summary>
    /// Picks the boxes on the visitor's floor that this visitor will want to buy from, each drawn
    /// independently. Only active boxes on active shelves with TotalAudience above 0 are tried.
    /// </summary>
    public List<StoreCaseBoxEntityData> CheckStoreCrowdBuyProps(StoreVisitorEntityData svEtyDA)
    {
        StoreFloorEntityData floorEtyDA = this.GetStoreFloorEtyData(svEtyDA.floorIndex);
        List<StoreCaseBoxEntityData> builderList = new List<StoreCaseBoxEntityData>();
        int vt = svEtyDA.sviDA.vVO.type;
        // 商店目前的购买概率
        foreach (StoreInsideCaseEntityData caseBaseEtyDA in floorEtyDA.caseEtyList)
        {
            if (caseBaseEtyDA.IsActivity && caseBaseEtyDA.IsShelf)
            {
                SCBaseShelfFunctionData shelfDA = caseBaseEtyDA.function as SCBaseShelfFunctionData;
                foreach (StoreCaseBoxEntityData boxDA in shelfDA.boxList)
                {
                    if (boxDA.IsActivity && boxDA.TotalAudience > 0)
                    {
                        // Unity's int Random.Range excludes its upper bound, so the roll lies in
                        // 0..TotalAudience-1. Example: TotalAudience 10 and Audience[vt] 3 give
                        // rolls 0 to 3 passing, a 4 in 10 chance. If Audience[vt] is at least
                        // TotalAudience minus 1, the box is always picked.
                        if (UnityEngine.Random.Range(0, boxDA.TotalAudience) <= boxDA.Audience[vt])
                        {
                            builderList.Add(boxDA);
                        }
                    }
                }
            }
        }
        return builderList;
    }

    /// <summary>
    /// Rolls, for each active visit-type slot on the visitor's floor, whether the visitor goes
    /// there. Only the first slot of each case id is tried, and a slot with no Audience entry for
    /// the visitor's type is never chosen.
    /// </summary>
    public Dictionary<StoreInsideCaseEntityData, int> CheckStoreCrowdVisitCase(StoreVisitorEntityData svEtyDA)
    {
        StoreFloorEntityData floorEtyDA = this.GetStoreFloorEtyData(svEtyDA.floorIndex);
        Dictionary<StoreInsideCaseEntityData, int> caseDic = new Dictionary<StoreInsideCaseEntityData, int>();
        VisitorVO vVO = svEtyDA.sviDA.vVO;
        int vt = vVO.type;
        int ag;
        foreach (StoreInsideCaseEntityData caseBaseEtyDA in floorEtyDA.caseEtyList)
        {
            if (caseBaseEtyDA.IsActivity)
            {
                if (caseBaseEtyDA.IsVisitCase)
                    if (!caseDic.Keys.Any(k => k.sciDA.id == caseBaseEtyDA.sciDA.id))
                    {
                        if (caseBaseEtyDA.Audience.TryGetValue(vt, out ag))
                        {
                            // The roll lies in 0..99, so the Audience value works as a percentage.
                            // Example: 30 gives 30 of 100 rolls passing, and 100 or more always
                            // passes.
                            if (UnityEngine.Random.Range(0, 100) < ag)
                            {
                                caseDic.Add(caseBaseEtyDA, caseBaseEtyDA.id);
                            }
                        }
                    }
            }
        }
        return caseDic;
    }

    /// <summary>
    /// 刷新商店容积
    /// 总的基础容积+每层楼设施基础容积+员工技能影响+每层楼设施技能影响+楼层组合效果+特色属性间带来的影响
    /// </summary>
    public void RefreshStoreCapacity()
    {
        int c = gameMgr.StoreBaseCapacity;

        // The capacity is the base, plus the talent ratio times every floor in the list (a floor
        // still being built included), plus the per-floor capacity of built floors and the
        // max-stock effects of active cases. Example: base 100, ratio 20 and 3 floors give 160
        // before the floor and case terms are added.
        List<StoreFloorEntityData> ffList = gameMgr.GetStoreFloorEtyList();
        // 基础店铺最大容量 + 店铺天赋影响造成的每层楼的最大容量 * 楼层数量
        c += gameMgr.StoreTalent.floorToStorageRatio * ffList.Count;

        foreach (StoreFloorEntityData floorDA in ffList)
        {
            if (!floorDA.IsBuilding)
            {
                c += floorDA.FFStoreCapacity;
                foreach (StoreInsideCaseEntityData caseDA in floorDA.caseEtyList)
                {
                    if (caseDA.IsActivity)
                    {
                        // HaseSelfEffect is checked first, so takeEffectList is scanned only for
                        // slots that carry the max-stock effect. Every matching entry is added.
                        if (caseDA.HaseSelfEffect(StoreEffectType.设施_设施个体_最大库存变化))
                        {
                            foreach (BaseEffectData effectDA in caseDA.takeEffectList)
                            {
                                if (effectDA.type == StoreEffectType.设施_设施个体_最大库存变化)
                                {
                                    c += (effectDA.effectValue as CaseEffectValueData_15).storageMaxAddValue;
                                }
                            }
                        }
                        // Blueprint mods on active slots add their max-stock bonus in the same
                        // pass.
                        foreach (CaseBlueprintVO cbVO in caseDA.modVOList)
                        {
                            if (cbVO.effect.type == StoreEffectType.设计图_设施_最大库存变化)
                            {
                                c += (cbVO.effect.effectValue as CaseBlueprintEffectValueData_405).maxStorageAddValue;
                            }
                        }
                    }
                }
            }
        }
        this.StoreCapacity = c;
    }

    /// <summary>
    /// 刷新商店天数变化的商店信息变化
    /// </summary>
    public void RefreshStoreInfoInNewDay()
    {
        // 刷新所有的比较值
        foreach (StoreFloorEntityData floorDA in gameMgr.GetStoreFloorEtyList())
        {
            // Daily values are reset and refreshed from the bottom up: box, case, then floor, and
            // the floor crowd is recomputed after them.
            if (!floorDA.IsBuilding)
            {
                floorDA.CompareFloorTheme();
                foreach (StoreInsideCaseEntityData caseDA in floorDA.caseEtyList)
                {
                    if (caseDA.IsActivity)
                    {
                        if (caseDA.IsShelf)
                        {
                            SCBaseShelfFunctionData shelfDA = caseDA.function as SCBaseShelfFunctionData;
                            foreach (StoreCaseBoxEntityData boxDA in shelfDA.boxList)
                            {
                                // 刷新货架上商品对效果的影响
                                if (boxDA.IsActivity)
                                {
                                    boxDA.InitOneDayValue();
                                    boxDA.RefershValue();
                                }
                            }
                        }
                        caseDA.InitOneDayValue();
                        caseDA.RefreshValue();
                    }
                }
                floorDA.InitOneDayValue();
                floorDA.RefreshValue();

                this.RefreshFloorCrowd(floorDA);

                StoreCrowdData cDA = floorDA.floorSCDA;
                // Every visitor type's accumulated pass time is zeroed after the new crowd is
                // computed, so spawn timing starts fresh each day.
                foreach (VisitorType pType in System.Enum.GetValues(typeof(VisitorType)))
                {
                    cDA.crowdPassTime[(int)pType] = 0;
                }
            }
        }

        // 道具的单日销量
        foreach (StorePropsInfoData spiDA in gameMgr.GetStorePropsInfoDic().Values)
        {
            // Each good's single-day sale count and profit are reset for the new day; totals are
            // not touched.
            spiDA.oneDaySaleCount = 0;
            spiDA.oneDaySaleProfit = 0;
        }
    }

    /// <summary>
    /// 刷新楼层人流量
    /// </summary>
    /// <param name="sfiDA"></param>
    public void RefreshFloorCrowd(StoreFloorEntityData sfiDA)
    {
        // Delegates the day's crowd calculation for one floor to GameFormulaUtility.
        GameFormulaUtility.OneDayStoreCrowd(sfiDA);
    }

    /// <summary>
    /// The base time comes from the formula, and each active front case adds the delay of every
    /// queue-delay effect it carries.
    /// </summary>
    public void RefreshPaymentFeedbackTime(){
        PaymentFeedbackTime = GameFormulaUtility.VisitorWaitToPaymentFeedbackTime();
        List<StoreFrontCaseEntityData> caseEtyList = gameMgr.GetStoreFrontCaseEtyList();
        foreach (StoreFrontCaseEntityData etyDA in caseEtyList)
        {
            if (etyDA.IsActivity)
            {
                foreach (BaseEffectData effectDA in etyDA.takeEffectList)
                {
                    if (effectDA.type == StoreEffectType.设施_前台设施_延长排队产生差评的时间)
                    {
                        PaymentFeedbackTime += (effectDA.effectValue as CaseEffectValueData_20).delayTime;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances the spawn timers of every built floor by sec. Each visitor type with a positive
    /// frequency, in crowdFrequency[1..4], spawns one visitor into readyVisitorList for each full
    /// interval that has passed.
    /// </summary>
    public void AddStoreCrowdPassTime(int sec)
    {
        VisitorManager visitorMgr = BaseSingle<VisitorManager>.GetInstance();
        List<StoreFloorEntityData> floorEtyList = gameMgr.GetStoreFloorEtyList();
        StoreCrowdData cDA;
        StoreVisitorEntityData svEtyDA;
        StoreVisitorInfoData sviDA;
        foreach (StoreFloorEntityData floorEtyDA in floorEtyList)
        {
            if (!floorEtyDA.IsBuilding)
            {
                cDA = floorEtyDA.floorSCDA;
                for (int i = 1; i <= 4; i++)
                {
                    int j = cDA.crowdFrequency[i];
                    if (j > 0)
                    {
                        int p = cDA.crowdPassTime[i];
                        p += sec;
                        // Leftover time carries over to the next call. Example: interval 30,
                        // stored 20, sec 45 gives 65, so two visitors spawn and 5 is kept.
                        while (p >= j)
                        {
                            sviDA = visitorMgr.GetRandomVisitorWithType(i);
                            if (sviDA == null)
                            {
                                // With no visitor of that type available, the loop stops without
                                // subtracting the interval, so the time already built up is kept
                                // for a later call.
                                break;
                            }
                            svEtyDA = new StoreVisitorEntityData();
                            svEtyDA.sviDA = sviDA;
                            svEtyDA.floorIndex = floorEtyDA.floorIndex;
                            svEtyDA.purchase = svEtyDA.sviDA.Purchase;
                            this.readyVisitorList.Add(svEtyDA);
                            p -= j;
                        }
                        cDA.crowdPassTime[i] = p;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新所有架子上商品的价值
    /// </summary>
    public void RefreshAllPOnSalePropsValue()
    {
        // Refreshes the value of every box holding goods and of its shelf, then the floor value,
        // theme comparison and crowd. Floors under construction are skipped.
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            if (!floorDA.IsBuilding)
            {
                // 刷新每个架子
                foreach (StoreInsideCaseEntityData caseDA in floorDA.caseEtyList)
                {
                    if (caseDA.IsShelf)
                    {
                        // 刷新每个箱子身上商品的数值
                        SCBaseShelfFunctionData shelfDA = caseDA.function as SCBaseShelfFunctionData;
                        foreach (StoreCaseBoxEntityData boxDA in shelfDA.boxList)
                        {
                            if (boxDA.HasProps())
                            {
                                boxDA.RefershValue();
                            }
                        }
                        caseDA.RefreshValue();
                    }
                }
                floorDA.RefreshValue();
                floorDA.CompareFloorTheme();
                this.RefreshFloorCrowd(floorDA);
            }
        }
    }

    /// <summary>
    /// 刷新所有设施的数值
    /// 场面统计 -- 购买概率需要
    /// 场面统计 -- 楼层人流量需要
    /// </summary>
    public void RefreshAllInsideCaseValue()
    {
        // Refreshes the value of every slot on built floors, shelf or not, then the floor value,
        // theme and crowd. Box values are left as they are.
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            if (!floorDA.IsBuilding)
            {
                // 刷新每个架子
                foreach (StoreInsideCaseEntityData caseDA in floorDA.caseEtyList)
                {
                    caseDA.RefreshValue();
                }
                floorDA.RefreshValue();
                floorDA.CompareFloorTheme();
                this.RefreshFloorCrowd(floorDA);
            }
        }
    }

    /// <summary>
    /// 刷新所有楼层的数值
    /// </summary>
    public void RefreshAllFloorValue()
    {
        // Floor-level refresh only. Slot and box values are not recomputed.
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            if (!floorDA.IsBuilding)
            {
                floorDA.RefreshValue();
                floorDA.CompareFloorTheme();
                this.RefreshFloorCrowd(floorDA);
            }
        }
    }

    /// <summary>
    /// 刷新所有架子上商品的组合效果
    /// </summary>
    public void RefreshAllPropsToPropsComboEffect()
    {
        // Recomputes goods combos, goods values and case value for each shelf on built floors,
        // then refreshes each floor.
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData floorDA in floorList)
        {
            if (!floorDA.IsBuilding)
            {
                // 刷新每个架子
                foreach (StoreInsideCaseEntityData caseDA in floorDA.caseEtyList)
                {
                    if (caseDA.IsShelf)
                    {
                        // 更新架子上商品的效果
                        caseDA.RefreshPropsToPropsComboEffect();
                        caseDA.RefreshPropsValue();
                        caseDA.RefreshValue();
                    }
                }
                floorDA.RefreshValue();
                floorDA.CompareFloorTheme();
                this.RefreshFloorCrowd(floorDA);
            }
        }
    }

    /// <summary>
    /// 刷新架子上所有商品的组合效果
    /// </summary>
    /// <param name="floorIndex"></param>
	/// <param name="caseIndex"></param>
    public void RefreshPropsToPropsComboEffect(int floorIndex, int caseIndex)
    {
        //架子上的道具组合效果
        StoreInsideCaseEntityData sicEtyDA = this.GetStoreInsideCaseEtyData(floorIndex, caseIndex);
        // A single-shelf version of the pass above. Both indexes must name an existing inside
        // slot, because the result is used without a null check.
        sicEtyDA.RefreshPropsToPropsComboEffect();
        sicEtyDA.RefreshPropsValue();
        sicEtyDA.RefreshValue();
        StoreFloorEntityData floorDA = this.GetStoreFloorEtyData(floorIndex);
        floorDA.RefreshValue();
        floorDA.CompareFloorTheme();
        this.RefreshFloorCrowd(floorDA);
    }

    /// <summary>
    /// 刷新架子摆设时 设计图组合效果
    /// </summary>
    /// <param name="sicEtyDA"></param>
    public void RefreshCaseBlueprintToCaseEffect(StoreInsideCaseEntityData sicEtyDA)
    {
        // Blueprint combos are applied to the case itself and, on a shelf, to its goods as well.
        // The case and floor values are refreshed only afterwards, so that both include the new
        // effects.
        sicEtyDA.RefreshCaseBlueprintToCaseComboEffect();
        if (sicEtyDA.IsShelf)
        {
            sicEtyDA.RefreshCaseBlueprintToPropsComboEffect();
            sicEtyDA.RefreshPropsValue();
        }
        sicEtyDA.RefreshValue();
        StoreFloorEntityData floorDA = this.GetStoreFloorEtyData(sicEtyDA.floorIndex);
        floorDA.RefreshValue();
        floorDA.CompareFloorTheme();
        this.RefreshFloorCrowd(floorDA);
    }

    /// <summary>
    /// Any non-counter front case can be removed. A counter cannot be removed while it is taking
    /// payment, or if it is the last counter.
    /// </summary>
    public bool CheckCanRemoveFrontCase(StoreFrontCaseEntityData sfcEtyDA){
        if (sfcEtyDA.IsCounter)
        {
            if ((sfcEtyDA.function as SCBaseCounterFunctionData).isPaymenting)//排队中不能拆除
            {
                return false;
            }
            // The count includes the counter being checked, so cc of 1 means it is the only
            // counter left.
            int cc = 0;
            List<StoreFrontCaseEntityData> frontCaseList = gameMgr.GetStoreFrontCaseEtyList();
            foreach (StoreFrontCaseEntityData caseBaseEtyDA in frontCaseList)
            {
                if (caseBaseEtyDA.IsCounter)
                {
                    cc++;
                }
            }
            if (cc <= 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Visitors still in readyVisitorList do not block closing.
    /// </summary>
    public bool CheckCanCloseStore(){
        return ( this.waitToPaymentVisitorList.Count == 0 && this.existenceVisitor.Count == 0 && this.existenceTruckList.Count== 0 );
    }

    /// <summary>
    /// 日终结算
    /// </summary>
    public void SettlementIncomeInThisDay()
    {
        // Today's computed rents, salary and tax are copied into the fixed fields so the settled
        // figures stay as charged. Their sum is then taken from the 金钱 currency.
        StoreIncomeData sidDA = gameMgr.GetTodayIncomeData();
        sidDA.fixedCaseRent = sidDA.CaseRent;
        sidDA.fixedClerkSalary = sidDA.ClerkSalary;
        sidDA.fixedFloorRent = sidDA.FloorRent;
        sidDA.fixedTax = sidDA.Tax;
        int cost = sidDA.fixedCaseRent + sidDA.fixedClerkSalary + sidDA.fixedFloorRent + sidDA.fixedTax;
        gameMgr.CostStoreCurrency(StoreCurrencyType.金钱, cost);
    }
}
