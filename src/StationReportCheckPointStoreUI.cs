/*
 * Shows a two-column panel where the left column is an editable copy of the team's bag and the
 * right column is a copy of a supplied product list, and lets the player move single units between
 * them before committing. Opening copies both lists into pooled StoreProductData objects, so edits
 * touch only the copies until confirm. A second click on the selected slot moves one unit across,
 * then re-renders both columns and the confirm button state, and in transaction mode also the
 * projected money. Confirm reconciles the bag against the left copy, adjusts money in transaction
 * mode, notifies OnConfirm listeners and hides the panel, and hiding resumes the game and clears
 * the copies.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 站务报点存储UI
/// </summary>
public class StationReportCheckPointStoreUI : BaseCustomUI {

    /// <summary>
    /// Set in InitUI and used by the static show method to reach the live panel.
    /// </summary>
    private static StationReportCheckPointStoreUI Instance;


    /// <summary>
    /// Created lazily by OnConfirm; the confirm handler dispatches through it.
    /// </summary>
    private static EventDispatcher<EventData> onConfirmDispatcher;

    /// <summary>
    /// Shows the panel through UIManager on the pop layer, then fills it with the given list; this
    /// needs InitUI to have set Instance by then, and the panel type decides whether prices and
    /// money are shown.
    /// </summary>
    public static void ShowStationReportCheckPointStore(List<StoreProductData> list, StationReportCheckPointStoreType panelType)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetPanelData(list, panelType);
    }

    /// <summary>
    /// Creates the dispatcher on first access, so callers can subscribe before the panel has ever
    /// been shown.
    /// </summary>
    public static EventDispatcher<EventData> OnConfirm
    {
        get {
            if(onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }

    public const string UIName = "StationReportCheckPointStoreUI";

    /// <summary>
    /// Parent that the tip panel for the selected product is moved under.
    /// </summary>
    RectTransform PanelTipsCon;

    /// <summary>
    /// Tip panel currently shown for the selection, or null; SetPanelTipsActive hides it before
    /// showing another.
    /// </summary>
    BaseUI tipUI;

    /// <summary>
    /// 标题
    /// </summary>    
    Text txt_title;

    /// <summary>
    /// 携带数量
    /// </summary>
    Text txt_bagCount;

    /// <summary>
    /// 货币
    /// </summary>
    Text txt_money;

    /// <summary>
    /// 确定按钮
    /// </summary>
    Button btn_confirm;

    ScrollRect scrL;

    RectTransform itemConL;

    ScrollRect scrR;
    RectTransform itemConR;

    /// <summary>
    /// Slot views for each column, reused by index across renders and never removed; slots past the
    /// data are hidden instead.
    /// </summary>
    List<StationReportCheckPointStoreItemUI> leftItemList;

    List<StationReportCheckPointStoreItemUI> rightItemList;

    /// <summary>
    /// 选中对象
    /// </summary>
    StationReportCheckPointStoreItemUI selectItem;

    /// <summary>
    /// Team travel data read from GameManager in SetPanelData; its bagItemList and Money are
    /// changed only by the confirm handler.
    /// </summary>
    TeamtravelData ttDA;

    /// <summary>
    /// Working copy of the bag contents, edited as units move between columns.
    /// </summary>
    List<StoreProductData> leftList;

    /// <summary>
    /// Working copy of the product list passed to the show method.
    /// </summary>
    List<StoreProductData> rightList;

    /// <summary>
    /// Recycled StoreProductData objects handed out by GetProductData and returned by
    /// ReleaseProductData.
    /// </summary>
    Queue<StoreProductData> poolList;

    /// <summary>
    /// 区分是存储还是交易
    /// </summary>
    StationReportCheckPointStoreType panelType;

    public StationReportCheckPointStoreUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");
        RectTransform trans = GetComponentByChild<RectTransform>("Panel");
        txt_title = UIUtility.GetComponentByChild<Text>(trans, "txt_title");
        txt_bagCount = UIUtility.GetComponentByChild<Text>(trans, "txt_bagCount");
        txt_money = UIUtility.GetComponentByChild<Text>(trans, "txt_money");
        btn_confirm = UIUtility.GetComponentByChild<Button>(trans, "btn_confirm");
        RectTransform comObj = UIUtility.GetComponentByChild<RectTransform>(trans, "leftCon");
        scrL = UIUtility.GetComponentByChild<ScrollRect>(comObj, "scrView");
        itemConL = UIUtility.GetComponentByChild<RectTransform>(scrL.transform, "itemCon");
        comObj = UIUtility.GetComponentByChild<RectTransform>(trans, "rightCon");
        scrR = UIUtility.GetComponentByChild<ScrollRect>(comObj, "scrView");
        itemConR = UIUtility.GetComponentByChild<RectTransform>(scrR.transform, "itemCon");



        // These lists are created once here and reused for every later showing.
        leftList = new List<StoreProductData>();
        rightList = new List<StoreProductData>();
        poolList = new Queue<StoreProductData>();
        leftItemList = new List<StationReportCheckPointStoreItemUI>();
        rightItemList = new List<StationReportCheckPointStoreItemUI>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_37"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // Sends PAUSE_GAME with this panel as "ui"; HideUI sends the matching PLAY_GAME.
        EventData evenData = new EventData("PAUSE_GAME");
        evenData.SetParameter("ui", this);
        evenData.Send();
        evenData.CleanUp();

    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // Entries of both copies get CleanUp and the lists are cleared, so the next SetPanelData
        // starts from empty lists; slot views are only hidden for reuse.
        foreach (StoreProductData item in leftList)
        {
            item.CleanUp();
        }
        leftList.Clear();
        foreach (StoreProductData item in rightList)
        {
            item.CleanUp();
        }       
        foreach (StationReportCheckPointStoreItemUI item in leftItemList)
        {
            item.HideUI();
        }
        foreach (StationReportCheckPointStoreItemUI item in rightItemList)
        {
            item.HideUI();
        }
        rightList.Clear();
        // Clearing the selection also hides any product tip.
        SetSelectItem(null);

        EventData evenData = new EventData("PLAY_GAME");
        evenData.SetParameter("ui", this);
        evenData.Send();
        evenData.CleanUp();

    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from adding the confirm handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Compares each real bag entry with the left copy: selling pays a tenth of ProductPrice
        // (integer division) per unit and buying costs the full price. For price 25, selling 3
        // units adds 25/10*3 = 6, while buying 2 more subtracts 50.
        int TotalAmount = 0;
        List<StoreProductData> spList = new List<StoreProductData>();
        StoreProductData spDATemp,spDANew;
        // Iterates backwards so removing a bag entry does not skip the one after it.
        for (int i = ttDA.bagItemList.Count - 1; i >= 0; i--)
        {
            spDATemp = ttDA.bagItemList[i];
            // No match in the left copy means every unit was moved out: the full count is
            // credited, and the entry leaves the bag and returns to the pool.
            if (!TryGetTradeProduct(spDATemp.type, spDATemp.productID, StationReportCheckPointStoreItemSide.left, out spDANew))
            {
                TotalAmount += spDATemp.ProductPrice / 10 * spDATemp.count;
                ttDA.bagItemList.Remove(spDATemp);
                ReleaseProductData(spDATemp);
            }
            else
            {
                // Matched left entries are recorded so the next loop can tell them apart from
                // newly bought products.
                spList.Add(spDANew);
                // Positive num is units sold, negative num is units bought, and the negative case
                // times full price lowers the total; the bag count is then set to the edited
                // count.
                int num = spDATemp.count - spDANew.count;
                if(num>0)
                {
                    TotalAmount += (num) * (spDATemp.ProductPrice / 10);
                }else if(num < 0)
                {
                    TotalAmount += (num) * spDATemp.ProductPrice;
                }
                spDATemp.count = spDANew.count;
            }
        }

        // Left entries with no match in the bag are new products: their full cost is charged and a
        // pooled entry with the same type, ID and count is added to the bag.
        foreach (StoreProductData item in leftList)
        {
            if(!spList.Contains(item))
            {
                TotalAmount -= item.ProductPrice * item.count;
                spDATemp = GetProductData();
                spDATemp.type = item.type;
                spDATemp.productID = item.productID;
                spDATemp.count = item.count;
                ttDA.bagItemList.Add(spDATemp);
            }
        }

        // Money changes only in transaction mode, where listeners get Success when the net is
        // non-zero and Fail when it is zero; storage mode dispatches null.
        if(panelType== StationReportCheckPointStoreType.Transaction)
        {
            ttDA.Money += TotalAmount;
            if(TotalAmount!=0)
            {
                EventData evt = new EventData();
                evt.SetParameter("res", ResultType.Success);
                onConfirmDispatcher.Dispatcher(evt);
                evt.CleanUp();
            }else if(onConfirmDispatcher!=null)
            {
                EventData evt = new EventData();
                evt.SetParameter("res", ResultType.Fail);
                onConfirmDispatcher.Dispatcher(evt);
                evt.CleanUp();
            }
        }else
        {
            onConfirmDispatcher.Dispatcher(null);
        }
        // The panel hides after listeners are notified, and HideUI then clears the working copies.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// 设置面板数据
    /// </summary>
    /// <param name="list"></param>
    void SetPanelData(List<StoreProductData> list, StationReportCheckPointStoreType _panelType)
    {
        // ttDA must be set before the render and budget calls below, which all read it.
        panelType = _panelType;
        ttDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        // CloneItem copies into pooled objects, so edits do not change the bag entries or the
        // caller's list.
        CloneItem(ttDA.bagItemList, leftList);
        CloneItem(list, rightList);
        RenderLeftProduct();
        RenderRightProduct();
        // Transaction mode shows the money text and the projected balance; storage mode hides the
        // money text.
        if (panelType == StationReportCheckPointStoreType.Transaction)
        {
            txt_title.text = configMgr.gameTextDic["21_33"];
            txt_money.gameObject.SetActive(true);
            RenderDiffBudget();
        }else
        {
            txt_title.text = configMgr.gameTextDic["21_34"];
            txt_money.gameObject.SetActive(false);
        }
        // Runs last so the button reflects capacity and budget for the freshly copied lists.
        CheckBtnConfirmState();
    }

    /// <summary>
    /// 渲染左侧物品
    /// </summary>
    void RenderLeftProduct()
    {
        // Fills one slot per left entry, then empty slots up to BagCount, then hides the rest.
        // With BagCount 5 and 3 entries, slots 0–2 get data, 3–4 are empty and any later slots are
        // hidden.
        int index = 0;
        StationReportCheckPointStoreItemUI item;
        foreach (StoreProductData spDA in leftList)
        {
            item = GetItem(index, StationReportCheckPointStoreItemSide.left);
            item.SetData(spDA, panelType== StationReportCheckPointStoreType.Transaction);
            item.ShowUI();
            index++;
        }
        // Empty placeholder slots get null data and the price flag false.
        for(int i=index;i<ttDA.BagCount;i++)
        {
            item = GetItem(index, StationReportCheckPointStoreItemSide.left);
            item.ShowUI();
            item.SetData(null, false);
            index++;
        }
        for (int i = index; i < leftItemList.Count; i++)
        {
            leftItemList[i].HideUI();
        }
        // The count turns red when the left copy holds more distinct entries than BagCount, which
        // also disables confirm.
        if(leftList.Count>ttDA.BagCount)
        {
            //显示红色
            txt_bagCount.text = "<color=#ff0000>" + leftList.Count + "/" + ttDA.BagCount + "</color>";
        }
        else
        {
            txt_bagCount.text = "<color=#ffffff>" + leftList.Count + "/" + ttDA.BagCount + "</color>";
        }
    }

    /// <summary>
    /// 渲染右侧物品
    /// </summary>
    void RenderRightProduct()
    {
        // The right column has no empty placeholders; only entries get slots.
        int index = 0;
        StationReportCheckPointStoreItemUI item;
        foreach (StoreProductData spDA in rightList)
        {
            item = GetItem(index, StationReportCheckPointStoreItemSide.right);          
            item.SetData(spDA, panelType == StationReportCheckPointStoreType.Transaction);
            item.ShowUI();
            index++;
        }
        for (int i = index; i < rightItemList.Count; i++)
        {
            rightItemList[i].HideUI();
        }
    }

    /// <summary>
    /// 渲染差额预算
    /// </summary>
    void RenderDiffBudget()
    {
        // Shows the balance that confirm would produce, current money plus the net from
        // GetDiffBudget, in red when negative.
        int diff = ttDA.Money + GetDiffBudget();
        //显示红色
        if (diff < 0)
        {
            txt_money.text = "<color=#ff0000>" + diff + "</color>";
        }
        else
        {
            txt_money.text = "<color=#ffffff>" + diff + "</color>";
        }
    }

    void AddItemClickListener(StationReportCheckPointStoreItemUI item,StationReportCheckPointStoreItemSide side)
    {
        // A first click selects the slot, and a click on the already selected slot moves one unit
        // to the other column and re-renders. The handler is added once per slot, when GetItem
        // creates it.
        item.OnClick.AddListener((EventData e)=> {
            if(selectItem==item)
            {
                TransactionProduct(item,side);
                RenderLeftProduct();
                RenderRightProduct();
                CheckBtnConfirmState();
                if(panelType==StationReportCheckPointStoreType.Transaction)
                {
                    RenderDiffBudget();
                }
            }else
            {
                SetSelectItem(item);
            }
        });
    }

    /// <summary>
    /// 交易处理
    /// </summary>
    void TransactionProduct(StationReportCheckPointStoreItemUI item,StationReportCheckPointStoreItemSide side)
    {        
        // Clicking an empty placeholder slot does nothing.
        StoreProductData spDA = item.spDA;
        if (spDA == null)
            return;
        // Takes one unit off the clicked entry; at zero the entry leaves its column, returns to
        // the pool and the selection is cleared, while its type and ID are still read below to
        // find the target.
        spDA.count--;
        if (spDA.count <= 0)
        {
            List<StoreProductData> dropList;
            if (side == StationReportCheckPointStoreItemSide.left)
                dropList = leftList;
            else
                dropList = rightList;
            dropList.Remove(spDA);
            ReleaseProductData(spDA);
            SetSelectItem(null);
        }
        // Flips the side so the unit lands in the opposite column, merging into an entry with the
        // same type and product ID or starting a new one at zero.
        side = side == StationReportCheckPointStoreItemSide.left ? StationReportCheckPointStoreItemSide.right: StationReportCheckPointStoreItemSide.left;
        List<StoreProductData> tarList;
        if (side == StationReportCheckPointStoreItemSide.left)
            tarList = leftList;
        else
            tarList = rightList;
        StoreProductData spTarDA;
        if (!TryGetTradeProduct(spDA.type,spDA.productID, side, out spTarDA))
        {
            spTarDA = GetProductData();
            spTarDA.type = spDA.type;
            spTarDA.productID = spDA.productID;
            spTarDA.count = 0;
            tarList.Add(spTarDA);
        }
        spTarDA.count++;
    }

    /// <summary>
    /// 设置当前选中对象
    /// </summary>
    /// <param name="item"></param>
    void SetSelectItem(StationReportCheckPointStoreItemUI item)
    {
       // Deselects the old slot and selects the new one, and a tip is shown only when the new slot
       // holds a product.
       if(selectItem!=null)
        {
            selectItem.Select = false; 
        }
        selectItem = item;
        if(selectItem!=null)
        {
            selectItem.Select = true;
        }

        if(selectItem != null && selectItem.spDA!=null)
        {
            SetPanelTipsActive(true);
        }else
        {
            SetPanelTipsActive(false);
        }
    }

    /// <summary>
    /// 获取UI对象
    /// </summary>
    /// <param name="index"></param>
    /// <param name="side"></param>
    /// <returns></returns>
    StationReportCheckPointStoreItemUI GetItem(int index, StationReportCheckPointStoreItemSide side)
    {

        List<StationReportCheckPointStoreItemUI> itemList;
        if (side==StationReportCheckPointStoreItemSide.left)
            itemList = leftItemList;
        else
            itemList = rightItemList;

        StationReportCheckPointStoreItemUI item;
        // Existing slots are reused by index; otherwise a new one is created for the side,
        // parented to its column, stored and given its click handler.
        if (index < itemList.Count)
        {
            item = itemList[index];
        }
        else
        {
            item = StationReportCheckPointStoreItemUI.GetNewEntity(side);
            if (side == StationReportCheckPointStoreItemSide.left)
                item.SetParent(itemConL);
            else
                item.SetParent(itemConR);
            itemList.Add(item);
            AddItemClickListener(item, side);
        }
        return item;
    }

    /// <summary>
    /// Same reckoning as the confirm handler, but it only sums without changing the bag or money; a
    /// negative result means the edits cost more than they return.
    /// </summary>
    int GetDiffBudget()
    {
        int diff = 0;
        List<StoreProductData> spList = new List<StoreProductData>();
        StoreProductData spDANew;
        foreach (StoreProductData item in ttDA.bagItemList)
        {
            if (!TryGetTradeProduct(item.type, item.productID, StationReportCheckPointStoreItemSide.left, out spDANew))
            {
                diff += item.ProductPrice / 10 * item.count;
            }
            else
            {
                spList.Add(spDANew);
                int num = item.count - spDANew.count;
                if (num > 0)
                {
                    diff += (num) * (item.ProductPrice / 10);
                }
                else if (num < 0)
                {
                    diff += (num) * item.ProductPrice;
                }
            }
        }

        foreach (StoreProductData item in leftList)
        {
            if (!spList.Contains(item))
            {
                diff -= item.ProductPrice * item.count;
            }
        }

        return diff;
    }

    /// <summary>
    /// 检测确定按钮状态
    /// </summary>
    void CheckBtnConfirmState()
    {
        // Confirm is enabled only when the left copy fits in BagCount and, in transaction mode,
        // money plus the projected net is not negative.
        if(leftList.Count<=ttDA.BagCount)
        {
            if(panelType == StationReportCheckPointStoreType.Transaction)
            {
                if(ttDA.Money+ GetDiffBudget() >= 0)
                {
                    btn_confirm.interactable = true;
                }
                else
                {
                    btn_confirm.interactable = false;
                }
            }else
            {
                btn_confirm.interactable = true;
            }
        }else
        {
            btn_confirm.interactable = false;
        }
    }

    /// <summary>
    /// Linear search of one column for the first entry matching both type and product ID.
    /// </summary>
    bool TryGetTradeProduct(StoreProductType type,int pID,StationReportCheckPointStoreItemSide side,out StoreProductData spDA)
    {
        List<StoreProductData> spList;
        if (side == StationReportCheckPointStoreItemSide.left)
            spList = leftList;
        else
            spList = rightList;
        spDA = null;
        foreach (StoreProductData item in spList)
        {
            if(item.type == type && item.productID == pID)
            {
                spDA = item;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Makes tarList match orgList field by field, reusing tarList's objects and drawing extra ones
    /// from the pool. With 2 source entries and 4 targets, the first two are overwritten and the
    /// last two go back to the pool.
    /// </summary>
    void CloneItem(List<StoreProductData> orgList,List<StoreProductData> tarList)
    {
        StoreProductData tarDA,orgDA;
        for (int i = 0; i < orgList.Count; i++)
        {
            if (i < tarList.Count)
            {
                tarDA = tarList[i];
            }else
            {
                tarDA = GetProductData();
                tarList.Add(tarDA);
            }
            orgDA = orgList[i];
            tarDA.type = orgDA.type;
            tarDA.productID = orgDA.productID;
            tarDA.count = orgDA.count;
        }

        while(tarList.Count>orgList.Count)
        {
            tarDA = tarList[tarList.Count-1];
            ReleaseProductData(tarDA);
            tarList.Remove(tarDA);
        }
    }

    /// <summary>
    /// The pool hands objects out first-in, first-out, and a new object is made only when it is
    /// empty.
    /// </summary>
    private StoreProductData GetProductData()
    {
        if (poolList.Count > 0)
        {
            return poolList.Dequeue();
        }
        return new StoreProductData();
    }

    private void ReleaseProductData(StoreProductData spDA)
    {
        poolList.Enqueue(spDA);
    }

    /// <summary>
    /// 设置信息面板的激活状态
    /// </summary>
    /// <param name="boo"></param>
    protected void SetPanelTipsActive(bool boo)
    {
        // Any previous tip is hidden first, so at most one is shown.
        if (tipUI != null)
        {
            tipUI.HideUI();
            tipUI = null;
        }
        if (boo)
        {
            StoreProductData spDA = selectItem.spDA;
            // The 设施case type uses the case tip with case info looked up by product ID, the four
            // listed types use the product tip, and other types show no tip.
            switch (spDA.type)
            {
                case StoreProductType.设施case:
                    tipUI = PanelTipsCaseUI.Instance;
                    (tipUI as PanelTipsCaseUI).SetData(BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(spDA.productID));
                    break;
                case StoreProductType.消耗品:
                case StoreProductType.停留:
                case StoreProductType.出站:
                case StoreProductType.组队:
                    tipUI = PanelTipsProductUI.Instance;
                    (tipUI as PanelTipsProductUI).SetData(spDA.ProductVO);
                    break;
            }
            if (tipUI != null)
            {
                tipUI.ShowUI();
                // Reparenting and centring happen only when the tip is not already under
                // PanelTipsCon.
                if (tipUI.parent != PanelTipsCon)
                {
                    tipUI.SetParent(PanelTipsCon);
                    tipUI.transfrom.anchoredPosition = Vector2.zero;
                }
            }
        }
    }
}
