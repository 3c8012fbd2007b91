/*
 * Runs the store's single delivery truck and the warning tip shown when no carrier is on duty.
 * OpenStore builds the day's order list and may spawn the truck. The truck first waits in
 * stocking; when that sends STOCKING_PROPS, the cargo is computed and paid for. The truck then
 * drives in, and DISCHARGE_CARGO_COMPLETE adds the cargo to stock and sends it away. Finally
 * RecoveryTruck removes it. Event handlers are registered only between StartStore and StopStore.
 * Only one truck field exists, so new trucks are created only when it is null.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 店铺卡车管理
/// </summary>
public class StoreTruckMgr
{
    // 具体卡车实体
    private StoreTruckEntity truckEty;

    // 游戏管理器
    private GameManager gameMgr;

    // 没有搬运工作人员提示
    private CommonWarningTipsUI noCarryTip;

    // 店铺界面管理层
    private StoreFrontUI storeUI;


    #region 初始化  构造


    // 构造
    public StoreTruckMgr(StoreFrontUI _storeUI)
    {
        storeUI = _storeUI;
        gameMgr = BaseSingle<GameManager>.GetInstance();

        noCarryTip = CommonWarningTipsUI.GetNewEntity();
        noCarryTip.SetParent(storeUI.transfrom);
        // The warning tip sits under the store UI, built hidden with its text already set. Later
        // code only shows or hides it.
        noCarryTip.transfrom.anchoredPosition = new Vector2(241, -627);
        noCarryTip.HideUI();
        noCarryTip.SetStrig(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_7"]);
    }

    // 充货上货架物品
    private void OnStockingPropsHandle(EventData e)
    {
        // No truck means no cargo to fill, so the event is ignored.
        if (truckEty == null)
        {
            return;
        }

        StoreTruckEntityData data = truckEty.data;

        // 卡车到达 计算各类物资数量
        data.props = new List<PropsData>();
        List<StorePropsInfoData> list = BaseSingle<MyStoreManager>.GetInstance().needPlaceAnOrderProps;
        int totalPrice = 0;
        int totalCount = 0;
        foreach (StorePropsInfoData item in list)
        {
            int count = item.PurchaseCount;
            // Example: 3 units costing 10 plus 2 units costing 25 gives totalPrice 80 and
            // totalCount 5.
            totalPrice += count * item.Cost;
            totalCount += count;

            PropsData newPd = new PropsData();
            newPd.id = item.id;
            newPd.count = count;
            data.props.Add(newPd);
        }

        // 花钱进货
        gameMgr.CostStoreCurrency(StoreCurrencyType.金钱, totalPrice);
        gameMgr.GetTodayIncomeData().propsCost += totalPrice;

        EventData et = new EventData("ADD_STORE_TIPS");
        string str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_8"];
        // Fills the tip text: [value1] becomes the unit count, and [value2] the total price.
        str = str.Replace("[value1]", totalCount.ToString());
        str = str.Replace("[value2]", totalPrice.ToString());
        et.SetParameter("tips", str);
        et.Send();
        // The event object is sent and cleaned up in this handler.
        et.CleanUp();
    }

    // 卸货完成
    private void OnDischargeCargoCompleteHandle(EventData e)
    {
        if (truckEty != null)
        {
            MyStoreManager store = BaseSingle<MyStoreManager>.GetInstance();

            // 把报价存下来 卸货完成  这个报价才有效
            foreach (PropsData pd in truckEty.data.props)
            {
                StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pd.id);
                // Stock grows only when unloading completes; until then the cargo exists only on
                // the truck.
                spiDA.storeCount += pd.count;

                // 如果这个报价出售，就要重新计算
                if (spiDA.IsOnSell)
                {
                    StoreCaseBoxEntityData scbAssets = store.GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
                    if (scbAssets.shelfFDA.SCType == StoreCaseFunctionType.autoShelf)
                    {
                        // An auto shelf refills straight from stock. For example, capacity 10 with
                        // storeCount 14 sets caseCount to 10.
                        spiDA.caseCount = Mathf.Min(scbAssets.GetCapacity(), spiDA.storeCount);
                    }
                    else
                    {
                        if (scbAssets.HasStock() && !scbAssets.isClerkCatch)
                        {
                            // Other shelves are queued in the empty box list, at most once each,
                            // when HasStock is true and no clerk has taken the box.
                            if (!store.emptyCaseBoxList.Contains(scbAssets.itemUI))
                            {
                                store.emptyCaseBoxList.Add(scbAssets.itemUI);
                            }
                        }
                    }
                }
            }

            // 把空货架排下序  
            store.emptyCaseBoxList.Sort(CompareShelvesBox);

            // 相应离店逻辑
            truckEty.data.isDC = true;
            truckEty.ChangeBehavior(StoreTruckBehaviorType.leave);
        }
    }

    // 关店了
    private void OnFinGameHandle(EventData e)
    {
        if (truckEty != null)
        {
            // When the game ends before unloading, the truck's cargo counts are added to stock
            // directly. A null cargo list, meaning stocking never fired, adds nothing.
            if (!truckEty.data.isDC)
            {
                List<PropsData> props = truckEty.data.props;
                if (props != null)
                {
                    foreach (PropsData pd in props)
                    {
                        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pd.id);
                        spiDA.storeCount += pd.count;
                    }
                }
            }
        }
    }

    // 下单
    private void OnPlaceAnOrderHandle(EventData e)
    {
        // An order only spawns a truck when none exists. CreateNewTruck applies its own time and
        // list checks.
        if (truckEty == null)
        {
            CreateNewTruck();
        }
    }

    // 岗位改变
    private void OnDutyChangeHandle(EventData e)
    {
        // Only updated while a truck exists. The tip is shown when no clerk holds the
        // ClerkDutyType.搬运 duty.
        if (truckEty != null)
        {
            if (BaseSingle<ClerkManager>.GetInstance().HasClerkDuty(ClerkDutyType.搬运))
            {
                noCarryTip.HideUI();
            }
            else
            {
                noCarryTip.ShowUI();
            }
        }
    }

    #endregion

    #region 游戏相关

    // 初始化数据
    public void InitStoreData()
    {
    
    }

    // 清理对象
    public void CleanStoreData()
    {
        // RecoveryTruck requires a truck, hence the null check.
        if(truckEty != null)
        {
            RecoveryTruck();
        }
    }

    // 开始营业
    public void StartStore()
    {
        // Pairs with StopStore, which removes the same five listeners.
        BaseSingle<EventManager>.GetInstance().AddListener("PLACE_AN_ORDER", OnPlaceAnOrderHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("DISCHARGE_CARGO_COMPLETE", OnDischargeCargoCompleteHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("STOCKING_PROPS", OnStockingPropsHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("CHANGE_DUTY_CLERK", OnDutyChangeHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("FIN_GAME", OnFinGameHandle);
    }

    // 暂停店铺
    public void StopStore()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("PLACE_AN_ORDER", OnPlaceAnOrderHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("DISCHARGE_CARGO_COMPLETE", OnDischargeCargoCompleteHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("STOCKING_PROPS", OnStockingPropsHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("CHANGE_DUTY_CLERK", OnDutyChangeHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("FIN_GAME", OnFinGameHandle);
    }

    // 更新卡车
    public void Update()
    {
        if(truckEty != null)
        {
            truckEty.Update();
        }
    }

    // 开店
    public void OpenStore()
    {
        // 把能上架的物品清单更新
        MyStoreManager store = BaseSingle<MyStoreManager>.GetInstance();
        // Rebuilt from scratch each time the store opens.
        store.needPlaceAnOrderProps.Clear();
        Dictionary<int,StorePropsInfoData> spiDic = gameMgr.GetStorePropsInfoDic();
        List<int> unsupplyList = BaseSingle<NewsManager>.GetInstance().Get停供供应商();
        foreach (StorePropsInfoData item in spiDic.Values)
        {
            // 签约 并且 采购数大于0 并且 不是停供列表里的
            if (item.IsSign && item.PurchaseCount > 0 && !unsupplyList.Contains(item.Supplier) && !item.IsStopPurchase)
            {
                store.needPlaceAnOrderProps.Add(item);
            }
        }

        // 库存必须要大于0  才能有行为添加
        if(store.needPlaceAnOrderProps.Count > 0)
        {
            // No truck is spawned when nothing qualifies.
            CreateNewTruck();
        }
    }

    // 关店
    public void CloseStore()
    {

    }


    #endregion


    #region 卡车情境

    // 生成一个新卡车
    private void CreateNewTruck()
    {
        // Only before 20 * 3600 into the day. Example: GamePassTime 90000 gives 3600, so a truck
        // is created. 160000 gives 73600, which is too late.
        if (gameMgr.GamePassTime % 86400 < 20 * 3600)
        {
            if (BaseSingle<MyStoreManager>.GetInstance().needPlaceAnOrderProps.Count > 0)
            {
                // 开账门口处理
                StoreTruckEntityData std = new StoreTruckEntityData();
                std.isDC = false;

                truckEty = new StoreTruckEntity(std, this);
                truckEty.SetParent(storeUI.streetLayer);
                truckEty.transform.SetAsFirstSibling();
                // Starts at x -550 off the left of the street, behind other street children. The
                // come behavior drives it to 0.
                truckEty.transform.anchoredPosition = new Vector2(-550, -25);
                // Stocking delays the arrival and later triggers the cargo calculation via
                // STOCKING_PROPS.
                truckEty.ChangeBehavior(StoreTruckBehaviorType.stocking);

                // The same data object is added here and removed in RecoveryTruck.
                BaseSingle<MyStoreManager>.GetInstance().existenceTruckList.Add(std);

                if (BaseSingle<ClerkManager>.GetInstance().HasClerkDuty(ClerkDutyType.搬运))
                {
                    noCarryTip.HideUI();
                }
                else
                {
                    noCarryTip.ShowUI();
                }
            }
        }
    }

    // 回收了卡车
    public void RecoveryTruck()
    {
        MyStoreManager store = BaseSingle<MyStoreManager>.GetInstance();
        // Removed before CleanUp, because CleanUp nulls the truck's data.
        store.existenceTruckList.Remove(truckEty.data);
        truckEty.CleanUp();
        truckEty = null;

        // Hidden because a carrier warning has no meaning without a truck.
        noCarryTip.HideUI();
    }

    // 排序比较  空货架  先按照数量多少排,再按照位置
    public int CompareShelvesBox(StoreCaseBoxItemUI _x, StoreCaseBoxItemUI _y)
    {
        // A box counts as empty when IsActivity is false or its spiDA is null.
        StorePropsInfoData spiDa_x = null;
        StorePropsInfoData spiDa_y = null;

        if (_x.scbEtyDA.IsActivity)
            spiDa_x = _x.scbEtyDA.spiDA;

        if (_y.scbEtyDA.IsActivity)
            spiDa_y = _y.scbEtyDA.spiDA;

        if (spiDa_x == null)
        {
            if (spiDa_y == null)
            {
                // 都空
                return 0;
            }
            else
            {
                // Empty boxes sort before filled ones, and two empty boxes compare equal.
                return -1;
            }
        }
        else
        {
            if (spiDa_y == null)
            {
                return 1;
            }
            else
            {
                // 都满
                int num = 0;
                // Filled boxes sort by ascending caseCount, then by floorIndex. For example,
                // caseCount 2 against 5 gives -1, so the first box comes first.
                num = spiDa_x.caseCount.CompareTo(spiDa_y.caseCount);
                if (num == 0)
                {
                    num = _x.scbEtyDA.floorIndex.CompareTo(_y.scbEtyDA.floorIndex);
                }

                return num;
            }
        }
    }

    #endregion
}
