/*
 * Runs a screen where the player sets up a design session led by a store manager clerk, with up to
 * three member clerks and one optional idea, and sees the outcome rates, money cost and duration.
 * ShowUI looks up the manager and, if one exists, draws everything through RenderPanel. The member
 * and idea slots open separate list screens, and their OnSelect callbacks add to memberList or set
 * iVO before recomputing rates, cost and time. The begin button charges the money, stores a
 * StoreOfficeDesignData on OfficeManager, raises OnConfirm, plays a conversation and then closes
 * the screen. ClerkDesignMemberUI is the slot widget used for both clerks and the idea.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClerkDesignUI : BaseCustomUI
{
    /// <summary>
    /// Shows the screen on the pop layer through UIManager, keyed by UIName.
    /// </summary>
    public static void ShowClerkDesignUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }
    #region AboutDispatcher
    /// <summary>
    /// The dispatcher is created lazily. HideUI fires it once and then removes every listener, so
    /// subscribers must register again for each showing.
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
            return ClerkDesignUI.onHideDispatcher;
        }
    }
    /// <summary>
    /// OnConfirm is raised by the begin button after CurrDesignData is set. HideUI drops its
    /// listeners without firing it.
    /// </summary>
    private static EventDispatcher<EventData> onConfirmDispatcher;
    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }
    #endregion

    /// <summary>
    /// The key used with UIManager for ShowUI and HideUI.
    /// </summary>
    public const string UIName = "ClerkDesignUI";

    Text txt_mgr;
    Text txt_name;
    Button btn_begin;
    Transform npcCon;
    NpcHeadItemUI npcUI;

    Image sld_theme;
    Text txt_theme;
    Image sld_blueprint;
    Text txt_blueprint;
    Image sld_textbook;
    Text txt_textbook;
    Image sld_fail;
    Text txt_fail;

    Text txt_cost;
    Text txt_time;
    GameObject failInvalid;

    GameObject lockObj;
    /// <summary>
    /// Three slots built in InitUI. RefreshMember fills them in the same index order as memberList.
    /// </summary>
    List<ClerkDesignMemberUI> memberUIList;
    ClerkDesignMemberUI ideaItem;

    CommonOptionBarUI opBarUI;
    Text txt_title;
    Text txt_1;
    Text txt_2;
    Text txt_3;
    Text txt_4;
    Text txt_5;
    Text txt_desc;
    Text txt_theme1;
    Text txt_blueprint1;
    Text txt_textbook1;
    Text txt_fail1;

    /// <summary>
    /// Manager clerk fetched in ShowUI. Every cost, time and rate formula below takes it.
    /// </summary>
    ClerkData mgrCDA;
    List<ClerkData> memberList;
    IdeaVO iVO;

    /// <summary>
    /// Filled by RefreshRate. It is passed to the member list screen and copied into the design
    /// data, so RenderPanel must have run before either of those.
    /// </summary>
    Dictionary<ClerkDesignType, int> rateDic;
    /// <summary>
    /// Recomputed by RefreshCost and RefreshTiem respectively, and read when the begin button is
    /// pressed.
    /// </summary>
    int costMoney;
    int costTime;

    /// <summary>
    /// Cached in RenderUIText. panelText1 is the no-manager dialog, panelText2 the option bar tip,
    /// panelText3 the time template containing "[time]", and panelText4 the no-skill manager text.
    /// </summary>
    string panelText1;
    string panelText2;
    string panelText3;
    string panelText4;

    public ClerkDesignUI(UnityEngine.GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// Resolves every widget by child name once. If a child is missing, Find returns null and the
    /// following GetComponent call throws.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panelTra = GetComponentByChild<RectTransform>("panel");

        txt_title = panelTra.Find("txt_title").GetComponent<Text>();
        btn_begin = panelTra.GetComponentByChild<Button>("btn_begin");

        RectTransform managerTra = panelTra.GetComponentByChild<RectTransform>("managerCon");
        txt_mgr = managerTra.GetComponentByChild<Text>("txt_content");

        RectTransform infoTra = panelTra.GetComponentByChild<RectTransform>("infoCon");
        txt_name = infoTra.GetComponentByChild<Text>("txt_name");
        failInvalid = infoTra.Find("failInvalid").gameObject;
        npcCon = infoTra.Find("NpcHeadItemUI");

        RectTransform directionTra = infoTra.GetComponentByChild<RectTransform>("direction");
        txt_1 = directionTra.Find("txt_1").GetComponent<Text>();
        RectTransform contentTra = directionTra.GetComponentByChild<RectTransform>("content");
        RectTransform cockItem = contentTra.GetComponentByChild<RectTransform>("theme");
        sld_theme = cockItem.GetComponentByChild<Image>("img_progress");
        txt_theme = cockItem.GetComponentByChild<Text>("txt_rate");
        txt_theme1 = cockItem.GetComponentByChild<Text>("txt_name");
        cockItem = contentTra.GetComponentByChild<RectTransform>("blueprint");
        sld_blueprint = cockItem.GetComponentByChild<Image>("img_progress");
        txt_blueprint = cockItem.GetComponentByChild<Text>("txt_rate");
        txt_blueprint1 = cockItem.GetComponentByChild<Text>("txt_name");
        cockItem = contentTra.GetComponentByChild<RectTransform>("textbook");
        sld_textbook = cockItem.GetComponentByChild<Image>("img_progress");
        txt_textbook = cockItem.GetComponentByChild<Text>("txt_rate");
        txt_textbook1 = cockItem.GetComponentByChild<Text>("txt_name");
        cockItem = contentTra.GetComponentByChild<RectTransform>("fail");
        sld_fail = cockItem.GetComponentByChild<Image>("img_progress");
        txt_fail = cockItem.GetComponentByChild<Text>("txt_rate");
        txt_fail1 = cockItem.GetComponentByChild<Text>("txt_name");

        RectTransform memberTra = panelTra.GetComponentByChild<RectTransform>("memberCon");
        txt_2 = memberTra.Find("txt_2").GetComponent<Text>();
        txt_3 = memberTra.Find("txt_3").GetComponent<Text>();
        lockObj = memberTra.Find("lock").gameObject;
        txt_4 = lockObj.transform.Find("txt_4").GetComponent<Text>();

        contentTra = memberTra.GetComponentByChild<RectTransform>("content");
        memberUIList = new List<ClerkDesignMemberUI>();
        // Builds the slots from children named member1, member2 and member3.
        for (int i = 1; i <= 3; i++)
        {
            memberUIList.Add(new ClerkDesignMemberUI(contentTra.Find("member" + i).gameObject));
        }
        // The idea slot is enabled here once. Unlike the member slots, it never depends on the
        // unlock preference.
        ideaItem = new ClerkDesignMemberUI(contentTra.Find("idea").gameObject);
        ideaItem.SetActive(true);
        RectTransform costTra = panelTra.GetComponentByChild<RectTransform>("costCon");
        txt_cost = costTra.GetComponentByChild<Text>("txt_cost");
        txt_5 = txt_cost.transform.Find("txt_5").GetComponent<Text>();
        RectTransform timeTra = panelTra.GetComponentByChild<RectTransform>("timeCon");
        txt_time = timeTra.GetComponentByChild<Text>("txt_time");
        txt_desc = panelTra.Find("descCon").Find("txt_desc").GetComponent<Text>();

        // Created once and only cleared in HideUI, so every showing reuses the same list instance.
        memberList = new List<ClerkData>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["3_1"];
        txt_1.text = configMgr.gameTextDic["3_2"];
        txt_2.text = configMgr.gameTextDic["3_3"];
        txt_3.text = configMgr.gameTextDic["3_4"];
        txt_4.text = configMgr.gameTextDic["3_5"];
        txt_5.text = configMgr.gameTextDic["3_6"];
        txt_desc.text = configMgr.gameTextDic["3_7"];
        btn_begin.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
        panelText1 = configMgr.gameTextDic["3_8"];
        panelText2 = configMgr.gameTextDic["3_9"];
        panelText3 = configMgr.gameTextDic["3_10"];
        panelText4 = configMgr.gameTextDic["c_1"];
    }

    /// <summary>
    /// Listeners are attached first, then a pooled head entity is placed under npcCon, and only
    /// then is the manager looked up.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(npcCon);
        npcUI.transfrom.localScale = Vector3.one;
        npcUI.transfrom.anchoredPosition = Vector3.zero;
        if (BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席设计师, out mgrCDA))
        {
            RenderPanel();
        }
        else
        {
            // Without a manager the screen closes itself, which runs HideUI (firing OnHide), and
            // then shows the panelText1 dialog.
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
            DialogUI.ShowDialog(panelText1);
        }
        // HideUI recovers the option bar and nulls it, so each showing creates and wires a fresh
        // one.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(this.transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip(panelText2);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    /// <summary>
    /// Returns pooled entities, notifies and clears the dispatchers, and resets the selection so
    /// the next showing starts empty.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
        // OnConfirm listeners are dropped silently. OnHide is fired before its listeners are
        // dropped, so each subscriber hears the close exactly once.
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.RemoveAllListener();
        }
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
        mgrCDA = null;
        memberList.Clear();
        iVO = null;
    }

    /// <summary>
    /// Calls RemoveListener first so that repeated showings do not stack duplicate handlers on the
    /// buttons.
    /// </summary>
    protected override void AddListener()
    {
        RemoveListener();
        btn_begin.onClick.AddListener(OnBtnBeginClickHandle);
        foreach (var item in memberUIList)
        {
            AddMemberClickListener(item);
        }
        ideaItem.btn.onClick.AddListener(OnIdeaItemBtnClick);
        ideaItem.btn_cancel.onClick.AddListener(OnIdeaItemBtnCancelClick);
    }
    protected override void RemoveListener()
    {
        btn_begin.onClick.RemoveListener(OnBtnBeginClickHandle);
        foreach (var item in memberUIList)
        {
            RemoveMemberClickListener(item);
        }
        ideaItem.btn.onClick.RemoveListener(OnIdeaItemBtnClick);
        ideaItem.btn_cancel.onClick.RemoveListener(OnIdeaItemBtnCancelClick);
    }

    /// <summary>
    /// Deactivates this screen while IdeaListUI is open. A selection takes the chosen item's vo as
    /// the idea and refreshes the slot, cost, time and rates. The list's OnHide handler reactivates
    /// this screen.
    /// </summary>
    private void OnIdeaItemBtnClick()
    {
        UITools.PlayBtnClickSFX();
        this.gameObject.SetActive(false);
        IdeaListUI.Instance.ShowList();
        IdeaListUI.Instance.OnSelect.AddListener((EventData e) =>
        {
            iVO = (((IdeaListUI.Instance.GetSelectItem()) as StoreOfficeProductListItemUI).vo) as IdeaVO;
            RefreshIdea();
            RefreshRate();
        });
        IdeaListUI.Instance.OnHide.AddListener((EventData e) =>
        {
            this.gameObject.SetActive(true);
        });
    }
    /// <summary>
    /// Clearing the idea returns the slot to its blank state and recomputes cost, time and rates
    /// without an idea.
    /// </summary>
    private void OnIdeaItemBtnCancelClick()
    {
        UITools.PlayBtnClickSFX();
        iVO = null;
        RefreshIdea();
        RefreshRate();
    }

    /// <summary>
    /// The slot index does not matter. A picked clerk is appended to memberList, and RefreshMember
    /// lays the list out in order, so a clerk chosen from slot 3 while the list is empty appears in
    /// slot 1.
    /// </summary>
    private void AddMemberClickListener(ClerkDesignMemberUI item)
    {
        item.btn.onClick.AddListener(() =>
        {
            UITools.PlayBtnClickSFX();
            this.gameObject.SetActive(false);
            // The list screen receives the manager, the current members and the current rates.
            ClerkListDesignMemberUI.Instance.ShowList(mgrCDA, memberList, rateDic);

            ClerkListDesignMemberUI.Instance.OnSelect.AddListener((EventData e) =>
            {
                ClerkData cDA = ((ClerkListDesignMemberUI.Instance.GetSelectItem()) as ClerkListDesignMemberItemUI).clerkDA;
                memberList.Add(cDA);
                RefreshMember();
                RefreshRate();
            });
            ClerkListDesignMemberUI.Instance.OnHide.AddListener((EventData e) =>
            {
                this.gameObject.SetActive(true);
            });
        });
        item.btn_cancel.onClick.AddListener(() =>
        {
            UITools.PlayBtnClickSFX();
            // Removes whichever clerk the slot currently holds in vo. If Remove returns false, for
            // example because the slot is empty, nothing is refreshed.
            if (memberList.Remove(item.vo as ClerkData))
            {
                RefreshMember();
                RefreshRate();
            }
        });
    }

    /// <summary>
    /// Uses RemoveAllListeners because the member handlers are lambdas, which cannot be removed by
    /// reference.
    /// </summary>
    private void RemoveMemberClickListener(ClerkDesignMemberUI item)
    {
        item.btn.onClick.RemoveAllListeners();
        item.btn_cancel.onClick.RemoveAllListeners();
    }

    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    /// <summary>
    /// Money is deducted first, then the design record is built from the game's elapsed time and
    /// costTime.
    /// </summary>
    void OnBtnBeginClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<GameManager>.GetInstance().CostStoreCurrency(StoreCurrencyType.金钱, costMoney);
        StoreOfficeDesignData officeDesignData = new StoreOfficeDesignData();
        officeDesignData.StartTime = BaseSingle<GameManager>.GetInstance().GamePassTime;
        officeDesignData.CostDay = costTime;
        // A chosen idea is consumed from OfficeManager with a count of 1. An IdeaId of -1 marks a
        // session without an idea.
        if (iVO != null)
        {
            BaseSingle<OfficeManager>.GetInstance().RemoveIdea(iVO.id, 1);
            officeDesignData.IdeaId = iVO.id;
        }
        else
        {
            officeDesignData.IdeaId = -1;
        }


        officeDesignData.rateDic = new Dictionary<string, int>();
        // Keys are stored as the enum's integer value in text, so a key whose underlying value is
        // 2 becomes "2".
        foreach (ClerkDesignType item in rateDic.Keys)
        {
            officeDesignData.rateDic[((int)item).ToString()] = rateDic[item];
        }
        // With this preference the failure entry is removed, so the stored data has no failure
        // outcome. The panel still displayed that rate, with failInvalid shown over it.
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_头脑风暴不会失败.ToString()))
        {
            officeDesignData.rateDic.Remove(((int)ClerkDesignType.失败).ToString());
        }
        BaseSingle<OfficeManager>.GetInstance().CurrDesignData = officeDesignData;
        // Fired only after CurrDesignData is assigned, so listeners can read the new record.
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.Dispatcher(null);
        }

        // This screen stays hidden during conversation 164, whose "[designTotalDay]" placeholder
        // is replaced with the day count.
        this.gameObject.SetActive(false);
        Dictionary<string, string> replaceDic = new Dictionary<string, string>();
        replaceDic["[designTotalDay]"] = officeDesignData.CostDay + "";
        ConversationUI.ShowConversationUI(mgrCDA, 164, replaceDic);
        ConversationUI.OnTalkComplete.AddListener((e) =>
        {
            // The handler clears every OnTalkComplete listener first so that it runs only once.
            ConversationUI.OnTalkComplete.RemoveAllListener();
            this.gameObject.SetActive(true);
            ShowDesignBeginUI.ShowShowDesignBeginUI(mgrCDA, memberList);
            if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_创意至上.ToString()))
            {
                // Experience comes from config. The manager and each member gain it only where
                // CanAddExp allows.
                int exp = BaseSingle<ConfigManager>.GetInstance().GetClerkExpInfoVO((int)GrowthPathAssiantType.创意至上).addExp;
                if (mgrCDA.CanAddExp())
                {
                    mgrCDA.AddExp(exp);
                }
                foreach (var item in memberList)
                {
                    if (item.CanAddExp())
                    {
                        item.AddExp(exp);

                    }
                }
            }
            // HideUI runs last because it nulls mgrCDA and clears memberList, which the begin
            // screen and the experience step above still read.
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        });
    }

    private void RenderPanel()
    {
        npcUI.SetData(mgrCDA);
        txt_name.text = mgrCDA.ColorName;
        // The skill text is shown plainly when the skill's officeType matches the job type used by
        // ShowUI, and in grey (#aaaaaa) otherwise. Without a skill, panelText4 is shown.
        if (mgrCDA != null && mgrCDA.HasMgrSkill())
        {
            ManagerSkillVO msVO = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(mgrCDA.mgrSkill);
            if ((msVO.effect.effectValue as ManagerEffectValueData).officeType == ClerkJobType.首席设计师)
            {
                txt_mgr.text = msVO.desc;
            }
            else
            {
                txt_mgr.text = "<color=#aaaaaa>" + msVO.desc + "</color>";
            }
        }
        else
        {
            txt_mgr.text = panelText4;
        }
        // The marker shows the failure rate is void under the same preference that later strips
        // the failure entry at the begin step.
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_头脑风暴不会失败.ToString()))
        {
            failInvalid.SetActive(true);
        }
        else
        {
            failInvalid.SetActive(false);
        }
        // RefreshMember and RefreshIdea each call RefreshCost as well. RefreshRate fills rateDic,
        // which the member slots and the begin button later rely on.
        RefreshMember();
        RefreshIdea();
        RefreshRate();
        RefreshCost();
        RefreshTiem();
    }


    /// <summary>
    /// With the unlock preference, every slot is enabled and filled from memberList by index, and
    /// the rest are left empty. For example, two members fill slots 0 and 1 and leave slot 2 blank.
    /// Without it, the lock overlay is shown and all slots are disabled. Cost is refreshed because
    /// it depends on the member count.
    /// </summary>
    void RefreshMember()
    {
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_解锁头脑风暴组员位置.ToString()))
        {
            lockObj.SetActive(false);
            for (int i = 0; i < memberUIList.Count; i++)
            {
                memberUIList[i].SetActive(true);
                if (i < memberList.Count)
                {
                    memberUIList[i].SetClerkData(memberList[i]);
                }
                else
                {
                    memberUIList[i].SetClerkData(null);
                }
            }
        }
        else
        {
            lockObj.SetActive(true);
            for (int i = 0; i < memberUIList.Count; i++)
            {
                memberUIList[i].SetActive(false);
            }
        }
        RefreshCost();
    }
    void RefreshIdea()
    {
        ideaItem.SetIdeaData(iVO);
        RefreshCost();
        RefreshTiem();
    }

    /// <summary>
    /// Rates are percentages mapped to the bar fill. For example, 45 gives a fillAmount of 0.45 and
    /// the text "45%". The formula's dictionary must contain all four keys, or the indexer throws.
    /// </summary>
    void RefreshRate()
    {
        rateDic = ClerkFormulaUtility.Get创意机率(mgrCDA, memberList, iVO);

        int rate = rateDic[ClerkDesignType.主题企划];
        sld_theme.fillAmount = rate * 1.0f / 100;
        txt_theme.text = rate + "%";

        rate = rateDic[ClerkDesignType.设施图纸];
        sld_blueprint.fillAmount = rate * 1.0f / 100;
        txt_blueprint.text = rate + "%";

        rate = rateDic[ClerkDesignType.培训教材];
        sld_textbook.fillAmount = rate * 1.0f / 100;
        txt_textbook.text = rate + "%";

        rate = rateDic[ClerkDesignType.失败];
        sld_fail.fillAmount = rate * 1.0f / 100;
        txt_fail.text = rate + "%";
    }

    /// <summary>
    /// Cost depends on the manager, the member count and the idea. The begin button is enabled only
    /// when the store holds that much money, and the amount is shown in white, or in red when it is
    /// short.
    /// </summary>
    void RefreshCost()
    {
        costMoney = ClerkFormulaUtility.Get创意消费金钱(mgrCDA, memberList.Count, iVO);
        if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, costMoney))
        {
            btn_begin.interactable = true;
            txt_cost.text = "<color=#ffffff>" + costMoney + "</color>";
        }
        else
        {
            btn_begin.interactable = false;
            txt_cost.text = "<color=#ff0000>" + costMoney + "</color>";
        }
    }

    /// <summary>
    /// Duration depends only on the manager and the idea, not on the members. It is inserted into
    /// panelText3 at the "[time]" placeholder.
    /// </summary>
    void RefreshTiem()
    {
        costTime = ClerkFormulaUtility.Get创意消费时间(mgrCDA, iVO);
        txt_time.text = panelText3.Replace("[time]", costTime.ToString());
    }
}

/// <summary>
/// One slot widget used for both clerks and ideas. vo keeps whatever was last shown (a ClerkData,
/// an IdeaVO or null), and the cancel handler reads it back.
/// </summary>
public class ClerkDesignMemberUI : BaseCustomUI
{
    public Image img_bg;
    public GameObject blank;
    GameObject img_forbid;
    public Text txt_name;
    public Image img_icon;
    public Button btn_cancel;
    public Button btn;

    public BaseVO vo;
    public ClerkDesignMemberUI(UnityEngine.GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_bg = gameObject.GetComponent<Image>();
        blank = transfrom.Find("blank").gameObject;
        img_forbid = transfrom.Find("img_forbid").gameObject;
        btn = gameObject.GetComponent<Button>();
        txt_name = GetComponentByChild<Text>("txt_name");
        img_icon = GetComponentByChild<Image>("img_icon");
        btn_cancel = GetComponentByChild<Button>("btn_cancel");
    }

    /// <summary>
    /// A null clerk shows the blank state with text "3_11" and hides the icon, though a black
    /// placeholder sprite is still loaded into it. The slot button is clickable only when the slot
    /// is empty, and the cancel button is visible only when it is filled.
    /// </summary>
    public void SetClerkData(ClerkData cDA)
    {
        vo = cDA;
        if (cDA == null)
        {
            img_icon.gameObject.SetActive(false);
            blank.SetActive(true);
            btn_cancel.gameObject.SetActive(false);
            btn.interactable = true;
            txt_name.text = configMgr.gameTextDic["3_11"];
            img_icon.sprite = Resources.Load<Sprite>("Image/Clerk/mh17");
            img_icon.SetNativeSize();
            img_icon.color = Color.black;
        }
        else
        {
            btn_cancel.gameObject.SetActive(true);
            btn.interactable = false;
            txt_name.text = cDA.ColorName;
            blank.SetActive(false);
            img_icon.gameObject.SetActive(true);
            img_icon.sprite = Resources.Load<Sprite>("Image/Clerk/" + cDA.headAssets);
            img_icon.SetNativeSize();
            img_icon.color = Color.white;
        }
    }

    /// <summary>
    /// Same empty and filled rules as SetClerkData, using text "3_12" and the idea icon folder. The
    /// icon colour is left unchanged here.
    /// </summary>
    public void SetIdeaData(IdeaVO iVO)
    {
        vo = iVO;
        if (iVO == null)
        {
            blank.SetActive(true);
            btn_cancel.gameObject.SetActive(false);
            txt_name.text = configMgr.gameTextDic["3_12"];
            img_icon.gameObject.SetActive(false);
            btn.interactable = true;
        }
        else
        {
            blank.SetActive(false);
            btn_cancel.gameObject.SetActive(true);
            txt_name.text = iVO.ColorName;
            img_icon.gameObject.SetActive(true);
            img_icon.sprite = Resources.Load<Sprite>("Image/ProductIcon/Idea/" + iVO.icon);
            img_icon.SetNativeSize();
            btn.interactable = false;
        }
    }

    /// <summary>
    /// Disabling greys the background, hides the icon and cancel button, blanks the name and shows
    /// the forbid marker. Enabling restores the RGB(211,183,116) background and the blank state but
    /// not the slot's content or vo, which is why RefreshMember calls SetClerkData right after.
    /// </summary>
    public void SetActive(bool boo)
    {
        if (boo)
        {
            img_bg.color = new Color(211 / 255.0f, 183 / 255.0f, 116 / 255.0f);
            blank.SetActive(true);
            img_forbid.SetActive(false);
            btn.interactable = true;
        }
        else
        {
            img_bg.color = Color.gray;
            img_icon.gameObject.SetActive(false);
            blank.SetActive(false);
            img_forbid.SetActive(true);
            btn.interactable = false;
            btn_cancel.gameObject.SetActive(false);
            txt_name.text = "";
        }
    }
}
