/*
 * Lets the player choose a theme for one store floor. ShowStoreSetFloorThemeUI asks UIManager to
 * show the popup and then passes the floor to the static Instance. SetFloorData picks currIndex
 * from dataList, which ShowUI fills with the owned themes. RenderFloorThemeInfo draws the theme at
 * currIndex, lists its conditions in pooled rows, and chooses between set, unset and the in-use
 * tip. Set and unset write directly to the floor's StoreFloorEntityData, and hiding notifies and
 * then clears the static OnHide listeners.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One condition row. It reads the floor's current value for the condition, shows the finished or
/// unfinished marker by condDA.Compare, and prints that value in green or red over the target.
/// </summary>
public class StoreSetFloorThemeConditionItemUI : BaseUI
{
    Text txt_content;
    Text txt_target;

    GameObject finish;
    GameObject unfinish;
    public static StoreSetFloorThemeConditionItemUI GetNewEntity()
    {
        return new StoreSetFloorThemeConditionItemUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreSetFloorThemeConditionItemUI")));
    }

    public StoreSetFloorThemeConditionItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        this.txt_content = GetComponentByChild<Text>("txt_content");
        this.txt_target = GetComponentByChild<Text>("txt_target");
        this.finish = this.transfrom.Find("finish").gameObject;
        this.unfinish = this.transfrom.Find("unfinish").gameObject;
    }

    public override void ShowUI()
    {
        base.ShowUI();

    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public void SetData(BaseFloorConditionData condDA, StoreFloorEntityData floorDA)
    {
        txt_content.text = condDA.info;

        // A value of 3 against ccValue 5 that fails Compare shows the unfinished marker and
        // "(3/5)" with the 3 in red.
        int v = condDA.floorValue.GetFloorValue(floorDA);

        if (condDA.Compare(v))
        {
            this.finish.SetActive(true);
            this.unfinish.SetActive(false);

            this.txt_target.text = "(<color=#00ff00>" + v + "</color>/" + condDA.ccValue + ")";
        }
        else
        {
            this.finish.SetActive(false);
            this.unfinish.SetActive(true);

            this.txt_target.text = "(<color=#ff0000>" + v + "</color>/" + condDA.ccValue + ")";
        }
    }
}

public class StoreSetFloorThemeUI : BaseCustomUI
{

    /// <summary>
    /// InitUI sets this so the static ShowStoreSetFloorThemeUI can reach the panel. It holds the
    /// most recently initialised panel.
    /// </summary>
    private static StoreSetFloorThemeUI Instance;

    /// <summary>
    /// Created lazily by OnHide and shared through the static field. HideUI sends null to it and
    /// then removes every listener, so a subscriber hears one hide and must subscribe again.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "StoreSetFloorThemeUI";


    // title
    Text txt_title;

    Text txt_floorCount;
    // theme frame
    Image img_floorSkin;

    Text txt_effect;

    Image img_themeFrame;
    Text txt_themeName;

    RectTransform itemCon;

    // btn
    Button btn_prePage;
    Button btn_nextPage;
    Button btn_set;
    Button btn_unset;



    Text txt_1;
    Text txt_tips;

    GameObject tip_used;
    private CommonOptionBarUI opBarUI;


    /// <summary>
    /// Pool of condition rows. GetItem grows it, and RenderFloorThemeInfo hides the rows past the
    /// current theme's condition count.
    /// </summary>
    List<StoreSetFloorThemeConditionItemUI> itemList;

    /// <summary>
    /// Owned themes in the order OfficeManager returns them, rebuilt on each ShowUI. currIndex
    /// indexes into this list.
    /// </summary>
    List<FloorThemeVO> dataList;


    #region 数据

    StoreFloorEntityData sfEtyDA;

    int currIndex = 0;


    #endregion

    /// <summary>
    /// Shows the popup first, then passes the floor to the initialised Instance, whose SetFloorData
    /// indexes the theme list filled on showing.
    /// </summary>
    public static void ShowStoreSetFloorThemeUI(StoreFloorEntityData sfEtyDA)
    {
        UIManager.GetInstance().ShowUI(StoreSetFloorThemeUI.UIName, UITools.PopLayer);

        Instance.SetFloorData(sfEtyDA);
    }

    public static EventDispatcher<EventData> OnHide
    {
        get 
        {
            if(onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher; 
        }
    }

    public StoreSetFloorThemeUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = GetComponentByChild<RectTransform>("panel");

        txt_tips = panel.Find("txt_tips").GetComponent<Text>();
        this.tip_used = panel.Find("tip_used").gameObject;

        this.txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");

        this.btn_unset = UIUtility.GetComponentByChild<Button>(panel, "btn_unset");
        this.btn_set = UIUtility.GetComponentByChild<Button>(panel, "btn_set");

        btn_prePage = UIUtility.GetComponentByChild<Button>(panel, "btn_prePage");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(panel, "btn_nextPage");


        RectTransform infoCon = UIUtility.GetComponentByChild<RectTransform>(panel, "infoCon");
        this.img_floorSkin = UIUtility.GetComponentByChild<Image>(infoCon, "img_floorSkin");

        this.txt_floorCount = UIUtility.GetComponentByChild<Text>(infoCon, "txt_floorCount");


        RectTransform descCon = UIUtility.GetComponentByChild<RectTransform>(panel, "descCon");
        this.txt_effect = UIUtility.GetComponentByChild<Text>(descCon, "txt_effect");

        this.img_themeFrame = UIUtility.GetComponentByChild<Image>(descCon, "Image");
        this.txt_themeName = UIUtility.GetComponentByChild<Text>(descCon, "txt_themeName");



        // itemCon first refers to conditionCon so txt_1 can be found beneath it. It is then
        // replaced by its itemCon child, which receives the condition rows.
        this.itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "conditionCon");

        this.txt_1 = this.itemCon.Find("txt_1").GetComponent<Text>();

        itemCon = UIUtility.GetComponentByChild<RectTransform>(itemCon, "itemCon");

        dataList = new List<FloorThemeVO>();

        itemList = new List<StoreSetFloorThemeConditionItemUI>();

        Instance = this;

    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        this.txt_1.text = configMgr.gameTextDic["24_2"];

        this.btn_set.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_49"];
        this.btn_unset.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_48"];

        this.txt_tips.text = configMgr.gameTextDic["24_4"];

        this.tip_used.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["24_8"];
    }



    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();

        // Rebuilding the list on every show includes themes gained since the last time the popup
        // was shown.
        InitThemeData();

        if (this.opBarUI == null)
        {
            this.opBarUI = CommonOptionBarUI.GetNewEntity();
            this.opBarUI.SetParent(this.transfrom);
            this.opBarUI.transfrom.SetAsLastSibling();
            this.opBarUI.transfrom.anchoredPosition = Vector2.zero;
            this.opBarUI.transfrom.localScale = Vector3.one;
            this.opBarUI.SetTip(configMgr.gameTextDic["24_5"]);
            this.opBarUI.SetBackHandle(this.OnBtnBackClickHandle);
        }

    }



    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        // Listeners get null data. RemoveAllListener then clears them so nothing fires twice on a
        // later hide.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        if (this.opBarUI != null)
        {
            UITools.RecoveryUIEntity(this.opBarUI);
            this.opBarUI = null;
        }
    }

    protected override void AddListener()
    {
        // 移除监听
        RemoveListener();

        this.btn_nextPage.onClick.AddListener(this.OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.AddListener(this.OnBtnPrePageClickHandle);
        this.btn_set.onClick.AddListener(this.OnBtnSetClickHandle);
        this.btn_unset.onClick.AddListener(this.OnBtnUnSetClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_nextPage.onClick.RemoveListener(this.OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.RemoveListener(this.OnBtnPrePageClickHandle);
        this.btn_set.onClick.RemoveListener(this.OnBtnSetClickHandle);
        this.btn_unset.onClick.RemoveListener(this.OnBtnUnSetClickHandle);
    }

    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().HideUI(UIName);
    }

    void OnBtnUnSetClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // 取消楼层主题设置
        this.sfEtyDA.UnSetFloorTheme();
        this.RenderFloorThemeInfo();

    }

    /// <summary>
    /// Clears the floor's current theme before applying the viewed one. It then shows a popup on
    /// PopLayer that repeats the chosen theme's effect, name and frame for two seconds.
    /// </summary>
    void OnBtnSetClickHandle()
    {
        MusicManager.GetInstance().PlayOneShotSoundEffect("sfx_done2");
        // 设置楼层主题
        if (this.sfEtyDA.HasTheme())
        {
            this.sfEtyDA.UnSetFloorTheme();
        }
        this.sfEtyDA.SetFloorTheme(dataList[this.currIndex].id);
        this.RenderFloorThemeInfo();

        GameObject go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_firstThemeDone"));

        go.transform.SetParent(UITools.PopLayer,false);

        RectTransform bg = UIUtility.GetComponentByChild<RectTransform>(go.transform, "bg");

        Text txt_effect = UIUtility.GetComponentByChild<Text>(bg, "txt_effect");
        txt_effect.text = dataList[this.currIndex].effText;

        Image themeframe = UIUtility.GetComponentByChild<Image>(bg, "img_themeFrame");
        Text txt_themeName = UIUtility.GetComponentByChild<Text>(themeframe.transform, "txt_name");

        // As in RenderFloorThemeInfo, the theme with id 999 is shown with an empty name.
        if (dataList[this.currIndex].id == 999)
        {
            txt_themeName.text = "";
        }
        else
        {
            txt_themeName.text = "<color=#ffcc00>" + dataList[this.currIndex].name + "</color>";
        }

        themeframe.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + dataList[this.currIndex].assets);

        // The popup is destroyed after two seconds rather than pooled.
        GameObject.Destroy(go,2f);

    }

    void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Paging stops at the list ends. RenderFloorThemeInfo also disables the buttons at the
        // ends.
        if (this.currIndex < this.dataList.Count - 1)
        {
            this.currIndex++;
            this.RenderFloorThemeInfo();
        }
    }

    void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (this.currIndex > 0)
        {
            this.currIndex--;
            this.RenderFloorThemeInfo();
        }
    }

    /// <summary>
    /// 初始化有的主题到数据列表
    /// </summary>
    private void InitThemeData()
    {
        this.dataList.Clear();

        ConfigManager cMgr = ConfigManager.GetInstance();

        // Owned themes come back as string ids and are parsed to int to fetch each FloorThemeVO. A
        // non-numeric entry makes int.Parse throw.
        foreach (var item in OfficeManager.GetInstance().GetHasFloorThemeList())
        {
            this.dataList.Add(cMgr.GetFloorThemeVO(int.Parse(item)));
        }
    }

    // 设置UI数据
    void SetFloorData(StoreFloorEntityData _sfEtyDA)
    {
        this.sfEtyDA = _sfEtyDA;

        // floorIndex is zero-based, so index 0 shows as "1F".
        txt_floorCount.text = (this.sfEtyDA.floorIndex + 1) + "F";

        if (sfEtyDA.HasTheme())
        {
            // The popup opens on the floor's current theme, found by looking its themeVO up in
            // dataList, or on the first owned theme when the floor has none.
            this.currIndex = this.dataList.IndexOf(this.sfEtyDA.themeVO);
        }
        else
        {
            this.currIndex = 0;
        }

        this.RenderFloorThemeInfo();
    }

    // 界面数据
    void RenderFloorThemeInfo()
    {
        FloorThemeVO vo = dataList[currIndex];

        img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + vo.assets);

        if(vo.id == 999)
        {
            this.txt_themeName.text = "";
        }
        else
        {
            this.txt_themeName.text = "<color=#ffcc00>" + vo.name + "</color>";
        }
       

        this.img_floorSkin.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/" + vo.assets);
        this.txt_effect.text = configMgr.gameTextDic["24_6"] + "：<color=#ffcc00>" + vo.effText + "</color>";

        // Rows are reused by index. With three conditions and five pooled rows, rows 0-2 are shown
        // and filled and rows 3-4 are hidden.
        int currUseCount = 0;

        for (int i = 0; i < vo.effCondList.Count; i++, currUseCount++)
        {
            StoreSetFloorThemeConditionItemUI item = GetItem(currUseCount);
            item.ShowUI();
            item.SetData(vo.effCondList[i], sfEtyDA);
        }

        for (int i = currUseCount; i < this.itemList.Count; i++)
        {
            this.itemList[i].HideUI();
        }

        // When the viewed theme is the floor's own, only unset is offered. Otherwise set is
        // offered if the multi-floor preference is held or no other floor uses the theme, and
        // without the preference a theme in use elsewhere shows the in-use tip. Set is clickable
        // only when vo.CompareCondition accepts the floor.
        if(sfEtyDA.HasTheme() && sfEtyDA.themeVO == vo)
        {
            this.btn_unset.gameObject.SetActive(true);
            this.btn_set.gameObject.SetActive(false);
            this.tip_used.SetActive(false);
        }
        else
        {
            if(GameManager.GetInstance().HasGamePrefs(StoreEffectType.发展路线_楼层主题可以复数楼层同时设置.ToString()))
            {

                this.btn_unset.gameObject.SetActive(false);
                this.btn_set.gameObject.SetActive(true);
                this.tip_used.SetActive(false);
                // 设置按钮检查
                if (vo.CompareCondition(sfEtyDA))
                {
                    this.btn_set.interactable = true;
                }
                else
                {
                    this.btn_set.interactable = false;
                }
            }
            else
            {
                if (MyStoreManager.GetInstance().GetUsedFloorThemeFloorEntityData(vo.id) != null)
                {
                    this.btn_unset.gameObject.SetActive(false);
                 
                    this.btn_set.gameObject.SetActive(false);
                    this.tip_used.SetActive(true);
                }
                else
                {
                    this.btn_unset.gameObject.SetActive(false);
                    this.btn_set.gameObject.SetActive(true);
                    this.tip_used.SetActive(false);
                    // 设置按钮检查
                    if (vo.CompareCondition(sfEtyDA))
                    {
                        this.btn_set.interactable = true;
                    }
                    else
                    {
                        this.btn_set.interactable = false;
                    }
                }
            }

            
        }

        // 翻页按钮检查
        if (this.dataList.Count > 1)
        {
            this.btn_prePage.gameObject.SetActive(true);
            this.btn_nextPage.gameObject.SetActive(true);

            this.btn_prePage.interactable = true;
            this.btn_nextPage.interactable = true;


            if (this.currIndex <= 0)
            {
                this.btn_prePage.interactable = false;
            }

            if (this.currIndex >= this.dataList.Count - 1)
            {
                this.btn_nextPage.interactable = false;
            }
        }
        else
        {
            this.btn_prePage.gameObject.SetActive(false);
            this.btn_nextPage.gameObject.SetActive(false);
        }

        // The title shows a one-based position, so index 1 of 3 gives "(2/3)".
        this.txt_title.text = configMgr.gameTextDic["24_1"] + "(" + (this.currIndex + 1) + "/" + this.dataList.Count + ")";
    }

    /// <summary>
    /// Returns the pooled row at index, creating and parenting a new row when the pool is short.
    /// Callers ask for indexes in order from zero, so the pool grows one row at a time.
    /// </summary>
    StoreSetFloorThemeConditionItemUI GetItem(int index)
    {
        StoreSetFloorThemeConditionItemUI ui;

        if (index >= this.itemList.Count)
        {
            ui = StoreSetFloorThemeConditionItemUI.GetNewEntity();
            ui.SetParent(this.itemCon);
            this.itemList.Add(ui);
        }
        else
        {
            ui = this.itemList[index];
        }

        return ui;
    }


}
