/*
 * Shows a detail panel for one built store floor: its theme, per-visitor-type audience figures and
 * rates, and counts and rents filled into templated texts. ShowFloorInfoUI opens the screen
 * through UIManager and then selects the given floor on the static Instance, which InitUI sets.
 * ShowUI rebuilds the floor list without floors that are still building, and the page buttons step
 * through that list. The option bar's theme button opens StoreSetFloorThemeUI and re-renders the
 * floor when that screen hides.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class StoreFloorInfoUI : BaseCustomUI {

    /// <summary>
    /// Set in InitUI; the static helpers below work on whichever instance was initialized last.
    /// </summary>
    static StoreFloorInfoUI Instance;
    #region EVENT
    /// <summary>
    /// Static and shared; HideUI fires it once and then removes all listeners.
    /// </summary>
    static EventDispatcher<EventData> onHideDispatcher;
    public static EventDispatcher<EventData> OnHide {
        get {
            if (onHideDispatcher == null) {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return StoreFloorInfoUI.onHideDispatcher;
        }
    }
    #endregion


    #region UIVAR
    public const string UIName = "StoreFloorInfoUI";
    Button btn_prePage;
    Button btn_nextPage;
    Text txt_page;
    Text txt_floorCount;
    Text txt_effect;
    Image img_themeFrame;
    Text txt_themeName;

    /// <summary>
    /// Maps each VisitorType to its row in the support panel; InitUI finds each row by child name
    /// "type" plus the enum's integer value.
    /// </summary>
    Dictionary<VisitorType, RectTransform> supportDIc;
    Text popInfo;
    Text propInfo;
    Text propComboInfo;
    Text caseInfo;
    Text maintainCostInfo;
    Text txt_maintainCost;
    Text rentCostInfo;
    Text txt_rentCost;
    Text txt_title;
    Text txt_1;
    Text txt_2;
    Text txt_tips;
    


    /// <summary>
    /// Maps an option-bar button label to its handler; the key is the localized text, so it is
    /// rebuilt whenever texts are rendered.
    /// </summary>
    Dictionary<string, Action> opBarHandleDic;
    CommonOptionBarUI opBarUI;
    #endregion


    #region SHOW
    /// <summary>
    /// 显示信息UI
    /// </summary>
    /// <param name="sfEtyDA">传入当前点击楼层信息</param>
    public static void ShowFloorInfoUI(StoreFloorEntityData sfEtyDA) {
        // Order matters: the screen is shown before SetData, which looks the floor up in
        // sfEtyList, the list built by ShowUI.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(sfEtyDA);
    }

    #region API
    
    /// <summary>
    /// 获取当前选中索引
    /// </summary>
    public static int GetSelectIndex() {
        // Index into the filtered list of non-building floors, not a floor number.
        return Instance.currIndex;
    }

    #endregion

    #endregion


    #region OTHER

    private int currIndex;

    List<StoreFloorEntityData> sfEtyList;
    StoreFloorEntityData sfEtyDA;

    string btnText;
    #endregion



    public StoreFloorInfoUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();

        Transform panel = transfrom.Find("panel");

        txt_title = panel.Find("txt_title").GetComponent<Text>();
        txt_floorCount = panel.Find("pop").Find("txt_floorCount").GetComponent<Text>();

        Transform pageCon = panel.Find("pageCon");
        btn_nextPage = pageCon.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = pageCon.Find("btn_prePage").GetComponent<Button>();
        txt_page = pageCon.Find("txt_page").GetComponent<Text>();

        Transform panel_themeInfo= panel.Find("panel_themeInfo");

        txt_effect = panel_themeInfo.Find("txt_effect").GetComponent<Text>();
        img_themeFrame = UIUtility.GetComponentByChild<Image>(panel_themeInfo, "img_themeFrame");
        txt_themeName = UIUtility.GetComponentByChild<Text>(panel_themeInfo, "txt_themeName");


        Transform panel_Support = panel.Find("panel_support");
        Transform supportCon = panel_Support.Find("itemCon");
        supportDIc = new Dictionary<VisitorType, RectTransform>();

        // A row object must exist for every enum value, e.g. type 2 must have a child named
        // "type2".
        foreach( VisitorType type in Enum.GetValues(typeof(VisitorType))){
            supportDIc.Add(type, UIUtility.GetComponentByChild<RectTransform>(supportCon, "type" + (int)type));
        }


        Transform panelOthers = panel.Find("panel_others");
        Transform otherCon = panelOthers.Find("itemCon");
        popInfo = otherCon.Find("popInfo").Find("txt_content").GetComponent<Text>();
        propInfo = otherCon.Find("propInfo").Find("txt_content").GetComponent<Text>();
        caseInfo = otherCon.Find("caseInfo").Find("txt_content").GetComponent<Text>();
        maintainCostInfo = otherCon.Find("maintainCostInfo").Find("txt_content").GetComponent<Text>();
        txt_maintainCost = otherCon.Find("maintainCostInfo").Find("txt_maintainCost").GetComponent<Text>();
        rentCostInfo = otherCon.Find("rentCostInfo").Find("txt_content").GetComponent<Text>();
        txt_rentCost = otherCon.Find("rentCostInfo").Find("txt_rentCost").GetComponent<Text>();
        propComboInfo = otherCon.Find("propComboInfo").Find("txt_content").GetComponent<Text>();


        txt_1 = panel_Support.Find("txt_1").GetComponent<Text>();
        txt_tips = panel_Support.Find("txt_tips").GetComponent<Text>();
        txt_2 = panelOthers.Find("txt_2").GetComponent<Text>();
        opBarHandleDic = new Dictionary<string, Action>();

        // Assigned only after every reference is resolved, so the static helpers see a fully
        // set-up instance.
        Instance = this;

    }
    protected override void RenderUIText() {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["27_7"];
        txt_1.text = configMgr.gameTextDic["27_8"];
        txt_2.text = configMgr.gameTextDic["27_9"];
        btnText = configMgr.gameTextDic["b_61"];
        // Cleared before Add because Dictionary.Add throws on a duplicate key, and this runs on
        // every text render.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText, OnBtnThemeClickHnadle);

        



    }

    public override void ShowUI() {
        base.ShowUI();

        AddListener();

        // Works on a copy, so removing entries here leaves GameManager's own list unchanged.
        sfEtyList = new List<StoreFloorEntityData>(BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList());

        // Iterates backwards so RemoveAt does not shift entries that have not been checked yet.
        for(int i = sfEtyList.Count - 1; i >= 0; i--){
            if( sfEtyList[i].IsBuilding){
                sfEtyList.RemoveAt(i);
            }
        }


        if (opBarUI == null) {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(this.transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetButtonHandle(opBarHandleDic);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);


            // With no floor themes owned, the theme button stays visible but cannot be pressed.
            if( BaseSingle<OfficeManager>.GetInstance().GetHasFloorThemeList().Count<=0){
                opBarUI.SetButtonInteractable(btnText, false);
            }

            
            
        }
    }

    public override void HideUI() {
        base.HideUI();

        RemoveListener();
        if (opBarUI != null) {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        if (onHideDispatcher != null) {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener() {
        // Removing first keeps the page handlers registered once across repeated ShowUI calls.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);

    }

    protected override void RemoveListener() {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    #region CLICK
    void OnBtnThemeClickHnadle() {
        UITools.PlayBtnClickSFX();

        StoreSetFloorThemeUI.ShowStoreSetFloorThemeUI(sfEtyDA);
        // When the theme screen closes, the floor is looked up again and redrawn so the new theme
        // appears.
        StoreSetFloorThemeUI.OnHide.AddListener((e2) => {
            SetCurrIndex(sfEtyList.IndexOf(sfEtyDA));
        });
    }

    void OnBtnNextPageClickHandle() {
        UITools.PlayBtnClickSFX();
        if (currIndex < sfEtyList.Count - 1) {
            // The pre-increment updates currIndex before the call, which then assigns the same
            // value again and renders it.
            SetCurrIndex(++currIndex);
        }
    }

    void OnBtnPrePageClickHandle() {
        UITools.PlayBtnClickSFX();

        if (currIndex > 0) {
            SetCurrIndex(--currIndex);
        }
    }

    void OnBtnBackClickHandle() {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    #endregion

    #region API

    /// <summary>
    /// Precondition: the floor must be in sfEtyList, meaning it was not building when ShowUI ran;
    /// otherwise IndexOf returns -1.
    /// </summary>
    void SetData(StoreFloorEntityData sfEtyDA) {
        SetCurrIndex(sfEtyList.IndexOf(sfEtyDA));
    }

    /// <summary>
    /// Selects the floor, redraws the panel and updates paging. The buttons are hidden when only
    /// one floor exists; otherwise previous is disabled at index 0 and next at the last index. The
    /// page label is 1-based, e.g. index 2 of 5 shows "3/5".
    /// </summary>
    void SetCurrIndex(int index) {
        currIndex = index;
        
        sfEtyDA = sfEtyList[currIndex];
        RenderPanel();

        if (sfEtyList.Count > 1){
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);

            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;

            if (currIndex <= 0) {
                btn_prePage.interactable = false;
            }
            if (currIndex >= sfEtyList.Count - 1) {
                btn_nextPage.interactable = false;
            }
        }else{
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        txt_page.text = (currIndex + 1) + "/" + sfEtyList.Count;
    }


    void RenderPanel() {
        // floorIndex is zero-based, so floor 0 is displayed as 1 and the label reads "1F".
        int floorIndex = sfEtyDA.floorIndex + 1;

        // The default tips text is set first so that it is restored whenever the themeID 8
        // override below does not apply.
        txt_tips.text = configMgr.gameTextDic["22_53"];

        if ( sfEtyDA.HasTheme()){
            // A theme with id 999 keeps its frame and effect text but shows a blank name.
            if(sfEtyDA.themeVO.id==999){
                txt_themeName.text = "";
            }else{
                txt_themeName.text = "<color=#ffcc00>" + sfEtyDA.themeVO.name + "</color>";
            }
            

            img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/"+ sfEtyDA.themeVO.assets);

            txt_effect.text = sfEtyDA.themeVO.effText;

            if( sfEtyDA.themeID==8){
                txt_tips.text = configMgr.gameTextDic["22_102"];
            }
        }else{
            // Floors without a theme use frame sprite "0" and the configured no-theme name and
            // effect texts.
            txt_themeName.text = configMgr.gameTextDic["22_55"];
            img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/0");
            txt_effect.text = configMgr.gameTextDic["22_56"];
        }


        txt_floorCount.text = floorIndex + "F";

        // While this news effect is active, every row is drawn yellow with an arrow; otherwise
        // only the floor's top audience type is highlighted.
        bool isNewAud = BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_顾客比例上升);

        List<int> typeList = BaseSingle<NewsManager>.GetInstance().Get顾客浮动类型();
        foreach (VisitorType type in Enum.GetValues(typeof(VisitorType))){
            int index = (int)type;
            RectTransform item = supportDIc[type];

            if (isNewAud){
                UIUtility.GetComponentByChild<Text>(item, "txt_value").text = "<color=#ffcc00>" + sfEtyDA.Audience[index] + "</color>";
                // Rates are stored as fractions and rounded to whole percents, e.g. 0.256 → "26%".
                UIUtility.GetComponentByChild<Text>(item, "txt_rate").text ="<color=#ffcc00>"+ Mathf.RoundToInt(sfEtyDA.AudProDic[index] * 100) + "%</color>";

                Image img_arrow = UIUtility.GetComponentByChild<Image>(item, "img_arrow");
                img_arrow.gameObject.SetActive(true);
                // Visitor types in the news floating list get a green arrow and all others a red
                // one.
                if( typeList.Contains(index)){
                    img_arrow.sprite = Resources.Load<Sprite>("Image/Icon/iconArrowGreen");
                }else{
                    img_arrow.sprite = Resources.Load<Sprite>("Image/Icon/iconArrowRed");
                }
            }else{
                if (index == sfEtyDA.TopAudienceType){
                    UIUtility.GetComponentByChild<Text>(item, "txt_value").text = "<color=#00ff00>" + sfEtyDA.Audience[index] + "</color>";
                    UIUtility.GetComponentByChild<Text>(item, "txt_rate").text = "<color=#00ff00>" + Mathf.RoundToInt(sfEtyDA.AudProDic[index] * 100) + "%</color>";
                }else{
                    UIUtility.GetComponentByChild<Text>(item, "txt_value").text =  "<color=#ffffff>" + sfEtyDA.Audience[index] + "</color>";
                    UIUtility.GetComponentByChild<Text>(item, "txt_rate").text = "<color=#ffffff>" + Mathf.RoundToInt(sfEtyDA.AudProDic[index] * 100) + "%</color>";
                }

                // Arrows appear only during the news effect, so they are hidden here; otherwise a
                // previous render could leave one showing.
                item.Find("img_arrow").gameObject.SetActive(false);
            }

            item.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["v_" + (int)type];
        }

        // Each template has its placeholders replaced in turn: [value1] takes the 1-based floor
        // number and [value2] takes the floor's count, e.g. population.
        string str = configMgr.gameTextDic["27_11"];
        str = str.Replace("[value1]", floorIndex.ToString());
        str = str.Replace("[value2]", sfEtyDA.Pop.ToString());
        popInfo.text = str;


        str = configMgr.gameTextDic["27_12"];
        str = str.Replace("[value1]", floorIndex.ToString());
        str = str.Replace("[value2]", sfEtyDA.OnSellPropsCount.ToString());
        propInfo.text = str;

        str = configMgr.gameTextDic["27_13"];
        str = str.Replace("[value1]", floorIndex.ToString());
        str = str.Replace("[value2]", sfEtyDA.ComboCount.ToString());
        propComboInfo.text = str;

        str = configMgr.gameTextDic["27_14"];
        str = str.Replace("[value1]", floorIndex.ToString());
        str = str.Replace("[value2]", sfEtyDA.OnSetCaseCount.ToString());
        caseInfo.text = str;

        // These templates use a single [value] placeholder: the label texts take the floor number
        // and the amount texts take CaseRent or FloorRent.
        str = configMgr.gameTextDic["27_15"];
        str = str.Replace("[value]", floorIndex.ToString());
        maintainCostInfo.text = str;

        str = configMgr.gameTextDic["27_16"];
        str = str.Replace("[value]", sfEtyDA.CaseRent.ToString());
        txt_maintainCost.text = str;

        str = configMgr.gameTextDic["27_17"];
        str = str.Replace("[value]", floorIndex.ToString());
        rentCostInfo.text = str;

        str = configMgr.gameTextDic["27_18"];
        str = str.Replace("[value]", sfEtyDA.FloorRent.ToString());
        txt_rentCost.text = str;


        // The theme button is shown only for floors that are not building, and this is
        // re-evaluated on every render.
        opBarUI.SetButtonActive(btnText, !sfEtyDA.IsBuilding);
    }
    #endregion
}
