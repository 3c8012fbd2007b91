/*
 * Drives a station team-up popup in which the player picks a leader clerk, up to two member clerks
 * and a budget card, and sees the team's best abilities, bag slots and ticket cost.
 * ShowStationTeamUPUI opens the panel through UIManager and then passes the team and station data
 * to the static Instance, which InitUI assigns. From then on, every slot click either edits the
 * shared TeamtravelData directly or opens a selection list whose OnSelect callback edits it, and
 * each edit ends in RenderPanel, which redraws the whole panel from that data. The back and
 * confirm buttons notify listeners through two static dispatchers and then hide the panel. HideUI
 * clears the data, the option bar and all dispatcher listeners. StationTeamUPMemberUI is the
 * widget behind each leader, member and budget slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StationTeamUPUI : BaseCustomUI
{
    /// <summary>
    /// Assigned at the end of InitUI and used by the static ShowStationTeamUPUI to reach the live
    /// panel, so there is one active panel object at a time.
    /// </summary>
    private static StationTeamUPUI Instance;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "StationTeamUPUI";

    /// <summary>
    /// Created lazily by the OnUpdate getter. HideUI removes every listener on it, so callers must
    /// subscribe again each time the panel is opened.
    /// </summary>
    private static EventDispatcher<EventData> onUpdataDispatcher;
    /// <summary>
    /// Fired when the panel closes through either the back button or a successful confirm, so
    /// listeners can refresh after the team data has been edited.
    /// </summary>
    public static EventDispatcher<EventData> OnUpdate
    {
        get
        {
            if (null == onUpdataDispatcher) onUpdataDispatcher = new EventDispatcher<EventData>();
            return onUpdataDispatcher;
        }
    }

    private static EventDispatcher<EventData> onConfirmDispatcher;
    /// <summary>
    /// Fired only by a successful confirm, right after OnUpdate, and never by the back button.
    /// </summary>
    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (null == onConfirmDispatcher) onConfirmDispatcher = new EventDispatcher<EventData>();
            return onConfirmDispatcher;
        }
    }

    /// <summary>
    /// ShowUI runs first so the panel and its listeners are active, and only then does SetData
    /// store the data and run RenderPanel through Instance.
    /// </summary>
    public static void ShowStationTeamUPUI(TeamtravelData ttDA, StationInfoData siDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(ttDA, siDA);
    }

    /// <summary>
    /// The trailing comments give the meaning of each label's text, which RenderUIText fills from
    /// the text table.
    /// </summary>
    private Text txt_title;//“组队”
    private Text txt_1;//“团队信息”
    private Text txt_2;//“带队活动可用背包”
    private Text txt_3;//“报名人员”
    private Text txt_4;//“自带预算”
    private Text txt_5;//“门票消耗”

    private RectTransform eloq;//才智
    private RectTransform speed;//速度
    private RectTransform luck;//运气
    private RectTransform carry;//负重
    private List<Image> bagList;//背包列表

    /// <summary>
    /// The leader slot and the two member slots share the StationTeamUPMemberUI widget with the
    /// budget slot and differ only in which Set method RenderPanel calls on them.
    /// </summary>
    private StationTeamUPMemberUI leader;//队长
    private List<StationTeamUPMemberUI> memberList;//队员列表
    private GameObject lockObj;//锁

    private StationTeamUPMemberUI budget;//预算选择
    private Text txt_leader;//队长
    private Text txt_budget;//预算
    private Text txt_ticketCost;//门票消耗
    private Button btn_confirm;//确定

    private Text txt_desc;//描述

    private CommonOptionBarUI opBarUI;//操作栏界面
    private TeamtravelData ttDA;//组队数据
    private StationInfoData siDA;//站情报数据

    /// <summary>
    /// Both strings are filled in RenderUIText: the first becomes the option bar tip in ShowUI, and
    /// the second is the dialog shown when confirm fails.
    /// </summary>
    string panelText;//组队设置
    string panelText2;//组队人员不足的提示

    public StationTeamUPUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();

        //组队人员
        RectTransform teamInfo = panel.GetComponentByChild<RectTransform>("teamInfo");
        txt_1 = teamInfo.Find("txt_1").GetComponent<Text>();
        //带队人员能力
        RectTransform abilityCon = teamInfo.GetComponentByChild<RectTransform>("abilityCon");
        eloq = abilityCon.GetComponentByChild<RectTransform>("eloq");
        speed = abilityCon.GetComponentByChild<RectTransform>("speed");
        luck = abilityCon.GetComponentByChild<RectTransform>("luck");
        carry = abilityCon.GetComponentByChild<RectTransform>("carry");

        bagList = new List<Image>();
        RectTransform bagCon = teamInfo.GetComponentByChild<RectTransform>("bagCon");
        txt_2 = bagCon.Find("txt_2").GetComponent<Text>();
        RectTransform content = bagCon.GetComponentByChild<RectTransform>("content");
        // Caches the nine bag icons named bag1 to bag9. RenderPanel leaves the first BagCount of
        // them normal and greys out the rest.
        for (int i = 1; i <= 9; i++)
        {
            RectTransform bagTF = content.GetComponentByChild<RectTransform>("bag" + i);
            bagList.Add(bagTF.GetComponentByChild<Image>("img_bag"));
        }

        //成员列表
        RectTransform memberCon = panel.GetComponentByChild<RectTransform>("memberCon");
        txt_3 = memberCon.Find("txt_3").GetComponent<Text>();
        txt_4 = memberCon.Find("txt_4").GetComponent<Text>();

        lockObj = memberCon.Find("lock").gameObject;
        txt_5 = lockObj.transform.Find("txt_5").GetComponent<Text>();

        budget= new StationTeamUPMemberUI(memberCon.Find("budget").gameObject);
        // The local content is reused here for the member container's own content node, which
        // holds the leader and member slots.
        content = memberCon.GetComponentByChild<RectTransform>("content");
        leader = new StationTeamUPMemberUI(content.Find("leader").gameObject);
        memberList = new List<StationTeamUPMemberUI>();
        // Only two member slots, member1 and member2, exist. RenderPanel fills them in order from
        // ttDA.MemberList.
        for (int i = 1; i <= 2; i++)
        {
            memberList.Add(new StationTeamUPMemberUI(content.Find("member" + i).gameObject));
        }

        //费用消耗
        RectTransform costCon = panel.GetComponentByChild<RectTransform>("costCon");
        txt_leader = costCon.GetComponentByChild<Text>("txt_leader");
        txt_budget = costCon.GetComponentByChild<Text>("txt_budget");
        txt_ticketCost = costCon.GetComponentByChild<Text>("txt_ticketCost");
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

        //描述
        txt_desc = panel.Find("descCon").Find("txt_desc").GetComponent<Text>();

        // Set last, after every child reference is cached, so code going through Instance finds a
        // fully initialised panel.
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["21_16"];//“组队”
        txt_1.text = configMgr.gameTextDic["21_17"];//“团队信息”
        txt_2.text = configMgr.gameTextDic["21_18"];//“带队活动可用背包”
        txt_3.text = configMgr.gameTextDic["21_19"];//“报名人员”
        txt_4.text = configMgr.gameTextDic["21_20"];//“自带预算”
        txt_5.text = configMgr.gameTextDic["21_21"];//“门票消耗”

        // The cost rows and ability rows each keep their caption in a child called txt, separate
        // from the value text that RenderPanel writes.
        txt_budget.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["21_8"];//“卡片：”
        txt_ticketCost.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["21_9"];//“门票:”

        eloq.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["c_2"];//“才智”
        speed.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["c_7"];//“速度”
        carry.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["c_10"];//“负重”
        luck.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["c_46"];//“运气”

        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["21_31"];//“组队出发”
        // Stored rather than shown at once, because these strings are needed later by ShowUI and
        // by the confirm handler.
        panelText= configMgr.gameTextDic["21_23"];//“组队设置”
        panelText2 = configMgr.gameTextDic["21_24"];//“组队人员不足，请安排对应部门的人员进行组队”
    }


    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // The option bar is created only when none exists. HideUI recycles it and sets it to null,
        // so each opening gets a fresh bar placed last among siblings at the origin with unit
        // scale.
        if (null == opBarUI)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(this.transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip(panelText);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // Handlers dereference ttDA and siDA, so they work only between SetData and HideUI.
        ttDA = null;
        siDA = null;
        if (null != opBarUI)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        // Clearing listeners on hide means a subscriber from an earlier opening cannot receive a
        // later panel's events.
        if (null != onUpdataDispatcher) onUpdataDispatcher.RemoveAllListener();

        if (null != onConfirmDispatcher) onConfirmDispatcher.RemoveAllListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from stacking duplicate click handlers on the
        // same buttons.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);

        leader.btn.onClick.AddListener(OnLeaderClickHandle);
        leader.btn_cancel.onClick.AddListener(OnLeaderCancelClickHandle);

        budget.btn.onClick.AddListener(OnBudgetClickHandle);
        budget.btn_cancel.onClick.AddListener(OnBudgetCancelClickHandle);

        foreach(var item in memberList)
        {
            AddMemberClickListener(item);
        }
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);

        leader.btn.onClick.RemoveListener(OnLeaderClickHandle);
        leader.btn_cancel.onClick.RemoveListener(OnLeaderCancelClickHandle);

        budget.btn.onClick.RemoveListener(OnBudgetClickHandle);
        budget.btn_cancel.onClick.RemoveListener(OnBudgetCancelClickHandle);
        foreach (var item in memberList)
        {
            RemoveMemberClickListener(item);
        }
    }

    /// <summary>
    /// 添加成员按钮点击监听
    /// </summary>
    /// <param name="item"></param>
    private void AddMemberClickListener(StationTeamUPMemberUI item)
    {
        // An empty member slot opens the clerk list in member mode (false) and passes the current
        // leader and members. With no leader yet, it falls through to leader selection, so a
        // leader is always picked before any member.
        item.btn.onClick.AddListener(()=>
        {
            UITools.PlayBtnClickSFX();
            if (ttDA.HasLeader())
            {
                StationTeamUPListUI.Instance.ShowList(false, ttDA.leaderId, ttDA.MemberList);
                StationTeamUPListUI.Instance.OnSelect.AddListener((e) =>
                {
                    //设置选中数据
                    ClerkData cDA = (StationTeamUPListUI.Instance.GetSelectItem() as StationTeamUPListItemUI).clerkDA;
                    // The chosen clerk's id is appended to MemberList, and RenderPanel maps list
                    // index i to member slot i.
                    ttDA.MemberList.Add(cDA.id);
                    RenderPanel();
                });
            }
            else
            {
                OnLeaderClickHandle();
            }
        });

        // The cancel button is shown only on a filled slot. item.vo then holds the clerk last
        // passed to SetClerkData, whose id is removed from MemberList.
        item.btn_cancel.onClick.AddListener(()=>
        {
            UITools.PlayBtnClickSFX();
            // List.Remove returns false when the id is not present, and in that case the panel is
            // not redrawn.
            if (ttDA.MemberList.Remove(item.vo.id))
            {
                RenderPanel();
            }
        });
    }

    /// <summary>
    /// 移除成员按钮点击监听
    /// </summary>
    /// <param name="item"></param>
    private void RemoveMemberClickListener(StationTeamUPMemberUI item)
    {
        // RemoveAllListeners is used because AddMemberClickListener registers anonymous lambdas,
        // which cannot be removed one by one.
        item.btn.onClick.RemoveAllListeners();
        item.btn_cancel.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 预算点击处理
    /// </summary>
    private void OnBudgetClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Opens the budget card list. The OnSelect callback below copies the picked item's
        // StationBudgetInfoVO into ttDA and redraws.
        StationTeamUPBudgeSelectListUI.Instance.ShowList();

        StationTeamUPBudgeSelectListUI.Instance.OnSelect.AddListener((e) =>
        {
            //设置选中数据
            ttDA.sbiVO = (StationTeamUPBudgeSelectListUI.Instance.GetSelectItem() as StationTeamUPBudgetSelectItemUI).sbiVO;
            RenderPanel();
        });
    }

    /// <summary>
    /// 预算取消点击处理
    /// </summary>
    private void OnBudgetCancelClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Clears the chosen budget card, and the redraw that follows recomputes BagCount, the
        // budget text and the confirm button state.
        ttDA.sbiVO = null;
        RenderPanel();
    }

    /// <summary>
    /// 队长图标点击处理
    /// </summary>
    private void OnLeaderClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The true argument opens the list in leader mode. The current members are passed along
        // with the leader id.
        StationTeamUPListUI.Instance.ShowList(true, ttDA.leaderId, ttDA.MemberList);

        StationTeamUPListUI.Instance.OnSelect.AddListener((e) =>
        {
            //设置选中数据
            ClerkData cDA = (StationTeamUPListUI.Instance.GetSelectItem() as StationTeamUPListItemUI).clerkDA;
            ttDA.leaderId = cDA.id;
            RenderPanel();
        });
    }

    /// <summary>
    /// 队长取消点击处理
    /// </summary>
    private void OnLeaderCancelClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // -1 is written as the leader id when the leader is cancelled. Afterwards, member slot
        // clicks redirect to leader selection until a new leader is chosen.
        ttDA.leaderId = -1;
        RenderPanel();
    }

    /// <summary>
    /// 返回按钮点击处理
    /// </summary>
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Going back still fires OnUpdate, because edits already made to the shared ttDA stay in
        // place. It does not fire OnConfirm.
        if (null != onUpdataDispatcher) onUpdataDispatcher.Dispatcher(null);

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// 确定按钮点击处理
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The button is interactable only when CanTeamUp holds. This click check also requires at
        // least two clerks left outside the team; otherwise only the shortage dialog appears and
        // the panel stays open.
        if (HasWorkClerk())
        {
            if (null != onUpdataDispatcher) onUpdataDispatcher.Dispatcher(null);
            if (null != onConfirmDispatcher) onConfirmDispatcher.Dispatcher(null);
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
        else
        {
            DialogUI.ShowDialog(panelText2);
        }
    }

    /// <summary>
    /// Requires a leader, a budget and enough 铜钱 to pay the station ticket once per team member.
    /// For example, a cost of 20 with MemberCount 3 needs 60 coins.
    /// </summary>
    private bool CanTeamUp()
    {
        //有队长+有预算+铜板足够
        return ttDA.HasLeader() && ttDA.HasBudget() && BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.铜钱, ttDA.MemberCount * siDA.stiVO.cost.value);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_siDA"></param>
    private void SetData(TeamtravelData _ttDA, StationInfoData _siDA)
    {
        // Both references are stored before RenderPanel, since every part of the redraw reads
        // them.
        ttDA = _ttDA;
        siDA = _siDA;
        RenderPanel();
    }

    /// <summary>
    /// 渲染面板
    /// </summary>
    private void RenderPanel()
    {
        // Redraws everything from ttDA and siDA, so any edit only needs a call to this method. The
        // eloq, speed and carry rows show the team member with the highest value of that ability,
        // and the bar fills as value/150; for example, 75 gives 0.5.
        GameManager gmr = BaseSingle<GameManager>.GetInstance();
        //才智
        if (TryGetTeamTopValue(ClerkAbilityType.eloq, out ClerkData cDA))
        {
            int value = cDA.GetAbility(ClerkAbilityType.eloq);
            eloq.GetComponentByChild<Text>("txt_eloq").text = value + "";
            Image img_head = eloq.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.white;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + cDA.headAssets);
            img_head.SetNativeSize();
            //进度设置
            eloq.GetComponentByChild<Image>("img_progress").fillAmount = value / 150f;
        }
        else
        {
            // With no one in the team, the row shows "???", a black default head and an empty bar.
            eloq.GetComponentByChild<Text>("txt_eloq").text = "???";
            Image img_head = eloq.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.black;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/mh1");
            img_head.SetNativeSize();
            //进度设置
            eloq.GetComponentByChild<Image>("img_progress").fillAmount = 0;
        }

        //速度
        if (TryGetTeamTopValue(ClerkAbilityType.speed, out cDA))
        {
            int value = cDA.GetAbility(ClerkAbilityType.speed);
            speed.GetComponentByChild<Text>("txt_speed").text = value + "";
            Image img_head = speed.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.white;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + cDA.headAssets);
            img_head.SetNativeSize();
            //进度设置
            speed.GetComponentByChild<Image>("img_progress").fillAmount = value / 150f;
        }
        else
        {
            speed.GetComponentByChild<Text>("txt_speed").text = "???";
            Image img_head = speed.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.black;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/mh1");
            img_head.SetNativeSize();
            //进度设置
            speed.GetComponentByChild<Image>("img_progress").fillAmount = 0;
        }

        //负重
        if (TryGetTeamTopValue(ClerkAbilityType.carry, out cDA))
        {
            int value = cDA.GetAbility(ClerkAbilityType.carry);
            carry.GetComponentByChild<Text>("txt_carry").text = value + "";
            Image img_head = carry.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.white;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + cDA.headAssets);
            img_head.SetNativeSize();
            //进度设置
            carry.GetComponentByChild<Image>("img_progress").fillAmount = value / 150f;
        }
        else
        {
            carry.GetComponentByChild<Text>("txt_carry").text = "???";
            Image img_head = carry.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.black;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/mh1");
            img_head.SetNativeSize();
            //进度设置
            carry.GetComponentByChild<Image>("img_progress").fillAmount = 0;
        }

        //运气
        if (ttDA.HasLeader())
        {
            // Luck comes only from the leader: Mood × 1.5 truncated to an int. For example, Mood
            // 33 gives 49.5, which becomes 49 with a bar of about 0.33.
            cDA = gmr.GetClerk(ttDA.leaderId);
            //运气值= 心情值* 1.5
            int value = (int)(cDA.Mood * 1.5f) ;
            luck.GetComponentByChild<Text>("txt_luck").text = value + "";
            Image img_head = luck.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.white;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + cDA.headAssets);
            img_head.SetNativeSize();
            //进度设置
            luck.GetComponentByChild<Image>("img_progress").fillAmount = value / 150f;

            leader.SetClerkData(cDA ,true);
            txt_leader.text = configMgr.gameTextDic["21_22"] + cDA.ColorName;
        }
        else
        {
            luck.GetComponentByChild<Text>("txt_luck").text = "???";
            Image img_head = luck.GetComponentByChild<Image>("img_clerkHead");
            img_head.color = Color.black;
            img_head.sprite = Resources.Load<Sprite>("Image/Clerk/mh1");
            img_head.SetNativeSize();
            //进度设置
            luck.GetComponentByChild<Image>("img_progress").fillAmount = 0;

            leader.SetClerkData(null, true);
            // This overwrites the green-coloured placeholder that SetClerkData just wrote with the
            // plain 21_25 text.
            leader.txt_name.text = configMgr.gameTextDic["21_25"];
            txt_leader.text = configMgr.gameTextDic["21_22"] + "<color=#ff0000>" + configMgr.gameTextDic["21_12"] + "</color>";
        }

        // Member slots are usable only after the matching unlock effect has been saved in game
        // prefs. Otherwise the lock overlay is shown and both slots are greyed and disabled.
        if (gmr.HasGamePrefs(StoreEffectType.发展路线_解锁火车站的团员位置.ToString()))
        {
            lockObj.SetActive(false);
            for (int i = 0; i < memberList.Count; i++)
            {
                memberList[i].SetActive(true);
                // Slot i shows the clerk at MemberList[i]. Slots past the end of the list show the
                // empty placeholder.
                if (i < ttDA.MemberList.Count)
                {
                    cDA = gmr.GetClerk(ttDA.MemberList[i]);
                    memberList[i].SetClerkData(cDA);
                }
                else
                {
                    memberList[i].SetClerkData(null);
                    memberList[i].txt_name.text = configMgr.gameTextDic["21_26"];

                }
            }
        }
        else
        {
            lockObj.SetActive(true);
            for (int i = 0; i < memberList.Count; i++)
            {
                memberList[i].SetActive(false);
            }
        }

        if (ttDA.HasBudget())
        {
            StationBudgetInfoVO sbiVO = ttDA.sbiVO;
            budget.SetBudgetData(sbiVO);
            txt_budget.text = sbiVO.budget + "";
        }
        else
        {
            budget.SetBudgetData(null);
            txt_budget.text = "<color=#ff0000>" + configMgr.gameTextDic["21_12"] + "</color>";
        }

        // The ticket text has three cases. A cost of 0 or less shows the 21_13 text. With members,
        // it shows cost × MemberCount; for example, 20 × 2 gives 40. With no members, it shows the
        // single cost followed by the 21_14 suffix.
        StoreCurrencyData costCurrData = siDA.stiVO.cost;
        int count = costCurrData.value;
        //门票
        if (count <= 0)
        {
            txt_ticketCost.text = configMgr.gameTextDic["21_13"];
        }
        else if (ttDA.MemberCount > 0)//有协助者
        {
            count = costCurrData.value * ttDA.MemberCount;
            txt_ticketCost.text = count + "";
        }
        else
        {
            count = costCurrData.value;
            txt_ticketCost.text = count + "/" + configMgr.gameTextDic["21_14"];
        }

        // The colour checks the same count that was shown, in the station's own currency type.
        // CanTeamUp always checks 铜钱 instead.
        if (gmr.HasStoreCurrency(costCurrData.type, count))
            txt_ticketCost.color = Color.green;
        else
            txt_ticketCost.color = Color.red;

        //背包容量
        int bagCount = BagCount;
        Material grayMtrl = Resources.Load<Material>("Shader/DefaultGray");
        // Bag i keeps its normal material when i < BagCount and gets the grey material otherwise.
        // For example, a BagCount of 4 leaves bags 1–4 normal and greys bags 5–9.
        for (int i = 0; i < bagList.Count; i++)
        {
            if (i < bagCount)
            {
                bagList[i].material = null;
                continue;
            }

            bagList[i].material = grayMtrl;
        }

        // The description has one text for no members and one for MemberCount 3. Any other count
        // fills [count] with the extra bags that one more member would add: GetMemberBagCount(n+1)
        // − GetMemberBagCount(n).
        if (ttDA.MemberCount == 0)
        {
            txt_desc.text = configMgr.gameTextDic["21_27"];
        }
        else if (ttDA.MemberCount == 3)
        {
            txt_desc.text = configMgr.gameTextDic["21_28"];
        }
        else
        {
            string dscStr = configMgr.gameTextDic["21_29"].Replace("[count]", (TeamtravelData.GetMemberBagCount(ttDA.MemberCount + 1) - TeamtravelData.GetMemberBagCount(ttDA.MemberCount)).ToString());
            txt_desc.text = dscStr;
        }
        // Resizes the description's width to the text's preferred width, so the box follows the
        // chosen string.
        Vector2 descSize = txt_desc.rectTransform.sizeDelta;
        descSize.x = txt_desc.preferredWidth;
        txt_desc.rectTransform.sizeDelta = descSize;

        // Recomputed on every redraw, so the button follows leader, budget and coin changes at
        // once.
        btn_confirm.interactable = CanTeamUp();
    }

    /// <summary>
    /// 背包容量
    /// </summary>
    public int BagCount
    {
        // Bag capacity is the base count for the current member count plus the budget card's
        // addItemCount when a card is chosen.
        get
        {
            int value = TeamtravelData.GetMemberBagCount(ttDA.MemberCount);

            if (ttDA.HasBudget())
            {
                value += ttDA.sbiVO.addItemCount;
            }

            return value;
        }
    }

    /// <summary>
    /// 获取队伍属性最高值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="cDA"></param>
    /// <returns></returns>
    public bool TryGetTeamTopValue(ClerkAbilityType type, out ClerkData cDA)
    {
        // Starting from int.MinValue lets the first clerk found win the comparison whatever their
        // ability value.
        cDA = null;
        int value = int.MinValue;
            //是否有队长
        if (ttDA.HasLeader())
        {
            cDA = BaseSingle<GameManager>.GetInstance().GetClerk(ttDA.leaderId);
            value = cDA.GetAbility(type);
        }

        //遍历队员
        foreach (int mId in ttDA.MemberList)
        {
            ClerkData cdA2 = BaseSingle<GameManager>.GetInstance().GetClerk(mId);
            if (cdA2.GetAbility(type) > value)
            {
                value = cdA2.GetAbility(type);
                cDA = cdA2;
            }
        }

        // Returns false only when no leader is set and MemberList is empty. In that case cDA stays
        // null.
        return cDA != null;
    }

    /// <summary>
    /// 有打工人吗，报名人员（含队长）不计在内
    /// </summary>
    /// <returns></returns>
    private bool HasWorkClerk()
    {
        // Counts non-manager clerks outside the leader and members, and returns true as soon as a
        // second one is found. Exactly one such clerk gives false.
        bool memberHasWork = false;
        foreach (ClerkData cdVO in BaseSingle<GameManager>.GetInstance().GetClerkDic().Values)
        {
            //是打工人——非管理者+不在报名人员之列（带队队长+协助者）
            if (!cdVO.IsMgr && cdVO.id != ttDA.leaderId && !ttDA.MemberList.Contains(cdVO.id))
            {
                if (memberHasWork)
                {
                    return true;
                }

                memberHasWork = true;
            }
        }
        return memberHasWork;
    }
}

/// <summary>
/// One slot widget used for the leader, the members and the budget. Each Set method switches
/// between the empty placeholder and the filled look, and records the shown object in vo.
/// </summary>
public class StationTeamUPMemberUI : BaseCustomUI
{
    public Image img_bg;
    public GameObject blank;
    GameObject img_forbid;
    public GameObject img_plus;
    public Text txt_name;
    public Image img_icon;
    public Button btn_cancel;
    public Button btn;
    /// <summary>
    /// Holds the ClerkData or StationBudgetInfoVO last shown, or null. The member cancel handler
    /// reads its id.
    /// </summary>
    public BaseVO vo;
    public StationTeamUPMemberUI(GameObject _assets) : base(_assets)
    {
        
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_bg = base.gameObject.GetComponent<Image>();
        blank = transfrom.Find("blank").gameObject;
        img_plus = blank.transform.Find("img_plus").gameObject;
        img_forbid = transfrom.Find("img_forbid").gameObject;
        btn = base.gameObject.GetComponent<Button>();
        txt_name = GetComponentByChild<Text>("txt_name");
        img_icon = GetComponentByChild<Image>("img_icon");
        btn_cancel = GetComponentByChild<Button>("btn_cancel");
    }

    /// <summary>
    /// 设置数据成员数据
    /// </summary>
    /// <param name="cDA"></param>
    public void SetClerkData(ClerkData cDA, bool isLeader = false)
    {
        // An empty slot keeps its button clickable and hides cancel. A filled slot disables the
        // button and shows cancel, so a slot can be picked only while empty and must be cleared
        // before it can be picked again.
        vo = cDA;
        if (null == cDA)
        {
            img_icon.gameObject.SetActive(false);//隐藏图标
            blank.SetActive(true);
            btn_cancel.gameObject.SetActive(false);
            btn.interactable = true;
            if (isLeader)
            {
                txt_name.text = "<color=#00ff00>" + configMgr.gameTextDic["21_25"] + "</color>";
            }
            else
            {
                txt_name.text = "<color=#00ff00>" + configMgr.gameTextDic["21_26"] + "</color>";
            }
            //设置默认图标
            img_icon.sprite = Resources.Load<Sprite>("Image/Clerk/mh17");
            img_icon.SetNativeSize();
            img_icon.color = Color.black;
        }
        else
        {
            btn_cancel.gameObject.SetActive(true);//显示取消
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
    /// 设置数据预算
    /// </summary>
    /// <param name="sbiVO"></param>
    public void SetBudgetData(StationBudgetInfoVO sbiVO)
    {
        // The same empty and filled switch as SetClerkData, but the icon's sprite is left as it is
        // and the empty label is the 21_30 text.
        vo = sbiVO;
        if (null== vo)
        {
            btn_cancel.gameObject.SetActive(false);
            txt_name.text = configMgr.gameTextDic["21_30"];
            btn.interactable = true;
            blank.SetActive(true);
            img_icon.gameObject.SetActive(false);//隐藏图标
        }
        else
        {
            btn_cancel.gameObject.SetActive(true);//显示取消
            txt_name.text = sbiVO.name;
            btn.interactable = false;
            blank.SetActive(false);
            img_icon.gameObject.SetActive(true);//显示图标
        }
    }

    public void SetActive(bool boo)
    {
        if (boo)
        {
            // Enabling restores the tan background (211, 183, 116) and shows the blank
            // placeholder, but it does not touch the icon, name or cancel button. RenderPanel
            // calls SetClerkData right after to set those.
            img_bg.color = new Color(211f / 255f, 183f / 255f, 116f / 255f, 1f);
            blank.SetActive(true);
            img_forbid.SetActive(false);
            btn.interactable = true;
        }
        else
        {
            // Disabling greys the slot, hides the icon, placeholder and cancel button, blanks the
            // name, and shows the forbid marker.
            img_bg.color = Color.gray;
            img_icon.gameObject.SetActive(false);//隐藏图标
            blank.SetActive(false);
            img_forbid.SetActive(true);
            btn.interactable = false;
            btn_cancel.gameObject.SetActive(false);
            txt_name.text = "";
        }
    }
}
