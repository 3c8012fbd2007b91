/*
 * Shows a candidate clerk's interview sheet and handles signing them. A static Instance, set at
 * the end of InitUI, lets ShowInterviewUI show the panel through UIManager and then fill it with
 * RenderData. ShowUI creates the head portrait that RenderClerkData writes to. Pressing sign first
 * checks for a free clerk slot. It then hires the clerk directly, hires at an adjusted starting
 * salary, or sends them through a mini game chosen by major and education level. Every hire goes
 * through GetNewClerk, which updates GameManager and chains tip, conversation and broadcast
 * events; HideUI returns the portrait, clears clerkDA and detaches listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面试界面
/// </summary>
public class InterviewUI : BaseStreetUI
{
    /// <summary>
    /// Assigned at the end of InitUI; ShowInterviewUI dereferences it straight after the show
    /// request, so it must already be set by then.
    /// </summary>
    static InterviewUI Instance;
    public const string UIName = "InterviewUI";

    Button btn_sign;//签约
    Text txt_name;//名字
    Text txt_edu;//学历
    Text txt_major;//专业
    Text txt_salary;//薪水
    Transform npcCon;
    NpcHeadItemUI npcUI;
    Text txt_desc;
    CommonClerkAbilityUI abilityUI;//能力展示
    CommonClerkHpUI hpUI;//标准血条
    CommonClerkExpUI expUI;//经验
    Image icon_mood;//心情图标显示
    CommonClerkSkillUI skillUI;//技能展示UI
    Text txt_noSkill;
    Text txt_mgrSkill;//管理技能
    Text txt_mgrInfo;//管理技能描述
    Text txt_title;//面试
    Text txt_1;//薪水
    Text txt_2;//技能
    RectTransform PanelTipsCon;

    ClerkData clerkDA;//当前展示的员工数据

    /// <summary>
    /// RenderData comes after the show request because RenderClerkData writes into npcUI, which
    /// this class creates in ShowUI.
    /// </summary>
    public static void ShowInterviewUI(ClerkData data)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderData(data);
    }

    public InterviewUI(GameObject _assets) :base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");
        var panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_sign = UIUtility.GetComponentByChild<Button>(panel, "btn_sign");
        img_arrow = UIUtility.GetComponentByChild<RectTransform>(panel, "img_arrow");
        //info
        txt_salary = UIUtility.GetComponentByChild<Text>(panel, "txt_salary");
        txt_1 = txt_salary.transform.Find("txt_1").GetComponent<Text>();
        txt_name = UIUtility.GetComponentByChild<Text>(panel, "txt_name");
        icon_mood = UIUtility.GetComponentByChild<Image>(panel, "icon_mood");
        var info = UIUtility.GetComponentByChild<RectTransform>(panel, "info");
        txt_edu = UIUtility.GetComponentByChild<Text>(info, "txt_edu");
        txt_major = UIUtility.GetComponentByChild<Text>(info, "txt_major");
        // The exp and hp widgets are pooled entities created once here and parented into
        // placeholders under info; ShowUI and HideUI only toggle them.
        expUI = CommonClerkExpUI.GetNewEntity();
        expUI.SetParent(info.Find("exp"));
        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(info.Find("CommonClerkHpUI"));

        npcCon = info.Find("NpcHeadItemUI");
        //ability
        var ability = UIUtility.GetComponentByChild<RectTransform>(panel, "stat_ability");
        txt_desc = UIUtility.GetComponentByChild<Text>(ability, "txt_desc");
        var _abilityUI = UIUtility.GetComponentByChild<RectTransform>(ability, "CommonClerkAbilityUI");
        abilityUI = CommonClerkAbilityUI.GetNewEntity();
        abilityUI.SetParent(_abilityUI);
        abilityUI.transfrom.anchoredPosition = Vector2.zero;
        //skill
        var skills = UIUtility.GetComponentByChild<RectTransform>(panel, "skills");
        txt_2 = skills.Find("txt_2").GetComponent<Text>();

        // Unlike the pooled widgets, the skill list wraps the existing content object directly.
        skillUI = new CommonClerkSkillUI(skills.Find("content").gameObject);
        txt_noSkill = skills.Find("txt_noSkill").GetComponent<Text>();

        var mgrSkill = UIUtility.GetComponentByChild<RectTransform>(panel, "mgrSkill");
        txt_mgrSkill = UIUtility.GetComponentByChild<Text>(mgrSkill, "txt_mgrSkill");
        txt_mgrInfo = UIUtility.GetComponentByChild<Text>(mgrSkill, "txt_mgrInfo");

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["25_28"];
        txt_1.text = configMgr.gameTextDic["c_31"];
        txt_2.text = configMgr.gameTextDic["c_9"];
        txt_noSkill.text = configMgr.gameTextDic["c_8"];
        (btn_sign.transform.Find("Text").GetComponent<Text>()).text = configMgr.gameTextDic["b_57"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The portrait is taken from the pool on show and returned in HideUI, so the null check
        // stops a repeated ShowUI from taking a second entity.
        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }
        
        abilityUI.ShowUI();
        expUI.ShowUI();
        hpUI.ShowUI();

        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
        abilityUI.HideUI();
        expUI.HideUI();
        hpUI.HideUI();
        // Clearing the skill selection and clerkDA means the next showing starts without a stale
        // tip or clerk.
        skillUI.SetSelectItem(null);

        clerkDA = null;
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering the same handlers twice.
        RemoveListener();
        btn_sign.onClick.AddListener(OnBtnSignClickHandle);
        skillUI.OnSelect.AddListener(OnSkillSelectHandle);
    }
    protected override void RemoveListener()
    {
        btn_sign.onClick.RemoveListener(OnBtnSignClickHandle);
        skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
    }

    private void OnBtnSignClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Same capacity test as RenderClerkData; with no free slot the click does nothing.
        if (BaseSingle<GameManager>.GetInstance().MaxClerkCount > BaseSingle<GameManager>.GetInstance().GetClerkDic().Count)//你有足够的位置
        {
            // A clerk listed in OutClerkDic goes through the effect check or a mini game; any
            // other clerk is signed straight away in the else branch.
            if(BaseSingle<GameManager>.GetInstance().OutClerkDic.ContainsKey(clerkDA))
            {
                if(BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has财政卡效果(StoreEffectType.财政卡_开源_入职福利)||BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_人才市场招幕员工不用玩小游戏))
                {
                    int startSal =clerkDA.defaultSalary;//起薪
                    float startSalPercent=1;//起薪百分比
                    int startSalAdd=0;//增加的起薪
                    BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Get人才市场招聘时员工起薪变化(ref startSalAdd,ref startSalPercent);
                    // Worked example: defaultSalary 1000, startSalPercent 1.2 and startSalAdd -100
                    // give (int)1200 - 100 = 1100. The cast truncates before the add, and a
                    // negative result is clamped to 0.
                    startSal= Mathf.Max(((int)(startSal * (startSalPercent))) + startSalAdd,0);//原始起薪*增加的百分比+增加的起薪
                    clerkDA.salary = startSal;
                    GetNewClerk();
                    BaseSingle<UIManager>.GetInstance().HideUI(UIName);
                }
                else
                {
                    // The interview panel is hidden while the mini game runs and reactivated in
                    // the completion callback before the result is handled.
                    gameObject.SetActive(false);
                    //你签的员工还在送行名单中 尝试玩小游戏 看看你表现如何
                    var miniGame = GetMiniGame();
                    miniGame.OnComplete.AddListener((MiniGameResultEventData resEda) => {
                        gameObject.SetActive(true);
                        // On success the clerk is hired, and only this hiring path increments
                        // InterviewCount. On failure, conversation 102 is shown for this clerk and
                        // the panel closes without hiring.
                        if (resEda.res == ResultType.Success)
                        {
                            GetNewClerk();
                            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
                            BaseSingle<GameManager>.GetInstance().InterviewCount += 1;
                        }
                        else
                        {
                            ConversationUI.ShowConversationUI(clerkDA, 102);
                            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
                        }
                    });
                    miniGame.StartGame();
                }
            }
            else 
            {
                GetNewClerk();
                BaseSingle<UIManager>.GetInstance().HideUI(UIName);
            }
        }

    }

    //获得签约的员工
    void GetNewClerk()
    {
        // The hire is registered immediately, while the follow-up events wait until the player
        // confirms the tip shown next.
        BaseSingle<GameManager>.GetInstance().AddNewClerk(clerkDA);
        BaseSingle<GameManager>.GetInstance().OutClerkDic.Remove(clerkDA);
        ShowTipEffUI.ShowNewClerk(clerkDA);
        EventData paramsEda = new EventData();
        paramsEda.SetParameter("npcDA", clerkDA);
        paramsEda.SetParameter("clerkDA", clerkDA);

        // The confirm handler first clears every OnConfirm listener so it runs once. It then opens
        // conversation 101 and arranges for SIGN_NEW_CLERK to be sent when that conversation
        // hides. Finally it reuses paramsEda to send REMOVE_STREET_NPC and GET_NEW_CLERK with the
        // same parameters, and then cleans it up.
        ShowTipEffUI.OnConfirm.AddListener((EventData e) => {
            ShowTipEffUI.OnConfirm.RemoveAllListener();
            ConversationUI.ShowConversationUI(paramsEda.GetParameter<ClerkData>("clerkDA"), 101);
            ConversationUI.OnHide.AddListener((EventData eda2) => {
                eventMgr.Send("SIGN_NEW_CLERK");
            });
            paramsEda.eventName = "REMOVE_STREET_NPC";
            paramsEda.Send();
            paramsEda.eventName = "GET_NEW_CLERK";
            paramsEda.Send();
            paramsEda.CleanUp();
        });
        // The store tip is sent at once, independent of the confirm, with [name] in the text
        // replaced by the clerk's coloured name.
        EventData eda = new EventData("ADD_STORE_TIPS");
        eda.SetParameter("tips", configMgr.gameTextDic["25_29"].Replace("[name]", clerkDA.ColorName));
        eda.Send();
        eda.CleanUp();
    }

    //按概率从送行名单移除
    void RemoveClerk()
    {
        // Random.Range with integer bounds excludes the upper bound, so values 0 to 49 out of 0 to
        // 99 give a 50 percent chance of dropping the clerk and their street NPC.
        if (Random.Range(0, 100) < 50)
        {
            BaseSingle<GameManager>.GetInstance().OutClerkDic.Remove(clerkDA);
            EventData eda = new EventData("REMOVE_STREET_NPC");
            eda.SetParameter("npcDA", clerkDA);
            eda.Send();
            eda.CleanUp();
        }
    }

    public void RenderData(ClerkData cDA)
    {
        clerkDA = cDA;
        RenderClerkData();
    }

    private void RenderClerkData()
    {
        // Needs clerkDA and npcUI set; the major config supplies the major name and, for clerks
        // that are not special, the description.
        npcUI.SetData(clerkDA);

        txt_name.text = clerkDA.ColorName;
        ClerkAttribVO clerkAttribVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(clerkDA.majorType);
        txt_edu.text = clerkDA.EduName;
        txt_major.text = clerkAttribVO.major;

        expUI.SetData(clerkDA);
        txt_salary.text = clerkDA.Salary + "";
        abilityUI.SetData(clerkDA);
        if(clerkDA.IsSPClerk)
            txt_desc.text = clerkDA.spVO.desc; 
        else
            txt_desc.text = clerkAttribVO.desc;

        if (clerkDA.HasMgrSkill())  //本身有管理技能
        {
            ManagerSkillVO ms = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(clerkDA.mgrSkill);
            txt_mgrSkill.text = "<color=#ffcc00>["+ms.OfficeName+"]</color>";
            txt_mgrInfo.text = "<color=#00ff00>"+ms.desc+"</color>";
        }
        else
        {
            txt_mgrSkill.text = configMgr.gameTextDic["5_6"];
            txt_mgrInfo.text = configMgr.gameTextDic["5_7"];
        }

        // The sign button is disabled when the roster is full, matching the check in
        // OnBtnSignClickHandle.
        if (BaseSingle<GameManager>.GetInstance().MaxClerkCount > BaseSingle<GameManager>.GetInstance().GetClerkDic().Count)
        {
            btn_sign.interactable = true;
        }
        else
        {
            btn_sign.interactable = false;
        }
        // With no skills the list is hidden and a placeholder text is shown instead.
        if (clerkDA.skills.Count > 0)
        {
            skillUI.ShowUI();
            skillUI.SetData(clerkDA);
            txt_noSkill.gameObject.SetActive(false);
        }
        else
        {
            skillUI.HideUI();
            txt_noSkill.gameObject.SetActive(true);
        }
            
        hpUI.SetState(clerkDA);
        // The mood icon is the same sprite whatever the clerk's state.
        icon_mood.sprite = Resources.Load<Sprite>("Image/Icon/feedback0");

    }

    private void OnSkillSelectHandle(EventData e)
    {
        ClerkSkillItemUI item = skillUI.GetSelectItem();
        // The tips panel is shown only when a selected item carries skill data; deselecting hides
        // it.
        if (item != null && item.cpVO != null)
        {
            SetPanelTipsActive(true);
        }
        else
        {
            SetPanelTipsActive(false);
        }
    }

    protected void SetPanelTipsActive(bool boo)
    {
        var panelTips = PanelTipsClerkSkillsUI.Instance;
        if (boo)
        {
            panelTips.ShowUI();
            // PanelTipsClerkSkillsUI is a single static instance, so it is re-parented into
            // PanelTipsCon and centred only when its parent differs.
            if (panelTips.parent != PanelTipsCon)
            {
                panelTips.SetParent(PanelTipsCon);
                panelTips.transfrom.anchoredPosition = Vector2.zero;
            }
            panelTips.SetData(skillUI.GetSelectItem().cpVO);
        }
        else
        {
            panelTips.HideUI();
        }
    }

    //根据专业选择不同的小游戏 难度由学历决定
    private BaseMiniGameUI GetMiniGame()
    {
        // Special clerks get the first game whatever their major. Majors 1 and 2 map to type 1, 3
        // and 4 to type 2, and 5 and 6 to type 3; any other major falls back to type 1.
        if(clerkDA.IsSPClerk)
        {
            return GetMiniGameType1();
        }
        if (clerkDA.majorType == 1|| clerkDA.majorType == 2)
        {
            return GetMiniGameType1();
        }
        else if (clerkDA.majorType==3|| clerkDA.majorType == 4)
        {
            return GetMiniGameType2();
        }
        else if (clerkDA.majorType==5|| clerkDA.majorType == 6)
        {
            return GetMiniGameType3();
        }
        return GetMiniGameType1();
    }
    private BaseMiniGameUI GetMiniGameType1()
    {
        // Difficulty follows education level, raised by one while the news effect is active; for
        // example, EduLevel 2 becomes 3 before the level data is looked up.
        int eduLv = clerkDA.EduLevel;
        if(BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_人才市场招幕员工小游戏难度上升))
        {
            eduLv++;
        }
        MiniGameSettingData_type1 data = MiniGameLevelDataUtility.GetMiniGameType1Data(eduLv);
        BaseMiniGameUI baseMiniGameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.左右浮标);
        data.npcDA = clerkDA;
        baseMiniGameUI.InitGame(data);
        return baseMiniGameUI;
    }
    private BaseMiniGameUI GetMiniGameType2()
    {
        int eduLv = clerkDA.EduLevel;
        if (BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_人才市场招幕员工小游戏难度上升))
        {
            eduLv++;
        }
        MiniGameSettingData_type2 data = MiniGameLevelDataUtility.GetMiniGameType2Data(eduLv);
        BaseMiniGameUI baseMiniGameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.上下浮标);
        data.npcDA = clerkDA;
        baseMiniGameUI.InitGame(data);
        return baseMiniGameUI;
    }
    //打架
    private BaseMiniGameUI GetMiniGameType3()
    {
        int eduLv = clerkDA.EduLevel;
        if (BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_人才市场招幕员工小游戏难度上升))
        {
            eduLv++;
        }
        MiniGameSettingData_type3 data = MiniGameLevelDataUtility.GetMiniGameType3Data(eduLv);
        BaseMiniGameUI baseMiniGameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.打架);
        // The fight game takes the clerk as the right-hand NPC rather than through npcDA.
        data.npcDA_right = clerkDA;
        baseMiniGameUI.InitGame(data);
        return baseMiniGameUI;
    }
}
