/*
 * Runs a sell panel where the player moves held facilities, blueprints, textbooks and ideas from a
 * left list to a right list, then sells everything on the right for money. ShowUI rebuilds the
 * left lists from the game and office stores, makes the first non-empty type the active tab and
 * renders both columns. One click selects an item, and a second click on the same item moves one
 * unit to the other side. Each side keeps one list per product type in a dictionary, and leftList
 * and rightList point at the active type's pair. Product records come from a shared pool and go
 * back to it when the panel is sold or hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 【回收UI】：出售持有的设施、图纸、讲义换取金钱。
/// </summary>
public class RecoveryUI : BaseStreetUI
{
    // 常量：
    public const string UIName = "RecoveryUI";

    /// <summary>
    /// UI管理器调用：加载脚本到父级下，显示该类（实例）。
    /// </summary>
    public static void ShowRecoveryUI()
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    // 构造函数：
    public RecoveryUI(GameObject _assets) : base(_assets)
    {
    }

    // 内部组件：
    private RectTransform PanelTipsCon;        // 悬停商品UI容器。
    /// <summary>
    /// Tip panel for the selected item, or null when none is shown; SetPanelTipsActive always hides
    /// the old one before showing another.
    /// </summary>
    private BaseUI tipUI;                    // 悬停提示UI。

    // 界面组件：
    private Text txt_money;                    // 出售金额。
    private Button btn_sell;                    // 出售按钮。
    private ScrollRect scrL;                    // 交易列表L。
    private Transform itemConL;                // 物品列表容器L。
    private ScrollRect scrR;                    // 交易列表R。
    private Transform itemConR;                // 物品列表容器R。
    private Button btn_type1;                // 按钮_设施。
    private Button btn_type2;                // 按钮_图纸。
    private Button btn_type3;                // 按钮_讲义。
    private Button btn_type4;                // 按钮_创意。
    private Text txt_title;                    // 界面标题。

    // 数据：
    private List<StationReportCheckPointStoreItemUI> leftItemList; // 交易界面产品列表L。
    private List<StationReportCheckPointStoreItemUI> rightItemList; // 售卖界面产品列表R。
    /// <summary>
    /// View clicked once; a second click on this same view moves one unit to the other side.
    /// </summary>
    private StationReportCheckPointStoreItemUI selectItem; // 当前选中商品。
    /// <summary>
    /// Keyed by the int value of StoreProductType; GetDataList creates lists lazily, and
    /// ReleaseAllProductData clears them but keeps them in the dictionary.
    /// </summary>
    private Dictionary<int, List<StoreProductData>> leftDic; // 本界面用商品列表L字典< 商品类型，商品列表 >。
    private Dictionary<int, List<StoreProductData>> rightDic; // 本界面用商品列表R字典< 商品类型，商品列表 >。
    /// <summary>
    /// Point at the active type's lists inside leftDic and rightDic, set by SetListType, so adding
    /// to or removing from them changes the dictionaries.
    /// </summary>
    private List<StoreProductData> leftList; // 当前商品列表L。
    private List<StoreProductData> rightList; // 当前商品列表R。
    /// <summary>
    /// Recycled StoreProductData records: GetProductData takes from here before allocating, and
    /// ReleaseProductData puts records back.
    /// </summary>
    private Queue<StoreProductData> poolList; // 商品对象池列表。
    private StoreProductType panelType; // 面板当前种类。

    // 初始化UI脚本：
    protected override void InitUI()
    {
        base.InitUI();

        // UI组件：         
        PanelTipsCon = transfrom.Find("PanelTipsCon") as RectTransform;
        Transform panelTF = transfrom.Find("panel");
        txt_title = panelTF.Find("txt_title").GetComponent<Text>();
        txt_money = panelTF.Find("txt_money").GetComponent<Text>();
        btn_sell = panelTF.Find("btn_sell").GetComponent<Button>();
        img_arrow = panelTF.Find("img_arrow") as RectTransform;

        Transform conTF = panelTF.Find("leftCon");
        scrL = conTF.Find("scrView").GetComponent<ScrollRect>();
        itemConL = scrL.transform.Find("itemCon");

        conTF = panelTF.Find("rightCon");
        scrR = conTF.Find("scrView").GetComponent<ScrollRect>();
        itemConR = scrR.transform.Find("itemCon");

        conTF = panelTF.Find("btnCon");
        btn_type1 = conTF.Find("btn_type1").GetComponent<Button>();
        btn_type2 = conTF.Find("btn_type2").GetComponent<Button>();
        btn_type3 = conTF.Find("btn_type3").GetComponent<Button>();
        btn_type4 = conTF.Find("btn_type4").GetComponent<Button>();

        // 数据：
        leftDic = new Dictionary<int, List<StoreProductData>>();
        rightDic = new Dictionary<int, List<StoreProductData>>();
        poolList = new Queue<StoreProductData>();
        leftItemList = new List<StationReportCheckPointStoreItemUI>();
        rightItemList = new List<StationReportCheckPointStoreItemUI>();
    }
    // 渲染UIText：
    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["25_35"];
        btn_sell.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_58"];
        btn_type1.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_45"];
        btn_type2.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_27"];
        btn_type3.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_28"];
        btn_type4.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_29"];
    }

    // 显示UI脚本：
    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
        // InitData runs on every show, so the lists reflect current stock and not what was left
        // from the last visit.
        InitData();
    }

    // 隐藏UI脚本：
    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        // The selection is cleared first so the tip panel is hidden while the selected record
        // still holds data; only after that are all records returned to the pool.
        SetSelectItem(null);
        ReleaseAllProductData();
    }

    // 添加事件监听：
    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering each handler twice.
        RemoveListener();

        btn_sell.onClick.AddListener(OnBtnSellClickHandle);
        btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
        btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
        btn_type3.onClick.AddListener(OnBtnType3ClickHandle);
        btn_type4.onClick.AddListener(OnBtnType4ClickHandle);
    }
    // 移除事件监听：
    protected override void RemoveListener()
    {
        btn_sell.onClick.RemoveListener(OnBtnSellClickHandle);
        btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
        btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
        btn_type3.onClick.RemoveListener(OnBtnType3ClickHandle);
        btn_type4.onClick.RemoveListener(OnBtnType4ClickHandle);
    }
    // 出售按钮点击事件：
    private void OnBtnSellClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // 计算出售金额：
        int moneyRe = 0;

        // Sells the right-side lists of every type, not just the active tab. Case stock is reduced
        // through storeCount in the case info dictionary, and the other types go through the
        // office manager.
        List<StoreProductData> checkBigAwardList = GetDataList(StationReportCheckPointStoreItemSide.right, StoreProductType.设施case);
        Dictionary<int, StoreCaseInfoData> caseInfoDic = GameManager.GetInstance().GetStoreCaseInfoDic();
        foreach (StoreProductData spda in checkBigAwardList)
        {
            // The case info dictionary must hold each listed case ID, because the indexer throws
            // on a missing key; InitData lists only IDs taken from that dictionary.
            caseInfoDic[spda.productID].storeCount -= spda.count;
            // Each line pays unit price times count, e.g. 3 units at 40 add 120.
            moneyRe += spda.ProductSellPrice * spda.count;
        }

        OfficeManager officeMgr = OfficeManager.GetInstance();
        foreach (StoreProductData spda in GetDataList(StationReportCheckPointStoreItemSide.right, StoreProductType.设计图blueprint))
        {
            officeMgr.RemoveCaseBlueprint(spda.productID, spda.count);
            moneyRe += spda.ProductSellPrice * spda.count;
        }
        foreach (StoreProductData spda in GetDataList(StationReportCheckPointStoreItemSide.right, StoreProductType.教材textbook))
        {
            officeMgr.RemoveTextbook(spda.productID, spda.count);
            moneyRe += spda.ProductSellPrice * spda.count;
        }
        foreach (StoreProductData spda in GetDataList(StationReportCheckPointStoreItemSide.right, StoreProductType.创意idea))
        {
            officeMgr.RemoveIdea(spda.productID, spda.count);
            moneyRe += spda.ProductSellPrice * spda.count;
        }

        // Money is credited and the total kept in moneyRe before HideUI, because HideUI returns
        // every record, including the right lists just read, to the pool and clears those lists.
        GameManager.GetInstance().AddStoreCurrency(StoreCurrencyType.金钱, moneyRe);
        UIManager.GetInstance().HideUI(UIName);

        // 播放出售动画：
        GameObject asset = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_sellcase"));
        asset.transform.SetParent(UITools.BlackScreenLayer, false);
        UIUtility.GetComponentByChild<Text>(UIUtility.GetComponentByChild<RectTransform>(UIUtility.GetComponentByChild<RectTransform>(asset.transform, "bg"), "txt_content"), "txt_money").text = moneyRe + "";

        // At a time scale of 1, the animation object is removed after 1.5 seconds.
        GameObject.Destroy(asset, 1.5f * Time.timeScale);
    }
    // 列表类型按钮点击事件：类似单选。
    private void OnBtnType1ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != StoreProductType.设施case)
        {
            SetListType(StoreProductType.设施case);
        }
    }
    private void OnBtnType2ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != StoreProductType.设计图blueprint)
        {
            SetListType(StoreProductType.设计图blueprint);
        }
    }
    private void OnBtnType3ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != StoreProductType.教材textbook)
        {
            SetListType(StoreProductType.教材textbook);
        }
    }
    private void OnBtnType4ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != StoreProductType.创意idea)
        {
            SetListType(StoreProductType.创意idea);
        }
    }

    // 初始化数据：
    private void InitData()
    {
        // Returns the previous visit's records to the pool and empties every list, so the rebuild
        // below starts from nothing.
        ReleaseAllProductData();

        // Becomes true at the first type that has entries, and that type becomes the active tab;
        // types are checked in the order facilities, blueprints, textbooks, ideas.
        bool first = false;
        List<StoreProductData> dataList;

        // 案件列表：
        dataList = GetDataList(StationReportCheckPointStoreItemSide.left, StoreProductType.设施case);
        StoreProductData productData;
        foreach (StoreCaseInfoData sciD in GameManager.GetInstance().GetStoreCaseInfoDic().Values)
        {
            // Only cases with a positive RemainCount are offered, each with its full remaining
            // count; for example, RemainCount 3 gives one left entry with count 3.
            if (sciD.RemainCount > 0)
            {
                productData = GetProductData();
                productData.type = StoreProductType.设施case;
                productData.productID = sciD.id;
                productData.count = sciD.RemainCount;
                dataList.Add(productData);
            }
        }
        // A type with no entries gets its tab disabled. SetListType may run before the later types
        // are filled, which is fine because it only renders the active type.
        if (dataList.Count > 0)
        {
            btn_type1.interactable = true;
            if (!first)
            {
                first = true;
                SetListType(StoreProductType.设施case);
            }
        }
        else
        {
            btn_type1.interactable = false;
        }

        // 设计图：
        dataList = GetDataList(StationReportCheckPointStoreItemSide.left, StoreProductType.设计图blueprint);
        // Office dictionaries are keyed by the product ID as a string, and int.Parse throws if a
        // key is not a decimal integer. Every entry is listed with its stored count.
        Dictionary<string, int> dataDic = GameManager.GetInstance().StoreOffice.caseBlueprintDic;
        foreach (string key in dataDic.Keys)
        {
            productData = GetProductData();
            productData.type = StoreProductType.设计图blueprint;
            productData.productID = int.Parse(key);
            productData.count = dataDic[key];
            dataList.Add(productData);
        }
        if (dataList.Count > 0)
        {
            btn_type2.interactable = true;
            if (!first)
            {
                first = true;
                SetListType(StoreProductType.设计图blueprint);
            }
        }
        else
        {
            btn_type2.interactable = false;
        }

        // 教材：
        dataList = GetDataList(StationReportCheckPointStoreItemSide.left, StoreProductType.教材textbook);
        dataDic = GameManager.GetInstance().StoreOffice.textBookDic;
        foreach (string key in dataDic.Keys)
        {
            productData = GetProductData();
            productData.type = StoreProductType.教材textbook;
            productData.productID = int.Parse(key);
            productData.count = dataDic[key];
            dataList.Add(productData);
        }
        if (dataList.Count > 0)
        {
            btn_type3.interactable = true;
            if (!first)
            {
                first = true;
                SetListType(StoreProductType.教材textbook);
            }
        }
        else
        {
            btn_type3.interactable = false;
        }

        // 创意：
        dataList = GetDataList(StationReportCheckPointStoreItemSide.left, StoreProductType.创意idea);
        dataDic = GameManager.GetInstance().StoreOffice.ideaDic;
        foreach (string key in dataDic.Keys)
        {
            productData = GetProductData();
            productData.type = StoreProductType.创意idea;
            productData.productID = int.Parse(key);
            productData.count = dataDic[key];
            dataList.Add(productData);
        }
        if (dataList.Count > 0)
        {
            btn_type4.interactable = true;
            if (!first)
            {
                first = true;
                SetListType(StoreProductType.创意idea);
            }
        }
        else
        {
            btn_type4.interactable = false;
        }

        // 如果全没有：
        if (!first)
        {
            ConversationUI.ShowConversationUI(ConfigManager.GetInstance().GetSceneNpcVO(1), 134);
            UIManager.GetInstance().HideUI(UIName);
        }
    }
    // 设置产品列表类型并渲染：
    private void SetListType(StoreProductType type)
    {
        // The active tab gets the btnTab-d sprite and the others get btnTab; a type outside these
        // four cases leaves the sprites unchanged but still switches the lists.
        panelType = type;
        switch (panelType)
        {
            case StoreProductType.设施case:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type4.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                break;
            case StoreProductType.设计图blueprint:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type4.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                break;
            case StoreProductType.教材textbook:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type4.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                break;
            case StoreProductType.创意idea:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type4.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                break;
        }

        // GetDataList creates an empty list for a type that has none, so leftList and rightList
        // are never null after this.
        leftList = GetDataList(StationReportCheckPointStoreItemSide.left, panelType);
        rightList = GetDataList(StationReportCheckPointStoreItemSide.right, panelType);

        RenderPanel();
        // The selection is cleared because the previously selected view belonged to the old type's
        // list.
        SetSelectItem(null);
    }
    // 渲染面板：
    private void RenderPanel()
    {
        // Views are reused by position: the n-th record fills the n-th view, and views past the
        // record count are hidden. For example, with 5 views and 3 records, views 3 and 4 are
        // hidden.
        int itemCount = 0;

        foreach (StoreProductData productData in leftList)
        {
            StationReportCheckPointStoreItemUI item = GetItem(itemCount, StationReportCheckPointStoreItemSide.left);
            item.SetDataOnSell(productData);
            item.ShowUI();
            ++itemCount;
        }
        for (int i = itemCount; i < leftItemList.Count; i++)
        {
            leftItemList[i].HideUI();
        }

        itemCount = 0;
        foreach (StoreProductData productData in rightList)
        {
            StationReportCheckPointStoreItemUI item = GetItem(itemCount, StationReportCheckPointStoreItemSide.right);
            item.SetDataOnSell(productData);
            item.ShowUI();
            ++itemCount;
        }
        for (int i = itemCount; i < rightItemList.Count; i++)
        {
            rightItemList[i].HideUI();
        }

        // The total covers every type on the right, so the sell button stays enabled while any tab
        // has units queued for sale, even if the active tab's right list is empty.
        int sellMoney = GetSellMonoey();
        txt_money.text = "+" + sellMoney;
        if (sellMoney > 0)
        {
            btn_sell.interactable = true;
        }
        else
        {
            btn_sell.interactable = false;
        }
    }
    // 获取物品UI：
    private StationReportCheckPointStoreItemUI GetItem(int index, StationReportCheckPointStoreItemSide side)
    {
        // Returns the view at index for the side, or creates, parents and appends a new one.
        // RenderPanel asks for indexes in order from 0, so the list grows by at most one view per
        // call.
        List<StationReportCheckPointStoreItemUI> dataList;
        if (side == StationReportCheckPointStoreItemSide.left)
        {
            dataList = leftItemList;
        }
        else
        {
            dataList = rightItemList;
        }

        StationReportCheckPointStoreItemUI item;
        if (index < dataList.Count)
        {
            item = dataList[index];
        }
        else
        {
            item = StationReportCheckPointStoreItemUI.GetNewEntity(side);
            if (side == StationReportCheckPointStoreItemSide.left)
            {
                item.SetParent(itemConL);
            }
            else
            {
                item.SetParent(itemConR);
            }
            dataList.Add(item);
            // The click listener is added only when the view is created, so a reused view keeps
            // exactly one handler.
            AddItemClickListener(item, side);
        }
        return item;
    }
    // 为指定物品UI添加点击事件：
    private void AddItemClickListener(StationReportCheckPointStoreItemUI item, StationReportCheckPointStoreItemSide side)
    {
        // The first click selects this view; a second click moves one unit across and re-renders.
        // The view stays selected unless its record ran out.
        item.OnClick.AddListener((EventData e) =>
        {
            if (selectItem == item)
            {
                TransactionProduct(item, side);
                RenderPanel();
            }
            else
            {
                SetSelectItem(item);
            }
        });
    }
    // 交易指定商品：
    private void TransactionProduct(StationReportCheckPointStoreItemUI item, StationReportCheckPointStoreItemSide side)
    {
        // Moves one unit of the clicked record to the opposite side. For example, a left count of
        // 2 becomes 1, and the right entry with the same type and ID goes from 0 to 1, or is
        // created with 1 if missing.
        StoreProductData productData = item.spDA;
        productData.count--;
        // At zero, the record leaves its list, goes back to the pool and the selection is cleared,
        // which also hides the tip.
        if (productData.count <= 0)
        {
            List<StoreProductData> dataList;
            if (side == StationReportCheckPointStoreItemSide.left)
            {
                dataList = leftList;
            }
            else
            {
                dataList = rightList;
            }
            dataList.Remove(productData);
            ReleaseProductData(productData);
            SetSelectItem(null);
        }

        // From here on, side means the destination side.
        StoreProductData productData_2;
        List<StoreProductData> dataList_2;
        if (side == StationReportCheckPointStoreItemSide.left)
        {
            side = StationReportCheckPointStoreItemSide.right;
            dataList_2 = rightList;
        }
        else
        {
            side = StationReportCheckPointStoreItemSide.left;
            dataList_2 = leftList;
        }

        // If the record was just released and the pool was empty before that, GetProductData
        // returns that same object; its type and ID are then copied onto themselves and the count
        // restarts at 0, which still gives count 1.
        if (!TryGetTradeProduct(productData.type, productData.productID, side, out productData_2))
        {
            productData_2 = GetProductData();
            productData_2.type = productData.type;
            productData_2.productID = productData.productID;
            productData_2.count = 0;
            dataList_2.Add(productData_2);
        }
        productData_2.count++;
    }
    // 获取指定物品UI数据：
    private bool TryGetTradeProduct(StoreProductType type, int pID, StationReportCheckPointStoreItemSide side, out StoreProductData spDA)
    {
        List<StoreProductData> dataList;
        if (side == StationReportCheckPointStoreItemSide.left)
        {
            dataList = leftList;
        }
        else
        {
            dataList = rightList;
        }

        spDA = null;
        // Linear search of the active type's list on that side; returns the first record with
        // matching type and ID, leaving spDA null when there is none.
        foreach (StoreProductData sp in dataList)
        {
            if (sp.type == type && sp.productID == pID)
            {
                spDA = sp;
                return true;
            }
        }
        return false;
    }
    // 设置选中商品：
    private void SetSelectItem(StationReportCheckPointStoreItemUI item)
    {
        // Removes the highlight from the old view and sets it on the new one; passing null only
        // deselects.
        if (selectItem != null)
        {
            selectItem.Select = false;
        }
        selectItem = item;
        if (selectItem != null)
        {
            selectItem.Select = true;
        }

        // The tip is shown only for a view that holds a record.
        if (selectItem != null && selectItem.spDA != null)
        {
            SetPanelTipsActive(true);
        }
        else
        {
            SetPanelTipsActive(false);
        }
    }
    // 释放所有商品数据：
    private void ReleaseAllProductData()
    {
        // Every record goes back to the pool, and the lists are cleared but kept in the
        // dictionaries, so leftList and rightList still point at valid lists.
        foreach (List<StoreProductData> dataList in leftDic.Values)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                ReleaseProductData(dataList[i]);
            }
            dataList.Clear();
        }
        foreach (List<StoreProductData> dataList in rightDic.Values)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                ReleaseProductData(dataList[i]);
            }
            dataList.Clear();
        }
    }
    // 获取指定种类产品数据列表：如果没有就创建。
    private List<StoreProductData> GetDataList(StationReportCheckPointStoreItemSide side, StoreProductType type)
    {
        // A new list is stored on first request, so repeated calls with the same side and type
        // return the same list object.
        int thisType = (int)type;
        List<StoreProductData> dataList;

        Dictionary<int, List<StoreProductData>> doraCloset;
        if (side == StationReportCheckPointStoreItemSide.left)
        {
            doraCloset = leftDic;
        }
        else
        {
            doraCloset = rightDic;
        }

        if (!doraCloset.TryGetValue(thisType, out dataList))
        {
            dataList = new List<StoreProductData>();
            doraCloset.Add(thisType, dataList);
        }
        return dataList;
    }
    // 获取商品对象：优先从对象池列表里面获取
    private StoreProductData GetProductData()
    {
        // Pooled records keep their old type, ID and count, so each caller here sets all three
        // fields.
        if (poolList.Count > 0)
        {
            return poolList.Dequeue();
        }
        else
        {
            return new StoreProductData();
        }
    }
    // 释放商品对象：存入对象池列表
    private void ReleaseProductData(StoreProductData spDA)
    {
        // The record is queued as it is; each caller also drops it from its list,
        // TransactionProduct before this call and ReleaseAllProductData right after.
        poolList.Enqueue(spDA);
    }

    // 设置物品悬停提示面板：
    protected void SetPanelTipsActive(bool boo)
    {
        // Any shown tip is hidden first, so false only hides, and true replaces the old tip with a
        // freshly filled one.
        if (tipUI != null)
        {
            tipUI.HideUI();
            tipUI = null;
        }
        if (boo)
        {
            StoreProductData spData = selectItem.spDA;
            switch (spData.type)
            {
                // Cases use the case tip filled from the case info data; the other listed types
                // share the product tip filled from ProductVO. Any other type leaves tipUI null,
                // and no tip is shown.
                case StoreProductType.设施case:
                    tipUI = PanelTipsCaseUI.Instance;
                    (tipUI as PanelTipsCaseUI).SetData(GameManager.GetInstance().GetStoreCaseInfoData(spData.productID));
                    break;
                case StoreProductType.设计图blueprint:
                case StoreProductType.教材textbook:
                case StoreProductType.创意idea:
                case StoreProductType.屏障barrier:
                    tipUI = PanelTipsProductUI.Instance;
                    (tipUI as PanelTipsProductUI).SetData(spData.ProductVO);
                    break;
            }

            if (tipUI != null)
            {
                tipUI.ShowUI();
                // The tips are reached through Instance, so they are moved into this panel's
                // container and centred only when they currently sit under another parent.
                if (tipUI.parent != PanelTipsCon)
                {
                    tipUI.SetParent(PanelTipsCon);
                    tipUI.transfrom.anchoredPosition = Vector2.zero;
                }
            }
        }
    }

    // 获取售卖金额：
    private int GetSellMonoey()
    {
        // Sums price times count over the right-side lists of every type; for example, 2
        // blueprints at 50 and 1 case at 30 give 130.
        int moneyRe = 0;
        foreach (List<StoreProductData> dataList in rightDic.Values)
        {
            foreach (StoreProductData spData in dataList)
            {
                moneyRe += spData.ProductSellPrice * spData.count;
            }
        }
        return moneyRe;
    }
}
