/*
 * A purchase-list dialog that lets the player review signed store items grouped by sell floor or
 * held in storage, mark whole groups as stopped, optionally clear storage, and see the projected
 * cost and stock count. InitData rebuilds the grouping in dataDic from GameManager, SetMode
 * switches between the floor view and the storage view, and the Render methods reuse pooled
 * PurchaseListItemUI rows. Toggle handlers change the session state in stopFloorList and
 * isDesStorage, re-render, and call RefreshCost. Pressing confirm is the only point where that
 * state is written back to the item data.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Dialog built on BaseCustomUI; InitUI must run before RenderUIText, ShowUI or any handler,
/// because they all use the references and collections it creates.
/// </summary>
public class PurchaseListUI : BaseCustomUI
{

    /// <summary>
    /// Key passed to UIManager.HideUI when confirm closes this dialog.
    /// </summary>
    public const string UIName = "PurchaseListUI";

    /** Action Block */
    //○ onHide时触发的事件
    private static EventDispatcher<EventData> onHideDispatcher;

    /// <summary>
    /// Lazily created shared dispatcher. HideUI fires it once with null and then drops every
    /// subscriber, so a listener must subscribe again before each later hide.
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
    /// Sort buttons keyed 1 to 3. The keys match the sortType values used by SetSortType and
    /// RenderFloorPanel.
    /// </summary>
    private Dictionary<int, Button> sortBtnDic;
    /// <summary>
    /// Items grouped by sell floor index. Key -1 holds signed items that are not on sale, the
    /// storage group. Lists are created on demand by GetDataList and reused across shows.
    /// </summary>
    private Dictionary<int,List<StorePropsInfoData>> dataDic;
    /// <summary>
    /// Pool of row widgets. Row i shows dataList[i]; rows past dataList.Count are hidden, not
    /// destroyed.
    /// </summary>
    private List<PurchaseListItemUI> itemList;
    /// <summary>
    /// List currently shown. It is the same instance stored in dataDic, so sorting it also reorders
    /// that group.
    /// </summary>
    private List<StorePropsInfoData> dataList;
    /// <summary>
    /// 1 means the floor view; any other value means the storage view.
    /// </summary>
    private int currMode;

    /// <summary>
    /// Projected stock total from the last RefreshCost, compared against StoreCapacity when rows
    /// are rendered.
    /// </summary>
    private int currStoreCount;

    private int totalFloorCount;
    private int currFloorIndex;

    /// <summary>
    /// Floor indices whose purchases are stopped in this session. -1 marks the storage group.
    /// Copied onto IsStopPurchase only on confirm.
    /// </summary>
    private List<int> stopFloorList;

    /// <summary>
    /// When true, confirm zeroes storeCount and purchaseCount of the storage group. Kept true only
    /// while the storage stop toggle is on.
    /// </summary>
    private bool isDesStorage;

    /// <summary>
    /// Active comparator: 1 sorts by oneDaySaleCount, 2 by heat, 3 by storeCount.
    /// </summary>
    private int sortType;

    /// <summary>
    /// Text color for sort buttons that are not selected; the selected one is white.
    /// </summary>
    private Color sortColor= new Color(0,0.996f,1);

    public PurchaseListUI(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// Resolves every child by fixed hierarchy path, so renaming a node in the prefab breaks these
    /// lookups. trans_headInfo is reused as a moving cursor through the hierarchy.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        Transform panel = transfrom.Find("panel");

        Transform trans_headInfo = panel.Find("headInfo");
        btn_onsale = trans_headInfo.Find("btn_onsale").GetComponent<Button>();
        btn_unsale = trans_headInfo.Find("btn_unsale").GetComponent<Button>();
        
        // floorCon sits under headInfo, so the cursor moves down one level here.
        trans_headInfo = trans_headInfo.Find("floorCon");
        floorCon = trans_headInfo.gameObject;
        txt_floorCount = trans_headInfo.Find("txt_floorCount").GetComponent<Text>();
        btn_nextPage = trans_headInfo.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = trans_headInfo.Find("btn_prePage").GetComponent<Button>();

        trans_headInfo = panel.Find("InfoCon");
        infoCon = trans_headInfo.gameObject;

        tog_floorStop = trans_headInfo.Find("tog_floorStop").GetComponent<Toggle>();
        tog_storageStop = trans_headInfo.Find("tog_storageStop").GetComponent<Toggle>();
        tog_storageDes = trans_headInfo.Find("tog_storageDes").GetComponent<Toggle>();
        txt_info = trans_headInfo.Find("txt_info").GetComponent<Text>();

        // sortCon is nested inside InfoCon, and btn_sort1 to btn_sort3 are looked up under it.
        trans_headInfo = trans_headInfo.Find("sortCon");
        sortCon = trans_headInfo.gameObject;

        sortBtnDic = new Dictionary<int, Button>();
        for (int i = 1; i <= 3; i++) {
            sortBtnDic.Add(i,trans_headInfo.Find("btn_sort" + i).GetComponent<Button>());
        }

        btn_confirm = panel.Find("btn_confirm").GetComponent<Button>();

        txt_title = panel.Find("txt_title").GetComponent<Text>();
        txt_totalcost = panel.Find("txt_totalcost").GetComponent<Text>();
        txt_remain = panel.Find("txt_remain").GetComponent<Text>();
        txt_storageCount = panel.Find("txt_storageCount").GetComponent<Text>();
        
        trans_headInfo = panel.Find("scrView");
        scrView = trans_headInfo.GetComponent<ScrollRect>();
        itemCon = trans_headInfo.Find("itemCon");
        nullCon = panel.Find("nullCon").gameObject;

        itemList = new List<PurchaseListItemUI>();
        dataDic = new Dictionary<int,List<StorePropsInfoData>>();

        stopFloorList = new List<int>();
    }

    /// <summary>
    /// Fills labels from configMgr.gameTextDic, keys "22_1" to "22_13". A missing key throws on the
    /// dictionary lookup.
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();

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

    /// <summary>
    /// Data is rebuilt before listeners are attached, so SetMode and RenderFloorPanel inside
    /// InitData run without button callbacks attached. The PAUSE_GAME event carries this UI as its
    /// "ui" parameter.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();

        InitData();
        AddListener();

        EventData data1 = new EventData("PAUSE_GAME");
        data1.SetParameter("ui", this);
        data1.Send();
        data1.CleanUp();
    }

    /// <summary>
    /// Detaches the buttons, notifies and clears the OnHide subscribers, then sends PLAY_GAME,
    /// which pairs with the PAUSE_GAME sent by ShowUI.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        
        RemoveListener();

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        EventData data1 = new EventData("PLAY_GAME");
        data1.SetParameter("ui", this);
        data1.Send();
        data1.CleanUp();
    }

    /// <summary>
    /// Removing first keeps each handler attached once, even if AddListener runs on every ShowUI.
    /// </summary>
    protected override void AddListener()
    {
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

    /** Handler Callback Block */
    private void OnBtnSort1ClickHandle() {
        // Re-sorts and re-renders only when the type changes. The sort buttons are only visible in
        // the floor view, where sortCon is active.
        if (sortType != 1)
        {
            SetSortType(1);
            RenderFloorPanel();
        }
    }

    private void OnBtnSort2ClickHandle()
    {
        if (sortType != 2)
        {
            SetSortType(2);
            RenderFloorPanel();
        }
    }

    private void OnBtnSort3ClickHandle()
    {
        if (sortType != 3)
        {
            SetSortType(3);
            RenderFloorPanel();
        }
    }

    //点击上架列表
    private void OnBtnOnsaleClickHandle() {
        // Switches to the floor view. SetMode(1) also resets the sort to 1 and the floor to the
        // first one.
        UITools.PlayBtnClickSFX();
        if (currMode != 1) {
            SetMode(1);
        }
    }

    //点击仓库
    private void OnBtnUnSaleClickHandle() {
        // Switches to the storage view, which ignores the floor index and the sort type.
        UITools.PlayBtnClickSFX();
        if (currMode != 2)
        {
            SetMode(2);
        }
    }

    //点击确认
    private void OnBtnConfirmClickHandle() {
        // Commits the session: every item in a group gets IsStopPurchase set from stopFloorList,
        // so groups absent from that list are un-stopped. When isDesStorage is true, the storage
        // group's counts are zeroed. Then the dialog is hidden through UIManager.
        UITools.PlayBtnClickSFX();

        bool isStop;

        foreach (int key in dataDic.Keys)
        {
            isStop = stopFloorList.Contains(key);
            foreach (StorePropsInfoData da in dataDic[key])
            {
                da.IsStopPurchase = isStop;
            }
        }

        if (isDesStorage) {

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
        // Bounds are checked here as well as by the button interactable state set in
        // SetFloorIndex.
        UITools.PlayBtnClickSFX();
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
        // For example, with totalFloorCount 3 the index stops at 2.
        if (currFloorIndex < totalFloorCount - 1)
        {
            SetFloorIndex(currFloorIndex + 1);
            RenderFloorPanel();
        }
    }

    /** Custom Method Block */

    //初始化数据
    private void InitData()
    {

        // Copies the dictionary values into a list, so the loop does not iterate the manager's
        // collection directly.
        List<StorePropsInfoData> propList = new List<StorePropsInfoData>(BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic().Values);

        // Empties the existing group lists but keeps their keys and instances, so dataList and
        // earlier sorts do not leak stale items into a new show.
        foreach (List<StorePropsInfoData> da in dataDic.Values)
        {
            da.Clear();
        }

        foreach (StorePropsInfoData da in propList)
        {
            // Only signed items are listed. On-sale items go under their SellFloorIndex, all
            // others under -1.
            if (da.IsSign)
            {
                if (da.IsOnSell) {
                    AddDataDicItem(da.SellFloorIndex,da);
                }
                else
                {
                    AddDataDicItem(-1, da);
                }
            }
        }

        // Each show starts with no stopped groups and no storage clearing, whatever was committed
        // earlier.
        stopFloorList.Clear();

        isDesStorage = false;

        totalFloorCount = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count;

        // Renders the floor view before RefreshCost runs, so the first render compares rows
        // against the currStoreCount left from the previous RefreshCost.
        SetMode(1);

        RefreshCost();
    }

    /// <summary>
    /// Adds to the group list, creating the group if needed.
    /// </summary>
    private void AddDataDicItem(int index ,StorePropsInfoData spiDA)
    {
        GetDataList(index).Add(spiDA);
    }

    /// <summary>
    /// Returns the list for a key, inserting an empty one when absent. Looking up an empty floor
    /// therefore adds a key that RefreshCost will also iterate.
    /// </summary>
    private List<StorePropsInfoData> GetDataList(int index)
    {
        List<StorePropsInfoData> list;
        if(!dataDic.TryGetValue(index,out list)){
            list = new List<StorePropsInfoData>();
            dataDic.Add(index,list);
        }

        return list;
    }

    //切换模式
    private void SetMode(int index) {
        // Toggles the tab highlight and shows the controls of the chosen view. The floor view
        // shows floor paging, the floor stop toggle and sorting; the storage view shows the
        // storage stop and clear toggles.
        currMode = index;
        if (currMode == 1)//上架列表
        {
            btn_onsale.transform.Find("select").gameObject.SetActive(true);
            btn_unsale.transform.Find("select").gameObject.SetActive(false);

            floorCon.SetActive(true);

            tog_floorStop.gameObject.SetActive(true);
            tog_storageDes.gameObject.SetActive(false);
            tog_storageStop.gameObject.SetActive(false);

            sortCon.SetActive(true);

            SetSortType(1);
            SetFloorIndex(0);
            RenderFloorPanel();
        }
        else
        {
            btn_onsale.transform.Find("select").gameObject.SetActive(false);
            btn_unsale.transform.Find("select").gameObject.SetActive(true);

            floorCon.SetActive(false);

            tog_floorStop.gameObject.SetActive(false);
            tog_storageDes.gameObject.SetActive(true);
            tog_storageStop.gameObject.SetActive(true);

            sortCon.SetActive(false);

            RenderStoragePanel();
        }
    }

    //设置楼层索引
    private void SetFloorIndex(int index)
    {
        // Label is one-based, so index 0 shows "1F". The buttons are disabled at either end; with
        // totalFloorCount 0 or 1, both are disabled.
        currFloorIndex = index;
        txt_floorCount.text = (index +1) + "F";

        if (currFloorIndex <= 0)
        {
            btn_prePage.interactable = false;
        }
        else
        {
            btn_prePage.interactable = true;
        }

        if (currFloorIndex >= totalFloorCount - 1)
        {
            btn_nextPage.interactable = false;
        }
        else
        {
            btn_nextPage.interactable = true;
        }
    }

    //设置排序类型
    private void SetSortType(int type) {
        // Highlights the selected sort button in white and tints the rest with sortColor. It does
        // not re-sort; callers render afterwards.
        sortType = type;

        foreach (int index in sortBtnDic.Keys)
        {
            if (index == type)
            {
                sortBtnDic[index].transform.Find("Text").GetComponent<Text>().color = Color.white;
            }
            else {
                sortBtnDic[index].transform.Find("Text").GetComponent<Text>().color = sortColor;
            }
        }
    }


    //渲染楼层面板
    private void RenderFloorPanel()
    {

        // Sorts the floor's group in place. A sortType outside 1 to 3 leaves the current order.
        dataList = GetDataList(currFloorIndex);

        switch (sortType) {
            case 1:
                dataList.Sort(CompareProps1);
                break;
            case 2:
                dataList.Sort(CompareProps2);
                break;
            case 3:
                dataList.Sort(CompareProps3);
                break;
        }
        int nullCount;
        int count = 0;

        bool isStopPropchase = stopFloorList.Contains(currFloorIndex);

        List<NewsData> AllNewsList = BaseSingle<GameManager>.GetInstance().GetNewsList();

        List<int> stopSupplierPreList = new List<int>();
        List<int> stopSupplierList = new List<int>();

        NewsEffectValueData_3101 efV;

        // Collects suppliers from news with the supplier-stop effect, unless the Has财政卡效果 check is
        // true. stopSupplierPreList holds every such supplier; stopSupplierList holds only those
        // whose news IsTakeEffect.
        foreach (NewsData da in AllNewsList)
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

        // Row state precedence: an effective supplier stop overrides the floor stop, which
        // overrides normal purchase control. A supplier that is announced but not yet effective
        // also gets the pre-stop marker.
        for (int i =0;i < dataList.Count; i++)
        {
            PurchaseListItemUI item = GetItem(i);
            StorePropsInfoData data = dataList[i];
            item.ShowUI();
            item.SetData(data);

            //信息
            nullCount = data.storeCount;
            // count sums storeCount over the floor; for example, items with 3 and 4 give 7 for the
            // [count] placeholder, while [type] gets the number of items.
            count += nullCount;

            //设置流行状态
            if (hotList.Contains(data.Supplier))
            {
                item.SetPop();
            }

            if (currStoreCount > BaseSingle<MyStoreManager>.GetInstance().StoreCapacity) {
                item.SetMaxStorage(true);
            }
            else
            {
                item.SetMaxStorage(false);
            }

            if (stopSupplierPreList.Contains(data.Supplier) && !stopSupplierList.Contains(data.Supplier))
            {
                item.SetStopProvidePre();
            }

            if (stopSupplierList.Contains(data.Supplier))
            {
                item.SetStopProvide();
            }
            else
            {
                if (isStopPropchase)
                {
                    item.SetStopPurchase();
                }
                else
                {
                    item.SetCtrlPurchase();
                }
            }
        }

        string str = configMgr.gameTextDic["22_14"];
        str = str.Replace("[type]", dataList.Count.ToString());

        str = str.Replace("[count]",count.ToString());
        txt_info.text = str;

        // Hides pooled rows left over from a longer list.
        for (int i = dataList.Count; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }
        // Scrolls back to the top. Scrolling is enabled only when there are more than 5 rows.
        scrView.verticalNormalizedPosition = 1;

        if (dataList.Count > 5)
        {
            scrView.enabled = true;
        }
        else
        {
            scrView.enabled = false;
        }

        // An empty group shows nullCon instead of the info area.
        if (dataList.Count > 0)
        {
            nullCon.SetActive(false);
            infoCon.SetActive(true);
        }
        else
        {
            nullCon.SetActive(true);
            infoCon.SetActive(false);
        }

        // Listeners are removed before isOn is set, so restoring the toggle does not call
        // OnFloorStopPurchaseValueChange, and they are added back afterwards.
        tog_floorStop.onValueChanged.RemoveAllListeners();
        tog_floorStop.isOn = isStopPropchase;
        tog_floorStop.onValueChanged.AddListener(OnFloorStopPurchaseValueChange);
    }

    //渲染库存
    private void RenderStoragePanel()
    {
        // Same flow as RenderFloorPanel for group -1, without sorting.
        dataList = GetDataList(-1);

        int count = 0;
        
        bool isStopPropchase = stopFloorList.Contains(-1);

        List<NewsData> AllNewsList = BaseSingle<GameManager>.GetInstance().GetNewsList();

        StorePropsInfoData data;

        List<int> stopSupplierPreList = new List<int>();
        List<int> stopSupplierList = new List<int>();
        NewsEffectValueData_3101 efV;
        foreach (NewsData da in AllNewsList)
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

        for (int i = 0; i < dataList.Count; i++)
        {
            PurchaseListItemUI item = GetItem(i);
            data = dataList[i];
            item.ShowUI();
            item.SetData(data);

            //信息
            count += data.storeCount;

            //设置流行状态
            if (hotList.Contains(data.Supplier))
            {
                item.SetPop();
            }

            if (currStoreCount > BaseSingle<MyStoreManager>.GetInstance().StoreCapacity)
            {
                item.SetMaxStorage(true);
            }
            else
            {
                item.SetMaxStorage(false);
            }

            if (stopSupplierPreList.Contains(data.Supplier) && !stopSupplierList.Contains(data.Supplier))
            {
                item.SetStopProvidePre();
            }

            // Precedence here puts clearing first, then an effective supplier stop, then the group
            // stop, then normal purchase control.
            if (isDesStorage) {
                item.SetDesStoage();
            }
            else if (stopSupplierList.Contains(data.Supplier))
            {
                item.SetStopProvide();
            }
            else
            {
                if (isStopPropchase)
                {
                    item.SetStopPurchase();
                }
                else
                {
                    item.SetCtrlPurchase();
                }
            }
        }

        string str = configMgr.gameTextDic["22_15"];
        str = str.Replace("[count]",count.ToString());
        txt_info.text = str;

        for (int i = dataList.Count; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }
        scrView.verticalNormalizedPosition = 1;

        if (dataList.Count > 5)
        {
            scrView.enabled = true;
        }
        else
        {
            scrView.enabled = false;
        }

        if (dataList.Count > 0)
        {
            nullCon.SetActive(false);
            infoCon.SetActive(true);
        }
        else
        {
            nullCon.SetActive(true);
            infoCon.SetActive(false);
        }

        // Both toggles are restored with listeners detached, so this render does not feed back
        // into the change handlers.
        tog_storageStop.onValueChanged.RemoveAllListeners();
        tog_storageDes.onValueChanged.RemoveAllListeners();
        tog_storageStop.isOn = isStopPropchase;
        tog_storageDes.isOn = isDesStorage;
        tog_storageStop.onValueChanged.AddListener(OnStorageStopPurchaseValueChange);
        tog_storageDes.onValueChanged.AddListener(OnStorageDesValueChange);
    }

    //storage 停止进货值改变
    private void OnStorageStopPurchaseValueChange(bool boo)
    {
        // Turning the stop off is refused while clearing is on: the toggle is forced back on and
        // the resulting true callback finds -1 already listed, so nothing changes.
        if (!boo)
        {
            if (isDesStorage)
            {
                tog_storageStop.isOn = true;
                return;
            }

            if (stopFloorList.Contains(-1)) {

                stopFloorList.Remove(-1);
                RenderStoragePanel();
                RefreshCost();
            }
        }
        else {
            // Each branch checks membership first, so repeated events do not add duplicates or
            // re-render needlessly.
            if (!stopFloorList.Contains(-1)) {
                stopFloorList.Add(-1);
                RenderStoragePanel();
                RefreshCost();
            }
        }
    }

    //storage 销毁值改变
    private void OnStorageDesValueChange(bool boo) {
        // Clearing requires the storage stop. If stop is off, switching it on fires
        // OnStorageStopPurchaseValueChange(true), which adds -1, re-renders and refreshes, so this
        // handler returns early.
        if (boo)
        {
            isDesStorage = true;
            if (!tog_storageStop.isOn)
            {
                tog_storageStop.isOn = true;
                return;
            }
            RenderStoragePanel();
            RefreshCost();
        }
        else {
            isDesStorage = false;
            RenderStoragePanel();
            RefreshCost();
        }
    }

    //Toggle Stop Purchase 层数针对
    private void OnFloorStopPurchaseValueChange(bool boo)
    {
        // Adds or removes currFloorIndex in stopFloorList and refreshes only when membership
        // actually changes.
        if (boo)
        {
            if (!stopFloorList.Contains(currFloorIndex))
            {
                stopFloorList.Add(currFloorIndex);
                RenderFloorPanel();
                RefreshCost();
            }
        }
        else {
            if (stopFloorList.Contains(currFloorIndex)) {
                stopFloorList.Remove(currFloorIndex);
                RenderFloorPanel();
                RefreshCost();
            }
        }
    }

    //获取item
    private PurchaseListItemUI GetItem(int index)
    {
        // Reuses a pooled row or creates one under itemCon. The OnChange subscription to
        // RefreshCost is added once, at creation.
        PurchaseListItemUI ui;
        if (index < itemList.Count)
        {
            ui = itemList[index];
        }
        else
        {
            ui = PurchaseListItemUI.GetNewEntity();
            ui.SetParent(itemCon);
            itemList.Add(ui);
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

        // totalCost sums PurchaseCount times Cost over items whose supplier is not in Get停供供应商 and
        // whose group is not stopped; negative counts add no cost. purchaseCount is the projected
        // stock: those counts plus storeCount, except storage stock when clearing.
        int totalCost = 0,
            storeCapacity = BaseSingle<MyStoreManager>.GetInstance().StoreCapacity,
            purchaseCount = 0;

        int pc;

        bool isStopFloor;

        List<int> supplierList = BaseSingle<NewsManager>.GetInstance().Get停供供应商();

        foreach (int floorIndex in dataDic.Keys) {

            isStopFloor = stopFloorList.Contains(floorIndex);

            foreach (StorePropsInfoData da in dataDic[floorIndex])
            {
                if (!supplierList.Contains(da.Supplier) && !isStopFloor)
                {
                    // Example: PurchaseCount 3, Cost 10 and storeCount 2 on an active floor give
                    // totalCost 30 and purchaseCount 5.
                    pc = da.PurchaseCount;
                    if (pc > 0)
                    {
                        totalCost += pc * da.Cost;
                    }
                    purchaseCount += pc;
                }
                if ((floorIndex != -1 || !isDesStorage))
                {
                    purchaseCount += da.storeCount;
                }
                
            }
            
        }

        if (totalCost == 0)
        {
            txt_totalcost.text = totalCost +"";
        }
        else
        {
            txt_totalcost.text = "<color=#ff0000>-" + totalCost + "</color>";
        }

        // Confirm is disabled when there is a cost and the remaining money would be negative.
        int remainMoney = BaseSingle<GameManager>.GetInstance().GetStoreCurrency(StoreCurrencyType.金钱) - totalCost;
        txt_remain.text = remainMoney + "";
        btn_confirm.interactable = true;
        if (totalCost > 0)
        {
            if (remainMoney >= 0)
            {
                txt_remain.color = Color.green;
            }
            else
            {
                txt_remain.color = Color.red;
                btn_confirm.interactable = false;
            }
        }

        // Over capacity, every pooled row is marked, and confirm is disabled only if there is a
        // purchase cost. A zero-cost confirm stays allowed.
        if (purchaseCount > storeCapacity)
        {
            txt_storageCount.text = configMgr.gameTextDic["22_16"] + ":<color=#ff0000>" + purchaseCount + "</color>/" + BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;
            if(totalCost>0)
                btn_confirm.interactable = false;

            foreach (PurchaseListItemUI ui in itemList)
            {
                ui.SetMaxStorage(true);
            }
        }
        else
        {
            txt_storageCount.text = configMgr.gameTextDic["22_16"] + ":" + purchaseCount + "/" + BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;

            foreach (PurchaseListItemUI ui in itemList)
            {
                ui.SetMaxStorage(false);
            }
        }

        // Stored for the over-capacity check in the next render.
        currStoreCount = purchaseCount;
    }


    /// <summary>
    /// Sorts null first, then by oneDaySaleCount descending, ties by Supplier ascending. Example: x
    /// sold 5 and y sold 8 gives a positive result, so y comes first.
    /// </summary>
    public int CompareProps1(StorePropsInfoData x, StorePropsInfoData y) {

        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return -1;
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
        }

        int retval = 0;

        retval = y.oneDaySaleCount.CompareTo(x.oneDaySaleCount);

        if(retval == 0)
        {
            retval = x.Supplier.CompareTo(y.Supplier);
        }

        return retval;
    }

    /// <summary>
    /// Heat descending, ties by Supplier ascending. On-sale items read Heat from their case box
    /// after RefershValue, and the refresh runs on every comparison. Other items use pVO.heat plus
    /// Get供应商流行热度 for their supplier.
    /// </summary>
    public int CompareProps2(StorePropsInfoData x, StorePropsInfoData y) {
        
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return -1;
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
        }

        int retval = 0;

        int heatX,heatY;

        if (x.IsOnSell)
        {
            StoreCaseBoxEntityData caseBox = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(x.caseBoxPos);
            caseBox.RefershValue();
            heatX = caseBox.Heat;
        }
        else
        {
            heatX = x.pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(x.Supplier);
        }

        if (y.IsOnSell)
        {
            StoreCaseBoxEntityData caseBox = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(y.caseBoxPos);
            caseBox.RefershValue();
            heatY = caseBox.Heat;
        }
        else
        {
            heatY = y.pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(y.Supplier);
        }


        retval = heatY.CompareTo(heatX);

        if (retval == 0)
        {
            retval = x.Supplier.CompareTo(y.Supplier);
        }

        return retval;

    }
    /// <summary>
    /// Sorts by storeCount descending, ties by Supplier ascending, with nulls first as in the other
    /// comparators.
    /// </summary>
    public int CompareProps3(StorePropsInfoData x, StorePropsInfoData y) {

        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return -1;
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
        }

        int retval = 0;

        retval = y.storeCount.CompareTo(x.storeCount);

        if (retval == 0)
        {
            retval = x.Supplier.CompareTo(y.Supplier);
        }


        return retval;
    }
}
