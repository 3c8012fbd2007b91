/*
 * Shows a paged dictionary of prop combos for a host prop in the pop-up layer, reusing five row
 * entities built once in InitUI. The one-argument entry gathers every combo containing the prop,
 * plus the subset whose other members are all signed, and offers both as tabs. The list entry
 * instead shows a caller-supplied list with the tabs hidden. Either path sets dataList and
 * totalPage and renders page 1 through SetCurrPage, which the page buttons also call. Hiding
 * recycles the option bar, notifies OnHide subscribers once and clears dataList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropsComboDicUI : BaseCustomUI
{
    /// <summary>
    /// Assigned at the end of InitUI. The static Show methods call SetData through it right after
    /// asking UIManager to show the UI.
    /// </summary>
    static PropsComboDicUI Instance;
    static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "PropsComboDicUI";

    Button btn_nextPage, btn_prePage;
    Text txt_page;
    Text txt_title;
    RectTransform itemCon;
    public Button btn_type1, btn_type2;
    Text txt_1;
    CommonOptionBarUI opBarUI;

    int panelType;
    /// <summary>
    /// Rows per page, and also the number of row entities created in InitUI.
    /// </summary>
    int pageCount = 5;
    List<PropsComboDicItemUI> itemList;
    List<PropsComboVO> comboList;
    /// <summary>
    /// Combos in which every member other than the host is signed in store data; always a subset of
    /// comboList.
    /// </summary>
    List<PropsComboVO> reachComboLis;
    List<PropsComboVO> dataList;
    int hostPropsID;
    int currPage;
    int totalPage;

    public static void ShowPropsComboDicUI(int pID)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(pID);
    }

    public static void ShowPropsComboDicUI(int pID, List<PropsComboVO> list)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(pID, list);
    }

    /// <summary>
    /// Created lazily so subscribers can register before the UI is ever shown.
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

    public PropsComboDicUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        Transform panel = transfrom.Find("panel");
        txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
        txt_1 = panel.Find("txt_1").GetComponent<Text>();

        itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");

        Transform pageCon = panel.Find("pageCon");
        btn_nextPage = pageCon.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = pageCon.Find("btn_prePage").GetComponent<Button>();
        txt_page = pageCon.Find("txt_page").GetComponent<Text>();

        Transform btnCon = panel.Find("btnCon");
        btn_type1 = btnCon.Find("btn_type1").GetComponent<Button>();
        btn_type2 = btnCon.Find("btn_type2").GetComponent<Button>();

        itemList = new List<PropsComboDicItemUI>();
        for (int i = 0; i < pageCount; i++)
        {
            PropsComboDicItemUI ui = PropsComboDicItemUI.GetNewEntity();
            ui.SetParent(itemCon);
            ui.HideUI();
            itemList.Add(ui);
        }

        comboList = new List<PropsComboVO>();
        reachComboLis = new List<PropsComboVO>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["19_1"];
        txt_1.text = configMgr.gameTextDic["19_2"];
        btn_type1.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_30"];
        btn_type2.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_31"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // The option bar is built on the first show after each hide and placed last among siblings
        // so it draws over the panel. Its back handler closes this UI.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnConfirmClickHandle);
        }
    }

    public override void HideUI()
    {
        base.HideUI();
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
        // Every subscriber gets one null-payload notification and is then dropped, so a
        // subscription lasts only until the next hide.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
        dataList = null;
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated shows from registering each handler twice.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
        btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
        btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
    }

    void OnBtnType2ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 2)
        {
            RenderPanel(2);
        }
    }

    void OnBtnType1ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 1)
        {
            RenderPanel(1);
        }
    }

    void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Pages run from 1 to totalPage; clicks at either end do nothing.
        if (currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }
    }
    void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (currPage > 1)
        {
            SetCurrPage(currPage - 1);
        }
    }

    void SetData(int pID, List<PropsComboVO> list)
    {
        hostPropsID = pID;
        btn_type1.gameObject.SetActive(false);
        btn_type2.gameObject.SetActive(false);
        dataList = list;
        // For example, 12 combos at 5 per page give ceil(2.4) = 3 pages.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    void SetData(int pID)
    {
        btn_type1.gameObject.SetActive(true);
        btn_type2.gameObject.SetActive(true);

        hostPropsID = pID;

        comboList.Clear();
        reachComboLis.Clear();
        Dictionary<int, StorePropsInfoData> spiDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();

        foreach (var v in BaseSingle<PropsComboManager>.GetInstance().propsComboDic.Values)
        {
            // A combo is listed when the host id appears anywhere in its member list.
            if (v.comboIDList.IndexOf(pID) != -1)
            {
                comboList.Add(v);

                bool reach = true;
                foreach (int temp in v.comboIDList)
                {
                    // A member blocks reaching when it is not the host and is either absent from
                    // store data or unsigned; the first such member ends the check.
                    if (temp != pID && (!spiDic.ContainsKey(temp) || !spiDic[temp].IsSign))
                    {
                        reach = false;
                        break;
                    }
                }
                if (reach)
                {
                    reachComboLis.Add(v);
                }
            }
        }
        // With no reachable combo, the second tab stays visible but cannot be clicked.
        if (reachComboLis.Count <= 0)
        {
            btn_type2.interactable = false;
        }
        else
        {
            btn_type2.interactable = true;
        }

        RenderPanel(1);
    }

    public void RenderPanel(int _t)
    {
        panelType = _t;

        // Tab 1 shows all combos and tab 2 only reachable ones; the -d sprite marks the selected
        // tab. Any other value keeps the previous dataList.
        switch (panelType)
        {
            case 1:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                dataList = comboList;
                break;
            case 2:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                dataList = reachComboLis;
                break;
        }

        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    void SetCurrPage(int p)
    {
        currPage = p;
        // On page 3 of 12 combos, skipNum is 10, so rows 0 and 1 show items 10 and 11 and rows 2
        // to 4 hide.
        int skipNum = (currPage - 1) * pageCount;

        for (int i = 0; i < pageCount; i++)
        {
            if (dataList.Count > i + skipNum)
            {
                PropsComboVO _item = dataList[i + skipNum];
                itemList[i].ShowUI();
                itemList[i].SetData(hostPropsID, _item);
            }
            else
            {
                itemList[i].HideUI();
            }
        }

        // Arrows appear only when there is more than one page, and each is disabled at its end. An
        // empty list gives totalPage 0, so all rows and arrows hide and the label reads 1/0.
        if (totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);

            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;

            if (currPage <= 1)
            {
                btn_prePage.interactable = false;
            }
            if (currPage >= totalPage)
            {
                btn_nextPage.interactable = false;
            }
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        txt_page.text = "<color=#00ff00>" + currPage + "</color>/" + totalPage;
    }
}
