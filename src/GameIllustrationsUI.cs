/*
 * Drives a pop-up panel with six tab buttons: five of them switch a shared list view between kinds
 * of config entries, and the sixth swaps that list for a settings page. Both pages are parented to
 * the same container and only one is shown at a time. The static entry points reach the panel
 * through Instance, which InitUI assigns. They show the panel, pick which page is visible and
 * force the first tab. Each tab click goes through SetSelectBtn, which swaps the tab sprites and
 * calls one Render method. That method loads a lazily built, sorted list into the list view and
 * reports unlocked-versus-total progress. Hiding the panel resets the selection and fires OnHide
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameIllustrationsUI : BaseCustomUI
{
    #region →核心方法

    static private GameIllustrationsUI Instance;
    static private EventDispatcher<EventData> onHideDispatcher;


    public const string UIName = "GameIllustrationsUI";

    private GameObject img_title;
    private Text txt_title;

    private CommonOptionBarUI opBarUI;

    private GameObject btnCon;
    private List<Button> btnList;

    private Button selectBtn;

    private RectTransform panelCon;

    private GameIllustrationsListUI listUI;

    private StoreInfoSettingUI settingUI;

    /// <summary>
    /// Instance is dereferenced right after UIManager.ShowUI, so that call must already have run
    /// InitUI at least once. The first tab is forced to be selected, which renders its entries.
    /// </summary>
    static public void ShowGameIllustrations()
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);

        Instance.img_title.SetActive(true);
        Instance.btnCon.SetActive(true);
        
        Instance.listUI.ShowUI();
        Instance.settingUI.HideUI();

        Instance.SetSelectBtn(Instance.btnList[0]);
    }

    /// <summary>
    /// This page keeps the title and tabs hidden, so the user cannot leave the settings page
    /// through a tab. Only the back bar closes it.
    /// </summary>
    static public void ShowGameSetting()
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);

        Instance.img_title.SetActive(false);
        Instance.btnCon.SetActive(false);

        Instance.listUI.HideUI();
        Instance.settingUI.ShowUI();

        Instance.SetSelectBtn(Instance.btnList[0]);
    }


    /// <summary>
    /// The dispatcher is created on first access. HideUI removes every listener after firing, so
    /// each subscription lasts for one hide only.
    /// </summary>
    static public EventDispatcher<EventData> OnHide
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
    #endregion
    
    public GameIllustrationsUI(GameObject _assets) : base(_assets)
    {

    }

    #region →合成方法
    protected override void InitUI()
    {
        base.InitUI();

        // transfrom is the base-class member, used as it is spelled.
        img_title = transfrom.Find("img_title").gameObject;
        txt_title = img_title.transform.Find("txt_title").GetComponent<Text>();

        RectTransform _panel = GetComponentByChild<RectTransform>("panel");

        panelCon = _panel.GetComponentByChild<RectTransform>("panelCon");

        RectTransform _TagCon = _panel.GetComponentByChild<RectTransform>("btnCon");
        btnCon = _TagCon.gameObject;

        // The index order fixes which text key RenderUIText writes to each button. Index 0 is also
        // the tab the static Show methods select.
        btnList = new List<Button>();
        btnList.Add(_TagCon.GetComponentByChild<Button>("btn_Prop"));
        btnList.Add(_TagCon.GetComponentByChild<Button>("btn_Case"));
        btnList.Add(_TagCon.GetComponentByChild<Button>("btn_Clerk"));
        btnList.Add(_TagCon.GetComponentByChild<Button>("btn_Visitor"));
        btnList.Add(_TagCon.GetComponentByChild<Button>("btn_Theme"));
        btnList.Add(_TagCon.GetComponentByChild<Button>("btn_Setting"));


        // The list view and the settings page share panelCon as their parent, so the visible page
        // is chosen only by their ShowUI/HideUI calls.
        listUI = UITools.GetUIEntity<GameIllustrationsListUI>("GameIllustrationsListUI");

        listUI.SetParent(panelCon);
        listUI.transfrom.localScale = Vector3.one;
        listUI.transfrom.anchoredPosition = Vector2.zero;


        // The settings page shows its init-data, maker and language controls here, and hides its
        // main-menu button.
        settingUI = StoreInfoSettingUI.GetNewEntity();
        settingUI.btn_initGameData.gameObject.SetActive(true);
        settingUI.btn_maker.gameObject.SetActive(true);
        settingUI.btn_mainMenu.gameObject.SetActive(false);
        settingUI.languageCon.SetActive(true);
        settingUI.SetParent(panelCon);

        selectBtn = null;
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["14_1"];

        // Each label is found by the child name "Text" under the button, and btnList indices
        // follow the order used in InitUI.
        btnList[0].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_16"];
        btnList[1].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_17"];
        btnList[2].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_18"];
        btnList[3].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_19"];
        btnList[4].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_63"];
        btnList[5].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_10"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // AddListener clears the old listeners first, so showing the panel again does not double
        // the click handlers.
        AddListener();

        // The back bar is made once per show and placed as the last sibling, so it draws above the
        // panel content. HideUI returns it and nulls the field, which lets the next show build a
        // fresh one.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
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

        // Clearing the selection matters because SetSelectBtn returns early when given the tab
        // that is already selected. Without this, reopening on the same first tab would skip
        // rendering.
        SetSelectBtn(null);

        listUI.HideUI();

        if (onHideDispatcher != null)
        {
            // Subscribers get a null payload, and then every listener is dropped.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
        
    }

    #endregion

    #region →监听

    override protected void AddListener()
    {
        RemoveListener();
        foreach (Button btn in btnList)
        {
            AddBtnListener(btn);
        }
        eventMgr.AddListener(EventConst.INIT_GAME_DATA, OnInitGameDataHandle);
    }

    override protected void RemoveListener()
    {
        foreach (Button btn in btnList)
        {
            btn.onClick.RemoveAllListeners();
        }
        eventMgr.RemoveListener(EventConst.INIT_GAME_DATA, OnInitGameDataHandle);
    }

    /// <summary>
    /// Game data being reinitialised closes the panel through the same path as the back button.
    /// </summary>
    private void OnInitGameDataHandle(EventData e)
    {
        UITools.PlayBtnClickSFX();
        OnBtnBackClickHandle();
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().HideUI(UIName);
        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        // The handler removes every fade-complete listener and then hides the black overlay, so it
        // runs once per fade.
        BlackUI.OnFadeComplete.AddListener(
             (EventData eda3) =>
             {
                 BlackUI.OnFadeComplete.RemoveAllListener();
                 UIManager.GetInstance().HideUI(BlackUI.UIName);
             }
             );
    }

    private void AddBtnListener(Button btn)
    {
        // The lambda captures btn, so each handler compares its own button against the current
        // selection. For example, with Prop selected, clicking Setting hides the list and shows
        // settings. Clicking Clerk from there does the reverse and then renders the clerk entries.
        // Clicking the tab that is already selected changes nothing.
        btn.onClick.AddListener(()=> {
            UITools.PlayBtnClickSFX();
            if (selectBtn != btn && btn.name == "btn_Setting")
            {
                listUI.HideUI();
                settingUI.ShowUI();
            }
            else if (selectBtn != btn && selectBtn != null && selectBtn.name == "btn_Setting")
            {
                settingUI.HideUI();
                listUI.ShowUI();
            }
            SetSelectBtn(btn);
        });
    }

    /// <summary>
    /// The old tab gets the normal sprite back and the new tab gets the "-d" sprite, and then its
    /// content is rendered. Passing null only clears the selection.
    /// </summary>
    private void SetSelectBtn(Button btn)
    {
        if(selectBtn == btn)
        {
            return;
        }

        if(selectBtn != null)
        {
            selectBtn.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
            selectBtn = null;
        }

        selectBtn = btn;

        if (selectBtn != null)
        {
            selectBtn.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");

            SwitchListType(selectBtn.name);
        }
    }

    private void SwitchListType(string str)
    {
        
        // The settings tab has no case; its click handler swaps the list for the settings page.
        switch (str)
        {
            case "btn_Clerk":
                RenderClerkData();
                break;
            case "btn_Prop":
                RenderPropsData();
                break;
            case "btn_Visitor":
                RenderVisitorData();
                break;
            case "btn_Case":
                RenderCaseData();
                break;
            case "btn_Theme":
                RenderThemeData();
                break;

        }
    }

    private void RenderClerkData()
    {
        // The item type must be set before SetData so the entries are built with the matching item
        // UI. The progress shows the count unlocked against the total number of entries.
        listUI.ChangeItemUI(typeof(GameIllustrationsClerkItemUI));
        listUI.SetData(ClerkList);
        listUI.SetCollectProgress(BaseSingle<GlobalDataManager>.GetInstance().GetClerkIllustrationsCount(), ClerkList.Count);
    }

    private void RenderPropsData()
    {
        listUI.ChangeItemUI(typeof(GameIllustrationsPropsItemUI));
        listUI.SetData(PropsList);
        listUI.SetCollectProgress(BaseSingle<GlobalDataManager>.GetInstance().GetPropsIllustrationsCount(), PropsList.Count);
    }

    private void RenderVisitorData()
    {
        listUI.ChangeItemUI(typeof(GameIllustrationsVisitorItemUI));
        listUI.SetData(VisitorList);
        listUI.SetCollectProgress(BaseSingle<GlobalDataManager>.GetInstance().GetVisitorIllustrationsCount(), VisitorList.Count);
    }

    private void RenderCaseData()
    {
        listUI.ChangeItemUI(typeof(GameIllustrationsCaseItemUI));
        listUI.SetData(CaseList);
        listUI.SetCollectProgress(BaseSingle<GlobalDataManager>.GetInstance().GetCaseIllustrationsCount(), CaseList.Count);
    }

    private void RenderThemeData()
    {
        listUI.ChangeItemUI(typeof(GameIllustrationsThemeItemUI));
        listUI.SetData(ThemeList);
        listUI.SetCollectProgress(BaseSingle<GlobalDataManager>.GetInstance().GetFloorThemeIllustrationsCount(), ThemeList.Count);
    }

    /// <summary>
    /// Each list is built from its config dictionary on first use and cached for the life of this
    /// panel, so later config changes are not seen.
    /// </summary>
    private List<BaseVO> _themeList;
    private List<BaseVO> ThemeList
    {
        get
        {
            if(_themeList == null)
            {
                _themeList = new List<BaseVO>();
                foreach (FloorThemeVO vo in BaseSingle<ConfigManager>.GetInstance().floorThemeDic.Values)
                {
                    _themeList.Add(vo);
                }
            }
            return _themeList;
        }
    }

    private List<BaseVO> _clerkList;
    private List<BaseVO> ClerkList
    {
        get
        {
            if (_clerkList == null)
            {
                _clerkList = new List<BaseVO>();
                foreach(ClerkSPInfoVO vo in BaseSingle<ConfigManager>.GetInstance().clerkSPInfoDic.Values)
                {
                    _clerkList.Add(vo);
                }
            }
            return _clerkList;
        }
    }

    private List<BaseVO> _propsList;
    private List<BaseVO> PropsList
    {
        get
        {
            if (_propsList == null)
            {
                _propsList = new List<BaseVO>();
                foreach (PropsVO vo in BaseSingle<ConfigManager>.GetInstance().propsDic.Values)
                {
                    _propsList.Add(vo);
                }
                _propsList.Sort(CompareProps);
            }
            return _propsList;
        }
    }

    private List<BaseVO> _caseList;
    private List<BaseVO> CaseList
    {
        get
        {
            if (_caseList == null)
            {
                _caseList = new List<BaseVO>();
                foreach (CaseVO vo in BaseSingle<ConfigManager>.GetInstance().caseDic.Values)
                {
                    _caseList.Add(vo);
                }
                _caseList.Sort(CompareCase);
            }
            return _caseList;
        }
    }

    private List<BaseVO> _visitorList;
    private List<BaseVO> VisitorList
    {
        get
        {
            if (_visitorList == null)
            {
                _visitorList = new List<BaseVO>();
                foreach (VisitorVO vo in BaseSingle<ConfigManager>.GetInstance().visitorDic.Values)
                {
                    // Visitors whose region is -1 are left out of both the list and its total
                    // count.
                    if(vo.region != -1)
                    {
                        _visitorList.Add(vo);
                    }
                }
                _visitorList.Sort(CompareVisitor);
            }
            return _visitorList;
        }
    }

    /// <summary>
    /// Nulls sort first, and so does any item that is not a PropsVO because the cast gives null.
    /// Items are ordered by level ascending. On a tie, items with supplierID above 0 come before
    /// those at 0 or below, then by supplierID, then by id. Example: at equal level, supplierID 0
    /// against 3 returns 1, so the 0 item goes after. With 0 against -1, both are at or below 0, so
    /// the plain comparison puts -1 first.
    /// </summary>
    public int CompareProps(BaseVO _x, BaseVO _y)
    {
        PropsVO x = _x as PropsVO;
        PropsVO y = _y as PropsVO;

        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
            else
            {
                int v = x.level.CompareTo(y.level);
                if (v == 0)
                {
                    if (x.supplierID <= 0 && y.supplierID > 0)
                    {
                        return 1;
                    }
                    else if(y.supplierID <= 0 && x.supplierID > 0)
                    {
                        return -1;
                    }
                    v = x.supplierID.CompareTo(y.supplierID);
                }
                if (v == 0)
                {
                    v = x.id.CompareTo(y.id);
                }
                return v;
            }
        }
    }

    /// <summary>
    /// Non-CaseVO items and nulls sort first. The rest are ordered by size, then level, then id,
    /// all ascending.
    /// </summary>
    public int CompareCase(BaseVO _x, BaseVO _y)
    {
        CaseVO x = _x as CaseVO;
        CaseVO y = _y as CaseVO;
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
            else
            {
                int v = x.size.CompareTo(y.size);
                if (v == 0)
                {
                    v = x.level.CompareTo(y.level);
                }
                if (v == 0)
                {
                    v = x.id.CompareTo(y.id);
                }
                return v;
            }
        }
    }

    /// <summary>
    /// Non-VisitorVO items and nulls sort first. The rest are ordered by purchaseLv, then region,
    /// then id, all ascending.
    /// </summary>
    public int CompareVisitor(BaseVO _x, BaseVO _y)
    {
        VisitorVO x = _x as VisitorVO;
        VisitorVO y = _y as VisitorVO;
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
            else
            {
                int v = x.purchaseLv.CompareTo(y.purchaseLv);
                if (v == 0)
                {
                    v = x.region.CompareTo(y.region);
                }
                if (v == 0)
                {
                    v = x.id.CompareTo(y.id);
                }
                return v;
            }
        }
    }
    #endregion
}
