/*
 * Popup that shows the details of one visitor record, optionally paging through a list of records.
 * InitUI looks up the text, image and button nodes and stores the instance in a static field.
 * ShowVisitorInfoUI uses that field after asking UIManager to show the panel. ShowUI creates the
 * head, feedback and option-bar child entities, SetData picks the current record, and RenderPanel
 * fills every field from it. HideUI returns those entities, fires OnHide and clears the data, so
 * the next show builds them anew. Paging wraps at both ends of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class VisitorInfoUI : BaseCustomUI
{
    /// <summary>
    /// Set at the end of InitUI; the static methods dereference it, so they work only after the
    /// panel has been initialised.
    /// </summary>
    static VisitorInfoUI Instance;

#region Public Methods
    /// <param name="list">null时候表示单弹窗模式</param>
    public static void ShowVisitorInfoUI(StoreVisitorInfoData data, List<StoreVisitorInfoData> list = null)
    {
        // SetData runs after the show request because RenderPanel needs npcUI and feedbackUI,
        // which are created in ShowUI.
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(data, list);
    }
    static EventDispatcher<EventData> onHideDispatcher;
    /// <summary>
    /// Created lazily on first access.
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

    /// <summary>
    /// 当前选择的index
    /// </summary>
    public static int GetSelectIndex()
    {
        // Single-record mode never calls SetCurrIndex, so there this returns whatever index was
        // last set.
        return Instance.currIndex;
    }
#endregion
    public const string UIName = "VisitorInfoUI";

    private Text txt_name;
    private Text txt_region;
    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    private Image img_region;
    private Text txt_supportType;
    private Transform feedbackCon;
    private CommonVisitorFeedbackProgressUI feedbackUI;
    private Text txt_purchase;
    private Text txt_time;
    private Text txt_desc;
    private CommonVisitorConditionUI condUI;
    private CommonOptionBarUI opBarUI;
    private GameObject pageCon;
    private Text txt_index;
    private Button btn_prePage;
    private Button btn_nextPage;
    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;
    /// <summary>
    /// Position of sviDA within sviList while paging.
    /// </summary>
    private int currIndex;
    /// <summary>
    /// Null in single-record mode, and cleared again on hide.
    /// </summary>
    private List<StoreVisitorInfoData> sviList;
    private StoreVisitorInfoData sviDA;
    
#region Override Method 
    public VisitorInfoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panelTF = GetComponentByChild<RectTransform>("panel");
        
        txt_title = panelTF.Find("txt_title").GetComponent<Text>();
        txt_name = panelTF.Find("txt_name").GetComponent<Text>();
        txt_region = panelTF.Find("txt_region").GetComponent<Text>();
        img_region = txt_region.transform.Find("img_icon").GetComponent<Image>();
        txt_desc = panelTF.Find("desc").Find("txt_desc").GetComponent<Text>();
        npcCon = panelTF.Find("item");

        RectTransform statTF = panelTF.GetComponentByChild<RectTransform>("statCon");
        txt_supportType = statTF.Find("stat_type").Find("txt_supportType").GetComponent<Text>();
        txt_1 = statTF.Find("stat_type").Find("txt_1").GetComponent<Text>();

        feedbackCon = statTF.Find("stat_support").Find("CommonVisitorFeedbackProgressUI");
        txt_2 = statTF.Find("stat_support").Find("txt_2").GetComponent<Text>();

        txt_purchase = statTF.Find("stat_purchase").Find("txt_purchase").GetComponent<Text>();
        txt_3 = statTF.Find("stat_purchase").Find("txt_3").GetComponent<Text>();

        txt_time = statTF.Find("stat_time").Find("txt_time").GetComponent<Text>();
        txt_4 = statTF.Find("stat_time").Find("txt_4").GetComponent<Text>();

        txt_5 = panelTF.Find("feedback").Find("txt_5").GetComponent<Text>();
        // The condition entity is created once here and kept across shows, unlike the three
        // entities built in ShowUI.
        condUI = CommonVisitorConditionUI.GetNewEntity();
        condUI.SetParent(panelTF.Find("feedback").Find("CommonVisitorConditionUI"));
        condUI.transfrom.anchoredPosition = Vector2.zero;
        condUI.transfrom.localScale = Vector3.one;


        statTF = panelTF.GetComponentByChild<RectTransform>("pageCon");
        pageCon = statTF.gameObject;
        txt_index = statTF.Find("txt_page").GetComponent<Text>();
        btn_nextPage = statTF.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = statTF.Find("btn_prePage").GetComponent<Button>();

        Instance = this;
    } 
    protected override void RenderUIText()
    {
        base.RenderUIText();
        // Static labels are read from the game text table by fixed keys.
        txt_title.text = configMgr.gameTextDic["26_1"];
        txt_1.text = configMgr.gameTextDic["26_2"];
        txt_2.text = configMgr.gameTextDic["26_3"];
        txt_3.text = configMgr.gameTextDic["26_4"];
        txt_4.text = configMgr.gameTextDic["26_5"];
        txt_5.text = configMgr.gameTextDic["26_6"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Each entity is created only when absent; HideUI recycles and nulls all three, so every
        // show builds them again.
        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }
        if (feedbackUI == null)
        {
            feedbackUI = CommonVisitorFeedbackProgressUI.GetNewEntity();
            feedbackUI.SetParent(feedbackCon);
            feedbackUI.transfrom.localScale = Vector3.one;
            feedbackUI.transfrom.anchoredPosition = Vector3.zero;
        }
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(base.transfrom);
            // Placed last among its siblings so that the option bar draws over the panel.
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
        if (feedbackUI != null)
        {
            UITools.RecoveryUIEntity(feedbackUI);
            feedbackUI = null;
        }
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
        if (onHideDispatcher != null)
        {
            // Listeners hear the hide once and are then removed, so each subscription lasts for a
            // single showing.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        sviList = null;
        sviDA = null;
    }

    /// <summary>
    /// Add Listener
    /// </summary>
    protected override void AddListener()
    {
        // Removing the handlers first keeps a repeated AddListener from registering the click
        // handlers twice.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    /// <summary>
    /// Remove Listener
    /// </summary>
    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }
#endregion

    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Wraps round: with 3 records, next from index 2 goes to 0.
        if (currIndex < sviList.Count - 1)
        {
            SetCurrIndex(++currIndex);
        }
        else
        {
            SetCurrIndex(0);
        }
    }

    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Wraps round: with 3 records, previous from index 0 goes to 2.
        if (currIndex > 0)
        {
            SetCurrIndex(--currIndex);
        }
        else
        {
            SetCurrIndex(sviList.Count - 1);
        }
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().HideUI(UIName);
    }

    private void SetData(StoreVisitorInfoData _sviDA, List<StoreVisitorInfoData> _sviList)
    {
        sviDA = _sviDA;
        sviList = _sviList;
        if (sviList != null)
        {
            pageCon.SetActive(true);
            // The page starts at the given record's position in the list.
            SetCurrIndex(sviList.IndexOf(sviDA));
        }
        else
        {
            pageCon.SetActive(false);
            // Single-record mode renders directly, without touching currIndex or the page buttons.
            RenderPanel();
        }
    }

    private void SetCurrIndex(int index)
    {
        currIndex = index;
        // The shown record is taken from the list at the new index, replacing whatever SetData
        // stored.
        sviDA = sviList[currIndex];

        RenderPanel();
        // The page buttons are hidden when there is only one record, since paging would land on
        // the same one.
        if (sviList.Count > 1)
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
        // The index is shown 1-based, so index 1 of 3 reads "2/3".
        txt_index.text = (currIndex + 1) + "/" + sviList.Count;
    }

    private void RenderPanel()
    {
        npcUI.SetData(sviDA);
        txt_name.text = sviDA.vVO.name;
        // Rich-text color tags tint the region name and the purchase value.
        txt_region.text = "<color=#ffcc00>" + sviDA.vVO.RegionName + "</color>";
        // The icon is loaded by region number: region 3 reads Image/Icon/region3 from Resources.
        img_region.sprite = Resources.Load<Sprite>("Image/Icon/region" + sviDA.vVO.region);
        txt_supportType.text = sviDA.vVO.VisitorTypeName;
        txt_purchase.text = "<color=#00ff00>" + sviDA.Purchase + "</color>";
        feedbackUI.SetData(sviDA);
        // string.Concat turns the value into its text form.
        txt_time.text = string.Concat(sviDA.VisitTimeMax);
        txt_desc.text = sviDA.vVO.desc;

        condUI.SetData(sviDA.vVO);
    }

}
