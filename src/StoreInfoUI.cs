using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店信息菜单: the in-game menu opened by StoreUI's "more" button. Each tab shows one of the
/// StoreInfo*UI pages (total, floors, goods, cases, clerks, settings) in panelCon. The game is
/// paused while it is open.
/// </summary>
public class StoreInfoUI : BaseCustomUI
{
    public const string UIName = "StoreInfoUI";

    /// <summary>
    /// Created on first access; HideUI fires it once and then drops every listener, so callers
    /// subscribe again for each showing (StoreUI does, when it opens the menu).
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

    private Text txt_title;
    private CommonOptionBarUI opBarUI;

    private RectTransform panelCon;
    private List<Button> btnList;
    private Button selectBtn;

    /// <summary>
    /// Tab button to its page; a page is built once and only shown or hidden after.
    /// </summary>
    private Dictionary<Button, BaseUI> pageDic;
    private Dictionary<Button, Func<BaseUI>> pageCreatorDic;
    private BaseUI currPage;

    public StoreInfoUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
        panelCon = UIUtility.GetComponentByChild<RectTransform>(panel, "panelCon");

        RectTransform btnCon = UIUtility.GetComponentByChild<RectTransform>(panel, "btnCon");
        btnList = new List<Button>();
        btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Total"));
        btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Floor"));
        btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Props"));
        btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Case"));
        btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Clerk"));
        btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Setting"));

        // Each page is made the first time its tab is chosen.
        pageDic = new Dictionary<Button, BaseUI>();
        pageCreatorDic = new Dictionary<Button, Func<BaseUI>>();
        pageCreatorDic.Add(btnList[0], () => StoreInfoTotalUI.GetNewEntity());
        pageCreatorDic.Add(btnList[1], () => StoreInfoFloorUI.GetNewEntity());
        pageCreatorDic.Add(btnList[2], () => StoreInfoPropsUI.GetNewEntity());
        pageCreatorDic.Add(btnList[3], () => StoreInfoCaseUI.GetNewEntity());
        pageCreatorDic.Add(btnList[4], () => StoreInfoClerkUI.GetNewEntity());
        pageCreatorDic.Add(btnList[5], CreateSettingPage);

        selectBtn = null;
        currPage = null;
    }

    /// <summary>
    /// In a game the settings page offers the way back to the main menu; wiping data, the maker
    /// list and the language choice belong to the title screen's settings.
    /// </summary>
    private BaseUI CreateSettingPage()
    {
        StoreInfoSettingUI settingUI = StoreInfoSettingUI.GetNewEntity();
        settingUI.btn_mainMenu.gameObject.SetActive(true);
        settingUI.btn_initGameData.gameObject.SetActive(false);
        settingUI.btn_maker.gameObject.SetActive(false);
        settingUI.languageCon.SetActive(false);
        return settingUI;
    }

    /// <summary>
    /// The page of a tab, made on first use and hung in panelCon. GetNewEntity already shows it.
    /// </summary>
    private BaseUI GetPage(Button btn)
    {
        BaseUI page;
        if (!pageDic.TryGetValue(btn, out page))
        {
            page = pageCreatorDic[btn]();
            page.SetParent(panelCon);
            page.transfrom.localScale = Vector3.one;
            page.transfrom.anchoredPosition = Vector2.zero;
            pageDic.Add(btn, page);
        }
        else
        {
            page.ShowUI();
        }
        return page;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["22_84"];
        btnList[0].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_91"];
        btnList[1].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_92"];
        btnList[2].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_16"];
        btnList[3].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_17"];
        btnList[4].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_18"];
        btnList[5].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_10"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // The option bar is created once per showing and returned to the pool in HideUI.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        // Every opening starts on the first tab.
        SetSelectBtn(btnList[0]);

        // HideUI sends the matching PLAY_GAME with the same panel.
        EventData data1 = new EventData("PAUSE_GAME");
        data1.SetParameter("ui", this);
        data1.Send();
        data1.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        SetSelectBtn(null);

        EventData data1 = new EventData("PLAY_GAME");
        data1.SetParameter("ui", this);
        data1.Send();
        data1.CleanUp();

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated shows from stacking duplicate click handlers.
        RemoveListener();
        foreach (Button btn in btnList)
        {
            AddBtnListener(btn);
        }
    }

    protected override void RemoveListener()
    {
        foreach (Button btn in btnList)
        {
            btn.onClick.RemoveAllListeners();
        }
    }

    private void AddBtnListener(Button btn)
    {
        btn.onClick.AddListener(() =>
        {
            UITools.PlayBtnClickSFX();
            SetSelectBtn(btn);
        });
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().HideUI(UIName);
        // Closes behind a quarter-second fade from black, as StoreUI opens it.
        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        BlackUI.OnFadeComplete.AddListener((EventData eda3) =>
        {
            BlackUI.OnFadeComplete.RemoveAllListener();
            UIManager.GetInstance().HideUI(BlackUI.UIName);
        });
    }

    /// <summary>
    /// Re-clicking the active tab does nothing; null hides the current page.
    /// </summary>
    private void SetSelectBtn(Button btn)
    {
        if (selectBtn == btn)
        {
            return;
        }

        if (selectBtn != null)
        {
            selectBtn.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
        }
        if (currPage != null)
        {
            currPage.HideUI();
            currPage = null;
        }

        selectBtn = btn;

        if (selectBtn != null)
        {
            // The "-d" sprite marks the active tab.
            selectBtn.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
            currPage = GetPage(selectBtn);
        }
    }
}
