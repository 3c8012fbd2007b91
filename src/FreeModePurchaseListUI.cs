/*
 * Shows the goods of the free-mode restock screen floor by floor or as storage, and lets the
 * player mark lists to stop purchasing or to discard, without touching the goods until confirm.
 * Each ShowUI rebuilds dataDic from GameManager's goods table, clears the local choices, sends
 * PAUSE_GAME and opens the floor view. Every toggle or row edit calls RefreshCost, which totals
 * cost and storage use over all lists, not only the visible one, and decides whether confirm is
 * enabled. Confirm writes the choices to the goods and closes the screen through UIManager; HideUI
 * fires OnHide and sends PLAY_GAME.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自由模式进货单: free mode's morning restocking screen, the counterpart of story mode's
/// PurchaseListUI. Goods are grouped by shelf floor, with storage under key -1. Besides the signed
/// goods it lists goods whose supplier contract ended (the 30-day reshuffle clears IsSign) while
/// stock is left; those are shown obsolete and cannot be ordered. Stop-purchase and discard
/// choices are held locally and written to the goods on confirm; the trucks then buy what the
/// signed goods' purchase counts ask for.
/// </summary>
public class FreeModePurchaseListUI : BaseCustomUI
{
    /// <summary>
    /// Confirm closes the screen by passing this name to UIManager.HideUI.
    /// </summary>
    public const string UIName = "FreeModePurchaseListUI";

    //○ onHide时触发的事件
    private static EventDispatcher<EventData> onHideDispatcher;

    /// <summary>
    /// Created on first access. HideUI fires it once and then drops every listener, so subscribers
    /// register again for each showing.
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    private Button btn_onsale;
    private Button btn_unsale;

    private GameObject floorCon;
    private Text txt_floorCount;
    private Button btn_nextPage;
    private Button btn_prePage;

    private Button btn_confirm;

    private Text txt_title;
    private Text txt_totalcost;
    private Text txt_remain;
    private Text txt_storageCount;

    private Transform itemCon;
    private GameObject infoCon;
    private Toggle tog_floorStop;
    private Toggle tog_storageStop;
    private Toggle tog_storageDes;
    private Text txt_info;

    private GameObject nullCon;
    private ScrollRect scrView;

    private GameObject sortCon;
    /// <summary>
    /// Keys 1 to 3 are also the sortType values, and each one picks CompareProps1, CompareProps2 or
    /// CompareProps3.
    /// </summary>
    private Dictionary<int, Button> sortBtnDic;

    /// <summary>
    /// Key is a floor index, or -1 for goods not on sale (storage).
    /// </summary>
    private Dictionary<int, List<StorePropsInfoData>> dataDic;
    private List<FreeModePurchaseListItemUI> itemList;
    /// <summary>
    /// The list the rows were last built from. It is the same list object that dataDic holds, so
    /// sorting it also reorders that dataDic entry in place.
    /// </summary>
    private List<StorePropsInfoData> dataList;

    /// <summary>
    /// 1 is the floor view and 2 the storage view; it stays 0 until the first SetMode.
    /// </summary>
    private int currMode;
    /// <summary>
    /// The storage use from the last RefreshCost. RenderItems compares it with StoreCapacity to
    /// mark rows as over capacity.
    /// </summary>
    private int currStoreCount;
    /// <summary>
    /// The number of store floors, read once per showing. It bounds the paging buttons.
    /// </summary>
    private int totalFloorCount;
    private int currFloorIndex;

    /// <summary>
    /// Floors marked to stop purchasing, -1 for storage; written to the goods on confirm.
    /// </summary>
    private List<int> stopFloorList;

    /// <summary>
    /// When set, confirm zeroes stock and purchase of every storage item.
    /// </summary>
    private bool isDesStorage;

    private int sortType;

    private Color sortColor = new Color(0, 0.996f, 1);

    public FreeModePurchaseListUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        Transform panel = transfrom.Find("panel");

        Transform trans = panel.Find("headInfo");
        btn_onsale = trans.Find("btn_onsale").GetComponent<Button>();
        btn_unsale = trans.Find("btn_unsale").GetComponent<Button>();

        // From here trans is the floorCon child of headInfo, not of panel.
        trans = trans.Find("floorCon");
        floorCon = trans.gameObject;
        txt_floorCount = trans.Find("txt_floorCount").GetComponent<Text>();
        btn_nextPage = trans.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = trans.Find("btn_prePage").GetComponent<Button>();

        trans = panel.Find("InfoCon");
        infoCon = trans.gameObject;
        tog_floorStop = trans.Find("tog_floorStop").GetComponent<Toggle>();
        tog_storageStop = trans.Find("tog_storageStop").GetComponent<Toggle>();
        tog_storageDes = trans.Find("tog_storageDes").GetComponent<Toggle>();
        txt_info = trans.Find("txt_info").GetComponent<Text>();

        // sortCon is looked up under InfoCon, the transform trans holds at this point.
        trans = trans.Find("sortCon");
        sortCon = trans.gameObject;
        sortBtnDic = new Dictionary<int, Button>();
        for (int i = 1; i <= 3; i++)
        {
            sortBtnDic.Add(i, trans.Find("btn_sort" + i).GetComponent<Button>());
        }

        btn_confirm = panel.Find("btn_confirm").GetComponent<Button>();

        txt_title = panel.Find("txt_title").GetComponent<Text>();
        txt_totalcost = panel.Find("txt_totalcost").GetComponent<Text>();
        txt_remain = panel.Find("txt_remain").GetComponent<Text>();
        txt_storageCount = panel.Find("txt_storageCount").GetComponent<Text>();

        trans = panel.Find("scrView");
        scrView = trans.GetComponent<ScrollRect>();
        itemCon = trans.Find("itemCon");
        nullCon = panel.Find("nullCon").gameObject;

        // These collections are created once and reused on every showing; InitData empties them
        // instead of replacing them.
        itemList = new List<FreeModePurchaseListItemUI>();
        dataDic = new Dictionary<int, List<StorePropsInfoData>>();
        stopFloorList = new List<int>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        // Fixed labels use gameTextDic keys "22_1" to "22_13". Keys "22_14" to "22_16" are
        // templates that are filled in while rendering.
        txt_title.text = configMgr.gameTextDic["22_1"];

        btn_onsale.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_2"];
        btn_unsale.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_3"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_4"];

        txt_totalcost.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["22_5"];
        txt_remain.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["22_6"];
        nullCon.transform.Find("txt_info").GetComponent<Text>().text = configMgr.gameTextDic["22_7"];

        tog_floorStop.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["22_8"];
        tog_storageStop.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["22_9"];
        tog_storageDes.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["22_10"];

        sortBtnDic[1].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_11"];
        sortBtnDic[2].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_12"];
        sortBtnDic[3].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_13"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // Data is rebuilt on each showing, so choices that were not confirmed in an earlier
        // showing are dropped.
        InitData();
        AddListener();

        // Pauses the game while the screen is open; HideUI sends the matching PLAY_GAME.
        EventData data1 = new EventData("PAUSE_GAME");
        data1.SetParameter("ui", this);
        data1.Send();
        data1.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (onHideDispatcher != null)
        {
            // The dispatch passes null as the event data, so OnHide listeners must not read their
            // argument.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        EventData data1 = new EventData("PLAY_GAME");
        data1.SetParameter("ui", this);
        data1.Send();
        data1.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing first means a second ShowUI without a HideUI in between does not add each
        // handler twice.
        RemoveListener();

        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_onsale.onClick.AddListener(OnBtnOnsaleClickHandle);
        btn_unsale.onClick.AddListener(OnBtnUnSaleClickHandle);

        sortBtnDic[1].onClick.AddListener(OnBtnSort1ClickHandle);
        sortBtnDic[2].onClick.AddListener(OnBtnSort2ClickHandle);
        sortBtnDic[3].onClick.AddListener(OnBtnSort3ClickHandle);
    }

    /// <summary>
    /// The toggle listeners are not handled here. RenderFloorPanel and RenderStoragePanel swap them
    /// on every render.
    /// </summary>
    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_onsale.onClick.RemoveListener(OnBtnOnsaleClickHandle);
        btn_unsale.onClick.RemoveListener(OnBtnUnSaleClickHandle);

        sortBtnDic[1].onClick.RemoveListener(OnBtnSort1ClickHandle);
        sortBtnDic[2].onClick.RemoveListener(OnBtnSort2ClickHandle);
        sortBtnDic[3].onClick.RemoveListener(OnBtnSort3ClickHandle);
    }

    private void OnBtnSort1ClickHandle()
    {
        OnBtnSortClick(1);
    }

    private void OnBtnSort2ClickHandle()
    {
        OnBtnSortClick(2);
    }

    private void OnBtnSort3ClickHandle()
    {
        OnBtnSortClick(3);
    }

    private void OnBtnSortClick(int type)
    {
        // Clicking the sort that is already active does nothing. Otherwise the button colours
        // change and the current floor is sorted and redrawn.
        if (sortType != type)
        {
            SetSortType(type);
            RenderFloorPanel();
        }
    }

    //点击上架列表
    private void OnBtnOnsaleClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (currMode != 1)
        {
            // SetMode(1) also resets the sort to 1 and the floor to 0.
            SetMode(1);
        }
    }

    //点击仓库
    private void OnBtnUnSaleClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (currMode != 2)
        {
            SetMode(2);
        }
    }

    //点击确认
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // Every list gets a value, so floors left unmarked are switched back to purchasing.
        foreach (int key in dataDic.Keys)
        {
            bool isStop = stopFloorList.Contains(key);
            foreach (StorePropsInfoData da in dataDic[key])
            {
                da.IsStopPurchase = isStop;
            }
        }

        // Discarding applies only to the storage list.
        if (isDesStorage)
        {
            // GetDataList never returns null, so this loop just runs zero times when storage has
            // no goods.
            foreach (StorePropsInfoData da in GetDataList(-1))
            {
                da.storeCount = 0;
                da.purchaseCount = 0;
            }
        }
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    //至上一层
    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // This bound matches the interactable state that SetFloorIndex gives the button.
        if (currFloorIndex > 0)
        {
            SetFloorIndex(currFloorIndex - 1);
            RenderFloorPanel();
        }
    }

    //至下一层
    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (currFloorIndex < totalFloorCount - 1)
        {
            SetFloorIndex(currFloorIndex + 1);
            RenderFloorPanel();
        }
    }

    //初始化数据
    private void InitData()
    {
        // Only the lists are emptied. Floor keys from an earlier showing stay as empty lists, and
        // confirm loops over them without effect.
        foreach (List<StorePropsInfoData> list in dataDic.Values)
        {
            list.Clear();
        }

        foreach (StorePropsInfoData da in BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic().Values)
        {
            // Signed goods, and goods no longer supplied that still have stock.
            if (da.IsSign || da.storeCount > 0 || da.IsOnSell)
            {
                // On-sale goods are listed under their sell floor. Anything else goes to storage
                // under -1, for example an unsigned good with 3 in stock, which then shows as
                // obsolete.
                if (da.IsOnSell)
                {
                    GetDataList(da.SellFloorIndex).Add(da);
                }
                else
                {
                    GetDataList(-1).Add(da);
                }
            }
        }

        stopFloorList.Clear();
        isDesStorage = false;
        totalFloorCount = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count;

        // SetMode renders the rows before RefreshCost runs, so this first render reads
        // currStoreCount from the previous refresh.
        SetMode(1);
        RefreshCost();
    }

    /// <summary>
    /// Never returns null; a floor with no goods gets an empty list stored under its index.
    /// </summary>
    private List<StorePropsInfoData> GetDataList(int index)
    {
        List<StorePropsInfoData> list;
        if (!dataDic.TryGetValue(index, out list))
        {
            list = new List<StorePropsInfoData>();
            dataDic.Add(index, list);
        }
        return list;
    }

    //切换模式
    private void SetMode(int index)
    {
        currMode = index;
        // Floor mode shows the floor pager, the floor stop toggle and the sort buttons. Storage
        // mode shows the stop and discard toggles instead.
        bool isFloor = currMode == 1;

        btn_onsale.transform.Find("select").gameObject.SetActive(isFloor);
        btn_unsale.transform.Find("select").gameObject.SetActive(!isFloor);
        floorCon.SetActive(isFloor);
        tog_floorStop.gameObject.SetActive(isFloor);
        tog_storageDes.gameObject.SetActive(!isFloor);
        tog_storageStop.gameObject.SetActive(!isFloor);
        sortCon.SetActive(isFloor);

        if (isFloor)
        {
            // Opening the floor view always starts on sort 1 and floor index 0.
            SetSortType(1);
            SetFloorIndex(0);
            RenderFloorPanel();
        }
        else
        {
            RenderStoragePanel();
        }
    }

    //设置楼层索引
    private void SetFloorIndex(int index)
    {
        currFloorIndex = index;
        // Index 0 is shown as "1F".
        txt_floorCount.text = (index + 1) + "F";
        btn_prePage.interactable = currFloorIndex > 0;
        // With a single floor both paging buttons are disabled.
        btn_nextPage.interactable = currFloorIndex < totalFloorCount - 1;
    }

    //设置排序类型
    private void SetSortType(int type)
    {
        sortType = type;
        foreach (int index in sortBtnDic.Keys)
        {
            // The active sort button is white, the others use sortColor.
            sortBtnDic[index].transform.Find("Text").GetComponent<Text>().color = index == type ? Color.white : sortColor;
        }
    }

    //渲染楼层面板
    private void RenderFloorPanel()
    {
        dataList = GetDataList(currFloorIndex);
        switch (sortType)
        {
            case 1:
                // Sorting changes the stored floor list itself, and confirm later walks that same
                // list.
                dataList.Sort(CompareProps1);
                break;
            case 2:
                dataList.Sort(CompareProps2);
                break;
            case 3:
                dataList.Sort(CompareProps3);
                break;
        }

        // Discard applies only to storage, so floor rows are never drawn as discarded.
        int count = RenderItems(stopFloorList.Contains(currFloorIndex), false);

        // [type] becomes the number of goods on this floor and [count] their summed stock.
        string str = configMgr.gameTextDic["22_14"];
        str = str.Replace("[type]", dataList.Count.ToString());
        str = str.Replace("[count]", count.ToString());
        txt_info.text = str;

        // Listeners are removed before isOn is set, because setting isOn raises onValueChanged.
        tog_floorStop.onValueChanged.RemoveAllListeners();
        tog_floorStop.isOn = stopFloorList.Contains(currFloorIndex);
        tog_floorStop.onValueChanged.AddListener(OnFloorStopPurchaseValueChange);
    }

    //渲染库存
    private void RenderStoragePanel()
    {
        // Storage is not sorted; its rows keep the order in which InitData added them.
        dataList = GetDataList(-1);

        int count = RenderItems(stopFloorList.Contains(-1), isDesStorage);

        txt_info.text = configMgr.gameTextDic["22_15"].Replace("[count]", count.ToString());

        // As on the floor view, listeners are removed before isOn is set so that rendering does
        // not trigger the handlers.
        tog_storageStop.onValueChanged.RemoveAllListeners();
        tog_storageDes.onValueChanged.RemoveAllListeners();
        tog_storageStop.isOn = stopFloorList.Contains(-1);
        tog_storageDes.isOn = isDesStorage;
        tog_storageStop.onValueChanged.AddListener(OnStorageStopPurchaseValueChange);
        tog_storageDes.onValueChanged.AddListener(OnStorageDesValueChange);
    }

    /// <summary>
    /// Fills one row per good of dataList and returns their summed stock. Row state, highest
    /// first: discarded storage, obsolete (no longer supplied), supplier stopped by news, stopped
    /// purchase, ordering controls.
    /// </summary>
    private int RenderItems(bool isStopPurchase, bool isDes)
    {
        int count = 0;

        List<int> stopSupplierPreList = new List<int>();
        List<int> stopSupplierList = new List<int>();
        NewsEffectValueData_3101 efV;
        // Supplier-stop news is ignored while the smuggled-supply finance card is active; the
        // first list holds every announced stop, the second only stops already in effect.
        foreach (NewsData da in BaseSingle<GameManager>.GetInstance().GetNewsList())
        {
            if (!BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has财政卡效果(StoreEffectType.财政卡_开源_走私货源) && da.nVO.TryGetEffectValueData(StoreEffectType.新闻_供应商停供, out efV))
            {
                stopSupplierPreList.Add(efV.supplierID);
                if (da.IsTakeEffect)
                {
                    stopSupplierList.Add(efV.supplierID);
                }
            }
        }

        List<int> hotList = BaseSingle<NewsManager>.GetInstance().Get流行供应商();
        // This reads currStoreCount from the last RefreshCost, not a value counted here.
        bool isMaxStorage = currStoreCount > BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;

        for (int i = 0; i < dataList.Count; i++)
        {
            FreeModePurchaseListItemUI item = GetItem(i);
            StorePropsInfoData data = dataList[i];
            item.ShowUI();
            // The pop and over-capacity markers are applied after SetData, on top of the row's
            // base state.
            item.SetData(data);

            count += data.storeCount;

            if (hotList.Contains(data.Supplier))
            {
                item.SetPop();
            }
            item.SetMaxStorage(isMaxStorage);

            // The pre-stop marker is set apart from the state chain below, so it can appear
            // together with any of those states.
            if (stopSupplierPreList.Contains(data.Supplier) && !stopSupplierList.Contains(data.Supplier))
            {
                item.SetStopProvidePre();
            }

            // For example, a signed good on a stopped floor whose supplier stop is already in
            // effect shows stop-provide, not stop-purchase.
            if (isDes)
            {
                item.SetDesStoage();
            }
            else if (!data.IsSign)
            {
                item.SetObsolete();
            }
            else if (stopSupplierList.Contains(data.Supplier))
            {
                item.SetStopProvide();
            }
            else if (isStopPurchase)
            {
                item.SetStopPurchase();
            }
            else
            {
                item.SetCtrlPurchase();
            }
        }

        // Pooled rows beyond the list are hidden, not destroyed.
        for (int i = dataList.Count; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }
        // Each render scrolls back to the top. Dragging is enabled only when there are more than
        // five rows.
        scrView.verticalNormalizedPosition = 1;
        scrView.enabled = dataList.Count > 5;

        nullCon.SetActive(dataList.Count == 0);
        infoCon.SetActive(dataList.Count > 0);

        return count;
    }

    //storage 停止进货值改变
    private void OnStorageStopPurchaseValueChange(bool boo)
    {
        if (!boo)
        {
            // Storage cannot resume purchasing while discard is on.
            if (isDesStorage)
            {
                // Setting isOn here calls this handler again with true. Because discard already
                // put -1 in stopFloorList, that call changes nothing.
                tog_storageStop.isOn = true;
                return;
            }
            // The Contains checks keep stopFloorList free of duplicates and skip redraws when
            // nothing changed.
            if (stopFloorList.Contains(-1))
            {
                stopFloorList.Remove(-1);
                // Re-rendering also re-attaches both storage toggle listeners.
                RenderStoragePanel();
                RefreshCost();
            }
        }
        else
        {
            if (!stopFloorList.Contains(-1))
            {
                stopFloorList.Add(-1);
                RenderStoragePanel();
                RefreshCost();
            }
        }
    }

    //storage 销毁值改变
    private void OnStorageDesValueChange(bool boo)
    {
        // The flag is set before stop is forced on, so the stop handler's redraw already shows
        // discarded rows and RefreshCost leaves out storage stock. Turning discard off leaves
        // stop-purchase on.
        isDesStorage = boo;
        // Turning discard on also forces stop-purchase on; that toggle's handler re-renders.
        if (boo && !tog_storageStop.isOn)
        {
            tog_storageStop.isOn = true;
            return;
        }
        RenderStoragePanel();
        RefreshCost();
    }

    //Toggle Stop Purchase 层数针对
    private void OnFloorStopPurchaseValueChange(bool boo)
    {
        if (boo)
        {
            // Only the floor being viewed is marked or unmarked; other floors keep their marks.
            if (!stopFloorList.Contains(currFloorIndex))
            {
                stopFloorList.Add(currFloorIndex);
                RenderFloorPanel();
                RefreshCost();
            }
        }
        else
        {
            if (stopFloorList.Contains(currFloorIndex))
            {
                stopFloorList.Remove(currFloorIndex);
                RenderFloorPanel();
                RefreshCost();
            }
        }
    }

    //获取item
    private FreeModePurchaseListItemUI GetItem(int index)
    {
        FreeModePurchaseListItemUI ui;
        // Rows are requested in order 0, 1, 2 and so on, so a missing index is always the next one
        // to append.
        if (index < itemList.Count)
        {
            ui = itemList[index];
        }
        else
        {
            // The change listener is added once, when the row is made; any row edit refreshes the
            // totals.
            ui = FreeModePurchaseListItemUI.GetNewEntity();
            ui.SetParent(itemCon);
            itemList.Add(ui);
            // The closure stays with the pooled row across showings, and the row is never given a
            // second listener.
            ui.OnChange.AddListener((EventData e) =>
            {
                RefreshCost();
            });
        }
        return ui;
    }

    //刷新花费
    private void RefreshCost()
    {
        // For example, floor 0 holds a signed good with PurchaseCount 10, Cost 5 and stock 4, and
        // storage holds 6 with discard off. That gives totalCost 50 and purchaseCount 10 + 4 + 6 =
        // 20.
        int totalCost = 0;
        int purchaseCount = 0;
        int storeCapacity = BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;

        // The stopped suppliers come from NewsManager here, not from the news walk that
        // RenderItems does.
        List<int> supplierList = BaseSingle<NewsManager>.GetInstance().Get停供供应商();

        // Every list counts, including floors not on screen and storage while the floor view is
        // open.
        foreach (int floorIndex in dataDic.Keys)
        {
            bool isStopFloor = stopFloorList.Contains(floorIndex);
            foreach (StorePropsInfoData da in dataDic[floorIndex])
            {
                // Only signed goods are bought, and not from a stopped supplier or floor.
                if (da.IsSign && !supplierList.Contains(da.Supplier) && !isStopFloor)
                {
                    int pc = da.PurchaseCount;
                    totalCost += pc * da.Cost;
                    purchaseCount += pc;
                }
                // Stock counts toward storage use, except storage stock while discard is on.
                if (floorIndex != -1 || !isDesStorage)
                {
                    purchaseCount += da.storeCount;
                }
            }
        }

        if (totalCost == 0)
        {
            // A zero cost is shown plainly; any other cost is shown in red with a minus sign.
            txt_totalcost.text = totalCost + "";
        }
        else
        {
            txt_totalcost.text = "<color=#ff0000>-" + totalCost + "</color>";
        }

        int remainMoney = BaseSingle<GameManager>.GetInstance().GetStoreCurrency(StoreCurrencyType.金钱) - totalCost;
        txt_remain.text = remainMoney + "";
        // Confirm is re-enabled on each refresh and then disabled by the money or storage checks.
        btn_confirm.interactable = true;
        if (totalCost > 0)
        {
            if (remainMoney >= 0)
            {
                txt_remain.color = Color.green;
            }
            else
            {
                // The order cannot be paid.
                txt_remain.color = Color.red;
                btn_confirm.interactable = false;
            }
        }

        // In the example above, a capacity of 15 gives 20 > 15, so this overflows and confirm is
        // disabled because the cost is 50.
        bool isMaxStorage = purchaseCount > storeCapacity;
        if (isMaxStorage)
        {
            txt_storageCount.text = configMgr.gameTextDic["22_16"] + ":<color=#ff0000>" + purchaseCount + "</color>/" + storeCapacity;
            // Overflow blocks confirm only when something costs money.
            if (totalCost > 0)
            {
                btn_confirm.interactable = false;
            }
        }
        else
        {
            txt_storageCount.text = configMgr.gameTextDic["22_16"] + ":" + purchaseCount + "/" + storeCapacity;
        }
        // Every pooled row is updated, including hidden ones, so reused rows start with the
        // current flag.
        foreach (FreeModePurchaseListItemUI ui in itemList)
        {
            ui.SetMaxStorage(isMaxStorage);
        }

        // The next RenderItems uses this value for its over-capacity markers.
        currStoreCount = purchaseCount;
    }

    /// <summary>
    /// By one-day sales, most first; ties by supplier id.
    /// </summary>
    private int CompareProps1(StorePropsInfoData x, StorePropsInfoData y)
    {
        int retval = y.oneDaySaleCount.CompareTo(x.oneDaySaleCount);
        if (retval == 0)
        {
            // Goods with equal sales and the same supplier compare equal, and List.Sort is not
            // stable, so their order can change between renders.
            retval = x.Supplier.CompareTo(y.Supplier);
        }
        return retval;
    }

    /// <summary>
    /// By heat, highest first; ties by supplier id. On-sale goods take their case box's heat.
    /// </summary>
    private int CompareProps2(StorePropsInfoData x, StorePropsInfoData y)
    {
        int retval = GetHeat(y).CompareTo(GetHeat(x));
        if (retval == 0)
        {
            retval = x.Supplier.CompareTo(y.Supplier);
        }
        return retval;
    }

    /// <summary>
    /// By stock, most first; ties by supplier id.
    /// </summary>
    private int CompareProps3(StorePropsInfoData x, StorePropsInfoData y)
    {
        int retval = y.storeCount.CompareTo(x.storeCount);
        if (retval == 0)
        {
            retval = x.Supplier.CompareTo(y.Supplier);
        }
        return retval;
    }

    private int GetHeat(StorePropsInfoData da)
    {
        if (da.IsOnSell)
        {
            // On-sale goods read their case box at caseBoxPos, refreshed first so that Heat is
            // current.
            StoreCaseBoxEntityData caseBox = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(da.caseBoxPos);
            caseBox.RefershValue();
            return caseBox.Heat;
        }
        // Goods not on sale use their own heat plus the supplier's popularity heat from the news.
        return da.pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(da.Supplier);
    }
}
