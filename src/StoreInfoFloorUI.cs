/*
 * Shows a paged view of the store's floors, one floor per page, with the floor's theme, its
 * visitor-type breakdown and text lines for population, props, combos, cases and costs. InitUI
 * finds and caches every child component by name once. ShowUI registers the page buttons and calls
 * RenderPanel, which copies the floor list from GameManager, drops floors that are still being
 * built and opens the first remaining one. Every page change goes through SetFloorIndex, which
 * ignores out-of-range indices and otherwise rewrites every field on the panel from the chosen
 * floor. HideUI detaches the button handlers again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreInfoFloorUI : BaseCustomUI
{
    private Text txt_effect;
    private Image img_themeFrame;
    private Text txt_themeName;
    private Image img_floorSkin;
    private Text txt_floorCount;

    /// <summary>
    /// One row container per VisitorType, keyed by the enum value; InitUI finds each row as the
    /// child named "type" plus the member's integer value (a member with value 2 maps to "type2"),
    /// so every VisitorType member needs a matching child under itemCon.
    /// </summary>
    private Dictionary<VisitorType, RectTransform> supportDIc;

    private Text popInfo;
    private Text propInfo;
    private Text propComboInfo;
    private Text caseInfo;
    private Text maintainCostInfo;
    private Text txt_maintainCost;
    private Text rentCostInfo;
    private Text txt_rentCost;

    private Text txt_floorIndex2;
    private Button btn_prePage;
    private Button btn_nextPage;

    private Text txt_1;
    private Text txt_2;
    private Text txt_tips;


    /// <summary>
    /// Filtered copy of the floor list, rebuilt on every ShowUI; index is a position in this list,
    /// not the floor's own floorIndex, so the two differ whenever a floor before it was removed as
    /// building.
    /// </summary>
    private List<StoreFloorEntityData> dataList;
    private int index;

    public static StoreInfoFloorUI GetNewEntity()
    {
        return UITools.GetUIEntity<StoreInfoFloorUI>("StoreInfoFloorUI");
    }

    public StoreInfoFloorUI(GameObject _assets) : base(_assets) { }

    #region Init
    protected override void InitUI()
    {
        base.InitUI();

        RectTransform themeCon = GetComponentByChild<RectTransform>("Theme");
        RectTransform themeInfoCon = themeCon.GetComponentByChild<RectTransform>("themeInfo");
        txt_effect = themeInfoCon.GetComponentByChild<Text>("txt_effect");
        img_themeFrame = themeInfoCon.GetComponentByChild<Image>("img_themeFrame");
        txt_themeName = themeInfoCon.GetComponentByChild<Text>("txt_themeName");
        RectTransform themeSkinCon = themeCon.GetComponentByChild<RectTransform>("themeSkin");
        img_floorSkin = themeSkinCon.GetComponentByChild<Image>("img_floorSkin");
        txt_floorCount = themeSkinCon.GetComponentByChild<Text>("txt_floorCount");

        RectTransform supportCon = GetComponentByChild<RectTransform>("Support");
        // These heading texts are filled by RenderUIText, while the other texts found here are
        // filled per floor by SetFloorIndex.
        txt_1 = supportCon.Find("txt_1").GetComponent<Text>();
        txt_tips = supportCon.Find("txt_tips").GetComponent<Text>();
        RectTransform siCon = supportCon.GetComponentByChild<RectTransform>("itemCon");
        supportDIc = new Dictionary<VisitorType, RectTransform>();
        foreach (VisitorType vt in Enum.GetValues(typeof(VisitorType)))
            supportDIc.Add(vt, siCon.GetComponentByChild<RectTransform>("type" + (int)vt));

        RectTransform othersCon = GetComponentByChild<RectTransform>("Others");
        txt_2 = othersCon.Find("txt_2").GetComponent<Text>();
        RectTransform itemCon = othersCon.GetComponentByChild<RectTransform>("itemCon");
        popInfo = itemCon.Find("popInfo").Find("txt_content").GetComponent<Text>();
        propInfo = itemCon.Find("propInfo").Find("txt_content").GetComponent<Text>();
        caseInfo = itemCon.Find("caseInfo").Find("txt_content").GetComponent<Text>();

        maintainCostInfo = itemCon.Find("maintainCostInfo").Find("txt_content").GetComponent<Text>();
        txt_maintainCost = itemCon.Find("maintainCostInfo").Find("txt_maintainCost").GetComponent<Text>();

        rentCostInfo = itemCon.Find("rentCostInfo").Find("txt_content").GetComponent<Text>();
        txt_rentCost = itemCon.Find("rentCostInfo").Find("txt_rentCost").GetComponent<Text>();

        propComboInfo = itemCon.Find("propComboInfo").Find("txt_content").GetComponent<Text>();

        RectTransform pageCon = GetComponentByChild<RectTransform>("pageCon");
        txt_floorIndex2 = pageCon.GetComponentByChild<Text>("txt_page");
        btn_prePage = pageCon.GetComponentByChild<Button>("btn_prePage");
        btn_nextPage = pageCon.GetComponentByChild<Button>("btn_nextPage");
  
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["22_52"];
        txt_2.text = configMgr.gameTextDic["22_54"];
    }
    #endregion

    #region interface
    public override void ShowUI()
    {
        base.ShowUI();
        // Listeners are attached before rendering, and RenderPanel resets the view to the first
        // floor on each show.
        AddListener();
        RenderPanel();
    }
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }
    #endregion

    #region Listener
    protected override void AddListener()
    {
        // Removing first keeps repeated AddListener calls (for example ShowUI twice without
        // HideUI) from stacking duplicate click handlers, which would otherwise move several pages
        // per click.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }
    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // No bounds check is needed here because SetFloorIndex returns without changes for an
        // index past either end.
        SetFloorIndex(index + 1);
    }
    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        SetFloorIndex(index - 1);
    }
    #endregion

    #region View
    private void RenderPanel()
    {
        // Copying into a new list lets building floors be removed here without altering the list
        // GameManager returned; the loop runs backward so RemoveAt does not shift entries that are
        // still to be checked.
        dataList = new List<StoreFloorEntityData>(GameManager.GetInstance().GetStoreFloorEtyList());
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            if (dataList[i].IsBuilding)
                dataList.RemoveAt(i);
        }
        // If the filtered list is empty, SetFloorIndex(0) fails its range check and the panel
        // keeps whatever it showed before.
        SetFloorIndex(0);
    }
    private void SetFloorIndex(int _index)  
    {
        // Accepts only 0 to Count - 1, so for 3 floors index 3 or -1 leaves the state and the
        // display unchanged.
        if (_index < 0 || _index > dataList.Count - 1)
            return;

        index = _index;
        StoreFloorEntityData sfed = dataList[index];
        // Display number is one-based: floorIndex 0 is shown as "1F" and fills every [floor]
        // placeholder below.
        int floorIndex = sfed.floorIndex + 1;
        // Tips are reset to the default text on every call so the themeID 8 message from a
        // previously shown floor does not carry over.
        txt_tips.text = configMgr.gameTextDic["22_53"];
        // Theme
        if (sfed.HasTheme())
        {
            // A theme with id 999 shows no name; every other theme name is shown in gold rich
            // text.
            if (sfed.themeVO.id == 999)
                txt_themeName.text = "";
            else
                txt_themeName.text = "<color=#ffcc00>" + sfed.themeVO.name + "</color>";
            img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + sfed.themeVO.assets);
            txt_effect.text = sfed.themeVO.effText;
            img_floorSkin.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/" + sfed.themeVO.assets);
            if (sfed.themeID == 8)
            {
                txt_tips.text = configMgr.gameTextDic["22_102"];
            }
        }
        else
        {
            // Without a theme, placeholder texts are used and the frame and floor images load the
            // sprites named "0" and "-1".
            txt_themeName.text = configMgr.gameTextDic["22_55"];
            img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/0");
            txt_effect.text = configMgr.gameTextDic["22_56"];
            img_floorSkin.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/-1");
        }
        txt_floorCount.text = floorIndex + "F";


        // Support
        int ty;
        RectTransform rt;
        // When this news effect is active, every visitor row is drawn in gold with an arrow, green
        // for types in the returned list and red for the rest; otherwise only the floor's
        // TopAudienceType row is green, the others white, and the arrow is hidden.
        bool has = NewsManager.GetInstance().Has新闻影响(StoreEffectType.新闻_顾客比例上升);
        List<int> audienceTypeList = NewsManager.GetInstance().Get顾客浮动类型();
        foreach (VisitorType vt in Enum.GetValues(typeof(VisitorType)))
        {
            ty = (int)vt;
            rt = supportDIc[vt];
            if (has)
            {
                rt.GetComponentByChild<Text>("txt_value").text = "<color=#ffcc00>" + sfed.Audience[ty] + "</color>";
                // Share shown as a rounded percentage: an AudProDic value of 0.256 gives
                // RoundToInt(25.6) = 26, shown as "26%".
                rt.GetComponentByChild<Text>("txt_rate").text = "<color=#ffcc00>" + Mathf.RoundToInt(sfed.AudProDic[ty] * 100) + "%</color>";
                Image img_arrow = rt.GetComponentByChild<Image>("img_arrow");
                img_arrow.gameObject.SetActive(true);
                if(audienceTypeList.Contains(ty))
                {
                    img_arrow.sprite = Resources.Load<Sprite>("Image/Icon/iconArrowGreen");
                }
                else
                {
                    img_arrow.sprite = Resources.Load<Sprite>("Image/Icon/iconArrowRed");
                }
            }
            else
            {
                if (ty == sfed.TopAudienceType)
                {
                    rt.GetComponentByChild<Text>("txt_value").text = "<color=#00ff00>" + sfed.Audience[ty] + "</color>";
                    rt.GetComponentByChild<Text>("txt_rate").text = "<color=#00ff00>" + Mathf.RoundToInt(sfed.AudProDic[ty] * 100) + "%</color>";
                }
                else
                {
                    rt.GetComponentByChild<Text>("txt_value").text = "<color=#ffffff>" + sfed.Audience[ty] + "</color>";
                    rt.GetComponentByChild<Text>("txt_rate").text = "<color=#ffffff>" + Mathf.RoundToInt(sfed.AudProDic[ty] * 100) + "%</color>";
                }
                rt.Find("img_arrow").gameObject.SetActive(false);
            }
            // Row label comes from the text key "v_" plus the type's integer value.
            rt.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["v_" + ty];
        }

        // Each template's placeholders are filled by plain string Replace; a placeholder the
        // template lacks is simply left out and one it repeats is replaced everywhere.
        string str = configMgr.gameTextDic["22_57"];
        str = str.Replace("[floor]", floorIndex.ToString());
        str = str.Replace("[pop]", sfed.Pop.ToString());
        popInfo.text = str;

        str = configMgr.gameTextDic["22_58"];
        str = str.Replace("[floor]", floorIndex.ToString());
        str = str.Replace("[count]", sfed.OnSellPropsCount.ToString());
        propInfo.text = str;

        str = configMgr.gameTextDic["22_59"];
        str = str.Replace("[floor]", floorIndex.ToString());
        str = str.Replace("[count]", sfed.ComboCount.ToString());
        propComboInfo.text = str;

        str = configMgr.gameTextDic["22_60"];
        str = str.Replace("[floor]", floorIndex.ToString());
        str = str.Replace("[count]", sfed.OnSetCaseCount.ToString());
        caseInfo.text = str;

        str = configMgr.gameTextDic["22_61"];
        str = str.Replace("[floor]", floorIndex.ToString());
        maintainCostInfo.text = str;
        // Maintenance line shows the floor's CaseRent, while the rent line further down shows
        // FloorRent.
        str = configMgr.gameTextDic["22_62"];
        str = str.Replace("[value]", sfed.CaseRent.ToString());
        txt_maintainCost.text = str;


        str = configMgr.gameTextDic["22_63"];
        str = str.Replace("[floor]", floorIndex.ToString());
        rentCostInfo.text = str;
        str = configMgr.gameTextDic["22_64"];
        str = str.Replace("[value]", sfed.FloorRent.ToString());
        txt_rentCost.text = str;

        // bottom
        str = configMgr.gameTextDic["22_65"];
        str = str.Replace("[floor]", floorIndex.ToString());
        // [count1] gets the floor's one-based number and [count2] the number of floors in the
        // filtered list.
        str = str.Replace("[count1]", floorIndex.ToString());
        str = str.Replace("[count2]", dataList.Count.ToString());
        txt_floorIndex2.text = str;

        if (index == 0)
            btn_prePage.interactable = false;
        else
            btn_prePage.interactable = true;
        if (index == dataList.Count - 1)
            btn_nextPage.interactable = false;
        else
            btn_nextPage.interactable = true;

        // This block decides the final button state: with one floor both buttons are hidden; with
        // more, prev is disabled on the first page and next on the last, so for 3 floors at index
        // 2 prev is enabled and next disabled.
        if (dataList.Count > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (index == 0)
                btn_prePage.interactable = false;
            if (index == dataList.Count - 1)
                btn_nextPage.interactable = false;
        }
        else        
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }
    }
    #endregion
}
