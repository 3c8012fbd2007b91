/*
 * Shows a popup detail panel for one store or fair product, and can page through a list of such
 * products. Callers open it through the static ShowPropsInfoUI overloads. These show the panel via
 * UIManager and then pass the data to the stored Instance. SetData fills dataList, SetCurrIndex
 * picks the entry to show, and RenderPanel checks the entry's runtime type to fill every field.
 * Button clicks reach outside code through static dispatchers whose listeners are cleared on every
 * hide. Showing and hiding the panel send paired PAUSE_GAME and PLAY_GAME events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StorePropsInfoUI : BaseCustomUI
{
    //需要額外加事件監聽的話可以加
    private static StorePropsInfoUI Instance;
    /// <summary>
    /// Created lazily the first time OnRemoveProps is accessed. The remove button only dispatches
    /// once that has happened, and HideUI drops its listeners, so subscribers must subscribe again
    /// for each opening.
    /// </summary>
    private static EventDispatcher<EventData> onRemovePropsDispatcher;
    public static EventDispatcher<EventData> OnRemoveProps
    {
        get
        {
            if (onRemovePropsDispatcher == null)
            {
                onRemovePropsDispatcher = new EventDispatcher<EventData>();
            }
            return onRemovePropsDispatcher;
        }
    }

    /// <summary>
    /// Same lazy pattern as onRemovePropsDispatcher; the reset button fires it.
    /// </summary>
    private static EventDispatcher<EventData> onCaseResetDispatcher;
    public static EventDispatcher<EventData> OnCaseReset
    {
        get
        {
            if (onCaseResetDispatcher == null)
            {
                onCaseResetDispatcher = new EventDispatcher<EventData>();
            }
            return onCaseResetDispatcher;
        }
    }

    /// <summary>
    /// HideUI fires this once with null data just before removing its listeners, so each listener
    /// hears about exactly one close.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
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

    //----------------------------------------------------------------------------------------------------------------------
    public const string UIName = "StorePropsInfoUI";
    //自己的UI物件變數宣告
    Button btn_reset;

    //父物件底下會持有的UI元件變數宣告寫這邊
    Text txt_propsName;
    Text txt_profit;
    Text txt_attrib;
    Text txt_combo;
    Text txt_sellPrice;
    Text txt_buyPrice;
    Text txt_onCaseNum;
    Text txt_stockNum;
    Text txt_sellRecord;
    Image img_tips;

    // 流行
    PopProcessUI popUI;
    //道具屬性
    PropsItemUI propsItemUI;
    //供應商資訊
    CommonSupplierInfoConUI supplierInfoUI;
    //支援種類
    CommonSupportTypeUI supportTypeUI;
    /// <summary>
    /// Maps option bar button labels to their handlers. The keys are the localized texts, so the
    /// bar's buttons are addressed by label, as in SetButtonActive(btnText2, ...).
    /// </summary>
    Dictionary<string, Action> opBarHandleDic;
    CommonOptionBarUI opBarUI;

    //分頁瀏覽
    GameObject pageCon;
    Text     txt_page;
    Button   btn_prePage;
    Button   btn_nextPage;
    //---Text---
    Text txt_title;
    Text txt_1;
    Text txt_2;
    Text txt_3;
    Text txt_4;
    Text txt_5;
    Text txt_6;
    Text txt_7;
    Text txt_8;
    Text txt_9;

    //名單數據
    int currIndex;
    /// <summary>
    /// Holds the entries of whichever list was passed, typed as BaseVO so store and fair entries
    /// share the paging code; it stays empty when no list was given.
    /// </summary>
    List<BaseVO> dataList;
    /// <summary>
    /// The entry currently rendered; RenderPanel picks its overload from this value's runtime type.
    /// </summary>
    BaseVO data;

    /// <summary>
    /// Localized labels of the combo and remove buttons, which also serve as the keys in
    /// opBarHandleDic.
    /// </summary>
    string btnText1;
    string btnText2;

    public StorePropsInfoUI(GameObject _assets) : base(_assets)
    {
    }

    //做為此介面的開啟點
    public static void ShowPropsInfoUI(StorePropsInfoData data, bool caseCtrl = false, List<StorePropsInfoData> list = null)
    {
        // If the novice conversation for the warehouse screen is shown, opening waits until
        // ConversationUI hides; otherwise the panel opens at once. Instance is only assigned in
        // InitUI, so InitUI must have run before SetData is called through it.
        if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv((int)NoviceManager.NoviceConvFlag.倉庫界面))
        {
            ConversationUI.OnHide.AddListener((e) =>
            {
                BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
                Instance.SetData(data, caseCtrl, list);
            });
        }
        else
        {
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
            Instance.SetData(data, caseCtrl, list);
        }
    }

    /// <summary>
    /// Fair variant: it opens at once, with no novice conversation check.
    /// </summary>
    public static void ShowPropsInfoUI (FairPropsInfoData data, bool caseCtrl = false, List<FairPropsInfoData> list = null)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(data, caseCtrl, list);
    }

    //UI的初始檢查點
    protected override void InitUI()
    {
        base.InitUI();

        //panel底下物件的UI元件實體化寫在這邊

        RectTransform panel;
        RectTransform con;
        // Each stat row has a txt_content value field and a numbered label field, and the same con
        // variable is reused for every row.
        panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();

        txt_propsName = panel.GetComponentByChild<Text>("txt_propsName");
        txt_sellRecord = panel.GetComponentByChild<Text>("txt_sellRecord");
        img_tips = panel.GetComponentByChild<Image>("img_tips");

        popUI = new PopProcessUI(panel.Find("PopProcessUI").gameObject);
        txt_8 = popUI.transfrom.Find("txt_8").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("stat_profit");
        txt_profit = con.GetComponentByChild<Text>("txt_content");
        txt_1 = con.Find("txt_1").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("stat_attrib");
        txt_attrib = con.GetComponentByChild<Text>("txt_content");
        txt_3 = con.Find("txt_3").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("stat_combo");
        txt_combo = con.GetComponentByChild<Text>("txt_content");
        txt_2 = con.Find("txt_2").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("stat_buyPrice");
        txt_buyPrice = con.GetComponentByChild<Text>("txt_content");
        txt_4 = con.Find("txt_4").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("stat_sellPrice");
        txt_sellPrice = con.GetComponentByChild<Text>("txt_content");
        txt_5 = con.Find("txt_5").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("stat_onCaseNum");
        txt_onCaseNum = con.GetComponentByChild<Text>("txt_content");
        txt_7 = con.Find("txt_7").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("stat_stockNum");
        txt_stockNum = con.GetComponentByChild<Text>("txt_content");
        txt_6 = con.Find("txt_6").GetComponent<Text>();

        con = panel.GetComponentByChild<RectTransform>("support");
        txt_9 = con.Find("txt_9").GetComponent<Text>();
        con = con.GetComponentByChild<RectTransform>("content");
        supportTypeUI = CommonSupportTypeUI.GetNewEntity();
        supportTypeUI.SetParent(con);
        supportTypeUI.transfrom.anchoredPosition = Vector3.zero;

        con = panel.GetComponentByChild<RectTransform>("supplierCon");
        supplierInfoUI = CommonSupplierInfoConUI.GetNewEntity();
        supplierInfoUI.SetParent(con);
        supplierInfoUI.transfrom.anchoredPosition = Vector3.zero;

        // The item placeholder only supplies anchors and position. A pooled PropsItemUI is
        // parented to the panel with those values copied, and then the placeholder is destroyed.
        con = panel.GetComponentByChild<RectTransform>("item");
        propsItemUI = PropsItemUI.GetNewEntity();
        propsItemUI.SetParent(panel);
        propsItemUI.transfrom.anchorMax = con.anchorMax;
        propsItemUI.transfrom.anchorMin = con.anchorMin;
        propsItemUI.transfrom.anchoredPosition = con.anchoredPosition;
        GameObject.Destroy(con.gameObject);

        btn_reset = panel.Find("btn_reset").GetComponent<Button>();

        //分頁瀏覽
        con = panel.GetComponentByChild<RectTransform>("pageCon");
        pageCon = con.gameObject;
        txt_page = con.Find("txt_page").GetComponent<Text>();
        btn_nextPage = con.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = con.Find("btn_prePage").GetComponent<Button>();

        // Created once here, because SetData, HideUI and RenderUIText all use these without null
        // checks.
        dataList = new List<BaseVO>();
        opBarHandleDic = new Dictionary<string, Action>();
        //--儲存此UI---
        Instance = this;
    }

    //多國語系文字段落
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["22_25"];
        txt_1.text = configMgr.gameTextDic["22_26"];
        txt_2.text = configMgr.gameTextDic["22_27"];
        txt_3.text = configMgr.gameTextDic["22_28"];
        txt_4.text = configMgr.gameTextDic["c_48"];
        txt_5.text = configMgr.gameTextDic["c_49"];
        txt_6.text = configMgr.gameTextDic["22_29"];
        txt_7.text = configMgr.gameTextDic["22_30"];
        txt_8.text = configMgr.gameTextDic["c_27"];
        txt_9.text = configMgr.gameTextDic["c_38"];

        btn_reset.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_40"];

        btnText1 = configMgr.gameTextDic["b_11"];
        btnText2 = configMgr.gameTextDic["b_12"];
        // Cleared first so that rendering the text again does not add the same labels twice, which
        // Dictionary.Add rejects with an exception. For the same reason the two labels must differ
        // from each other.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText1, OnBtnComboClickHandle);
        opBarHandleDic.Add(btnText2, OnBtnRemovePropsClickHandle);
    }

    //UI顯示前會呼叫
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // The reset button and the remove option start hidden; SetData shows both when caseCtrl is
        // true.
        btn_reset.gameObject.SetActive(false);

        // HideUI returns opBarUI to the pool and sets it to null, so each opening takes a fresh
        // one and binds it to the current handler map. SetData uses opBarUI, so it must run after
        // this.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetButtonHandle(opBarHandleDic);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
            opBarUI.SetButtonActive(btnText2, false);
        }

        // Sent with this panel as its parameter; HideUI sends the matching PLAY_GAME.
        var eData = new EventData("PAUSE_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    //UI隱藏時會呼叫
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        // Listeners are cleared on every hide, so callers of ShowPropsInfoUI must attach them
        // again for each opening.
        if (onCaseResetDispatcher != null)
        {
            onCaseResetDispatcher.RemoveAllListener();
        }

        if (onRemovePropsDispatcher != null)
        {
            onRemovePropsDispatcher.RemoveAllListener();
        }

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
        // Cleared so that a later opening never shows a stale entry. currIndex is not reset and
        // keeps its last value.
        data = null;
        dataList.Clear();

        var eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    //開始監聽
    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering each handler twice.
        RemoveListener();
        btn_reset.onClick.AddListener(OnBtnCaseResetClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    //移除監聽
    protected override void RemoveListener()
    {
        btn_reset.onClick.RemoveListener(OnBtnCaseResetClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    //下一個
    void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Wraps around: with 3 entries, index 2 goes to 0; otherwise the index grows by one.
        if (currIndex < dataList.Count - 1)
        {
            currIndex++;
            SetCurrIndex(currIndex);
        }
        else
        {
            SetCurrIndex(0);
        }
    }

    //上一個
    void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Wraps the other way: at index 0 with 3 entries it jumps to 2.
        if (currIndex > 0)
        {
            currIndex--;
            SetCurrIndex(currIndex);
        }
        else
        {
            SetCurrIndex(dataList.Count - 1);
        }
    }

    //流行
    void OnBtnComboClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // This panel is only deactivated while the combo dictionary is shown, and the dictionary's
        // OnHide makes it active again.
        gameObject.SetActive(false);
        PropsComboDicUI.ShowPropsComboDicUI(data.id);
        PropsComboDicUI.OnHide.AddListener((e) =>
        {
            gameObject.SetActive(true);
        });
    }

    // 離開視窗
    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    // 撤架
    void OnBtnRemovePropsClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Does nothing unless outside code has accessed OnRemoveProps since the last hide.
        if (onRemovePropsDispatcher != null)
        {
            onRemovePropsDispatcher.Dispatcher(null);
        }
    }

    //重組貨架
    void OnBtnCaseResetClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (onCaseResetDispatcher != null)
        {
            onCaseResetDispatcher.Dispatcher(null);
        }
    }

    //設置UI數據
    void SetData(StorePropsInfoData _spiDA,bool caseCtrl, List<StorePropsInfoData> _spiList)
    {
        // data must be one of the list's elements, because SetCurrIndex indexes with IndexOf,
        // which returns -1 for an entry not in the list.
        data = _spiDA;
        dataList.Clear();

        if (_spiList != null)
        {
            pageCon.SetActive(true);
            foreach (StorePropsInfoData item in _spiList)
            {
                dataList.Add(item);
            }
            SetCurrIndex(dataList.IndexOf(data));
        }
        else
        {
            // Without a list, the page controls are hidden and only the single entry is rendered;
            // dataList stays empty.
            pageCon.SetActive(false);
            RenderPanel();
        }

        // caseCtrl decides whether this panel offers resetting the shelf and removing the item.
        btn_reset.gameObject.SetActive(caseCtrl);
        opBarUI.SetButtonActive(btnText2, caseCtrl);
    }

    /// <summary>
    /// Same flow as the store overload, for fair entries.
    /// </summary>
    void SetData (FairPropsInfoData _fpiDA ,bool caseCtrl, List<FairPropsInfoData> _fpiList)
    {
        data = _fpiDA;
        dataList.Clear();

        if (_fpiList != null)
        {
            pageCon.SetActive(true);
            foreach (FairPropsInfoData item in _fpiList)
            {
                dataList.Add(item);
            }
            SetCurrIndex(dataList.IndexOf(data));
        }
        else
        {
            pageCon.SetActive(false);
            RenderPanel();
        }

        btn_reset.gameObject.SetActive(caseCtrl);
        opBarUI.SetButtonActive(btnText2, caseCtrl);
    }

    void SetCurrIndex(int index)
    {
        currIndex = index;
        // Precondition: 0 <= index < dataList.Count. The paging handlers keep the index in range
        // by wrapping.
        data = dataList[currIndex];
        RenderPanel();

        // With a single entry the arrows are hidden, but the page text still reads 1/1.
        if (dataList.Count > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        // Shown one-based: index 0 of 4 entries reads 1/4.
        txt_page.text = (currIndex + 1) + "/" + dataList.Count;
    }

    /// <summary>
    /// Lets outside code read which list entry is showing; Instance must already have been set by
    /// InitUI.
    /// </summary>
    public static int GetSelectIndex()
    {
        return Instance.currIndex;
    }

    void RenderPanel ()
    {
        // Entries of any other type leave the panel unchanged.
        if (data is StorePropsInfoData)
        {
            RenderPanel(data as StorePropsInfoData);
        }
        else if (data is FairPropsInfoData)
        {
            RenderPanel(data as FairPropsInfoData);
        }
    }

    void RenderPanel (FairPropsInfoData fpiDA)
    {
        var pData = fpiDA.pVO;

        // When the entry is on sale, profit, popularity and support types come from the fair case
        // box at caseBoxPos; otherwise they come from the product's own price and heat. Example: a
        // case price of 120 and a cost of 80 give a profit of 40.
        if (fpiDA.IsOnSell)
        {
            var cData = BaseSingle<FairManager>.GetInstance().GetFairCaseBoxData(fpiDA.caseBoxPos);
            txt_profit.text = (cData.Price - (fpiDA.pVO.cost)).ToString();
            popUI.SetPop(cData.Heat);
            supportTypeUI.SetData(cData);
        }
        else
        {
            txt_profit.text = (fpiDA.pVO.price - fpiDA.pVO.cost).ToString();
            popUI.SetPop(pData.heat);
            supportTypeUI.SetData(pData);
        }

        txt_propsName.text = pData.ColorName;
        // Fair entries have no shelf, stock, attribute or price values here, so those rows show
        // dashes.
        txt_onCaseNum.text = "--";
        txt_stockNum.text = "--";
        txt_attrib.text = "--";
        txt_sellPrice.text = "--";
        txt_buyPrice.text = "--";

        propsItemUI.SetData(pData);

        // The sales count is capped at 9999 before it replaces the [count] placeholder, so 12000
        // sales display as 9999.
        var count = Mathf.Min(fpiDA.totalSaleCount, 9999);
        txt_sellRecord.text = configMgr.gameTextDic["22_31"].Replace("[count]", count.ToString());
        supplierInfoUI.SetData(fpiDA.pVO.supplierID);

        // The combo text reads collected combos over all combos of this product, for example 2/5.
        // The total is 0 when the manager returns no dictionary.
        int PropsComboCount = StoreUtility.GetTakePropsComboCount(pData.id);
        int ItemDicPropsComboCount = 0;
        Dictionary<string, PropsComboVO> pcDic = BaseSingle<PropsComboManager>.GetInstance().GetPropsComboDicWithPID(pData.id);

        if (pcDic != null)
            ItemDicPropsComboCount = pcDic.Count;

        txt_combo.text = "<color=#00ff00>" + PropsComboCount + "/" + ItemDicPropsComboCount + "</color>";
        opBarUI.SetTip(configMgr.gameTextDic["22_32"].Replace("[name]", pData.ColorName));
        // Fair entries never show a status tip.
        img_tips.gameObject.SetActive(false);
    }

    void RenderPanel(StorePropsInfoData spiDA)
    {
        var pData = spiDA.pVO;

        // When the item is on the shelf, values come from the store case box at caseBoxPos. The
        // row shows caseCount over the box capacity, and profit is the box price minus the entry's
        // cost.
        if (spiDA.IsOnSell)
        {
            var cData = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
            txt_onCaseNum.text = spiDA.caseCount + "/" + cData.GetCapacity() + " " + configMgr.gameTextDic["22_33"];
            txt_profit.text = (cData.Price - (spiDA.Cost)).ToString();

            // Zero and positive values get an explicit plus sign, while negative ones carry their
            // own minus: Pop 3 gives a green +3, Pop -2 a red -2, and 0 a green +0.
            if (cData.Pop >= 0)
            {
                txt_attrib.text = "<color=#00ff00>" + configMgr.gameTextDic["20_93"] + "+" + cData.Pop + "</color>";
            }
            else
            {
                txt_attrib.text = "<color=#ff0000>" + configMgr.gameTextDic["20_93"] + cData.Pop + "</color>";
            }

            popUI.SetPop(cData.Heat);
            txt_propsName.text = pData.ColorName;
            txt_sellPrice.text = cData.Price.ToString();
            txt_buyPrice.text = spiDA.Cost.ToString();
            supportTypeUI.SetData(cData);
        }
        else
        {
            txt_profit.text = (spiDA.Price - (spiDA.Cost)).ToString();

            if (pData.pop >= 0)
            {
                txt_attrib.text = "<color=#00ff00>" + configMgr.gameTextDic["20_93"] + "+" + pData.pop + "</color>";
            }
            else
            {
                txt_attrib.text = "<color=#ff0000>" + configMgr.gameTextDic["20_93"] + pData.pop + "</color>";
            }

            txt_onCaseNum.text = "--";
            // Off the shelf, the popularity shown adds the supplier value from NewsManager to the
            // product heat, so heat 5 plus 2 gives 7. The on-shelf branch uses the box heat alone.
            popUI.SetPop(pData.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(spiDA.Supplier));
            txt_propsName.text = pData.ColorName;
            txt_sellPrice.text = spiDA.Price.ToString();
            txt_buyPrice.text = spiDA.Cost.ToString();
            supportTypeUI.SetData(pData);
        }

        // Stock is filled in both branches, unlike the shelf count.
        txt_stockNum.text = spiDA.storeCount + " " + configMgr.gameTextDic["22_33"];

        propsItemUI.SetData(pData);

        var count =Mathf.Min(spiDA.totalSaleCount, 9999);
        txt_sellRecord.text = configMgr.gameTextDic["22_31"].Replace("[count]" , count.ToString());
        supplierInfoUI.SetData(spiDA.Supplier);

        int PropsComboCount = StoreUtility.GetTakePropsComboCount(pData.id);
        int ItemDicPropsComboCount = 0;
        Dictionary<string, PropsComboVO> pcDic = BaseSingle<PropsComboManager>.GetInstance().GetPropsComboDicWithPID(pData.id);

        if (pcDic != null)
            ItemDicPropsComboCount = pcDic.Count;

        txt_combo.text = "<color=#00ff00>" + PropsComboCount + "/" + ItemDicPropsComboCount + "</color>";
        // Only store entries get a status tip.
        RefreshTextTips(spiDA);
        opBarUI.SetTip(configMgr.gameTextDic["22_32"].Replace("[name]", pData.ColorName));
    }

    // 刷新文字提示
    void RefreshTextTips (StorePropsInfoData spiDA)
    {
        // An empty path means no tip applies, and the image is hidden.
        string textPath = "";
        bool isNextSuppliedStop = false;
        bool isTodaySuppliedStop = false;
        bool isIsTodayPop = false;
        List<NewsData> newsList = BaseSingle<GameManager>.GetInstance().GetNewsList();
        List<int> stopSupplierIDs = new List<int>();
        List<int> newsStopSupplierIDs = new List<int>();

        // Collects every supplier named by a supply-stop news effect, and separately those whose
        // news is already in effect. While the finance card effect is present nothing is
        // collected, so no stop tip can appear.
        foreach (NewsData nData in newsList)
        {
            NewsEffectValueData_3101 evData_商家;
            if (BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has财政卡效果(StoreEffectType.财政卡_开源_走私货源) == false)
            {
                if (nData.nVO.TryGetEffectValueData(StoreEffectType.新闻_供应商停供, out evData_商家))
                {
                    stopSupplierIDs.Add(evData_商家.supplierID);
                    if (nData.IsTakeEffect)
                    {
                        newsStopSupplierIDs.Add(evData_商家.supplierID);
                    }
                }
            }
        }
        List<int> suppliedIDs = BaseSingle<NewsManager>.GetInstance().Get流行供应商();
        // A stop already in effect counts as today's stop; one not yet in effect counts as the
        // next day's.
        if (stopSupplierIDs.Contains(spiDA.Supplier))
        {
            if (newsStopSupplierIDs.Contains(spiDA.Supplier))
            {
                isTodaySuppliedStop = true;
            }
            else
            {
                isNextSuppliedStop = true;
            }
        }
        if (suppliedIDs.Contains(spiDA.Supplier))
        {
            isIsTodayPop = true;
        }

        // Only one tip is shown, chosen in this order of priority: stopped purchase, next-day
        // stop, today's stop, then popularity.
        if (spiDA.IsStopPurchase)
        {
            textPath = "Image/Icon/tips_stopText";
        }
        else if (isNextSuppliedStop)
        {
            textPath = "Image/Icon/tips_nosupplynextdayText";
        }
        else if (isTodaySuppliedStop)
        {
            textPath = "Image/Icon/tips_nosupplyText";
        }
        else if (isIsTodayPop)
        {
            textPath = "Image/Icon/tips_popText";
        }

        if (string.IsNullOrEmpty(textPath) == false)
        {
            // The sprite is loaded from Resources by path and resized to its native size, so each
            // tip image keeps its own dimensions.
            img_tips.sprite = Resources.Load<Sprite>(textPath);
            img_tips.SetNativeSize();
            img_tips.gameObject.SetActive(true);
        }
        else
            img_tips.gameObject.SetActive(false);
    }
}
