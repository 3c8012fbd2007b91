/*
 * Shows a level-up popup for one clerk and animates the upgrade on it. The static entry shows the
 * UI, then fills the panel with the clerk's current values through the instance captured in
 * InitUI. RenderPanel then starts UpgradeClerk on the main runner. That coroutine snapshots the
 * base abilities and salary, applies the upgrade, and animates the changes: the ability deltas,
 * bars and salary, plus the experience bar and level-up label through two helper coroutines. The
 * confirm button stays hidden until that sequence ends. Showing sends a PAUSE_GAME event and
 * hiding sends PLAY_GAME, clears the clerk and fires the OnHide listeners once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowClerkLvUPUI : BaseCustomUI
{
    /// <summary>
    /// Assigned at the end of InitUI; the static entry point dereferences it right after ShowUI, so
    /// InitUI must have run before the first call.
    /// </summary>
    private static ShowClerkLvUPUI Instance = null;

    private static EventDispatcher<EventData> onHideDispatcher = null;
    /// <summary>
    /// Created lazily; HideUI only dispatches when something has already read this property, and it
    /// removes every listener right after dispatching, so subscriptions last for one hide.
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
                onHideDispatcher = new EventDispatcher<EventData>();
            return onHideDispatcher;
        }
    }

    public const string UIName = "ShowClerkLvUPUI";

    public static void ShowShowClerkLvUPUI(ClerkData clerkDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        // ShowUI must come first because it creates npcUI, which RenderPanel uses immediately.
        Instance.RenderPanel(clerkDA);
    }

    private RectTransform PanelTipsCon;

    Button btn_confirm;

    Transform npcCon;
    NpcHeadItemUI npcUI;
    Text txt_name;

    CommonClerkExpUI expUI;

    Text txt_edu;
    Text txt_major;

    Text txt_salary;

    Text txt_levelUp;
    Text txt_desc;

    Text txt_title;
    Text txt_1;

    Text txt_2;

    CommonClerkAbilityUI abilityUI;
    CommonClerkHpUI hpUI;
    CommonClerkSkillUI skillUI;

    Text txt_noSkill;
    Text txt_mgrSkill;
    Text txt_mgrInfo;
    /// <summary>
    /// Set by RenderPanel, read throughout the UpgradeClerk coroutine, and nulled in HideUI.
    /// </summary>
    ClerkData clerkDA;
    public ShowClerkLvUPUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");

        //主面板
        var panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        txt_salary = panel.GetComponentByChild<Text>("txt_salary");
        // The salary caption is a child of the salary value text, not of the panel.
        txt_1 = txt_salary.transform.Find("txt_1").GetComponent<Text>();

        txt_name = panel.GetComponentByChild<Text>("txt_name");

        var infoT = panel.GetComponentByChild<RectTransform>("info");
        //人才属性
        txt_levelUp = infoT.GetComponentByChild<Text>("txt_levelUp");
        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(infoT.Find("CommonClerkHpUI"));
        npcCon = infoT.Find("NpcHeadItemUI");
        txt_edu = infoT.GetComponentByChild<Text>("txt_edu");
        txt_major = infoT.GetComponentByChild<Text>("txt_major");
        expUI = CommonClerkExpUI.GetNewEntity();
        expUI.SetParent(infoT.Find("exp"));

        //技能
        var skillT = panel.GetComponentByChild<RectTransform>("skills");

        txt_2 = skillT.Find("txt_2").GetComponent<Text>();
        skillUI = new CommonClerkSkillUI(skillT.Find("content").gameObject);
        txt_noSkill = skillT.Find("txt_noSkill").GetComponent<Text>();

        //能力

        var abilityT = panel.GetComponentByChild<RectTransform>("stat_ability");
        txt_desc = abilityT.Find("txt_desc").GetComponent<Text>();

        var abilityT2 = abilityT.GetComponentByChild<RectTransform>("CommonClerkAbilityUI");
        abilityUI = CommonClerkAbilityUI.GetNewEntity();
        abilityUI.SetParent(abilityT2);
        // Reset after reparenting so the pooled entity sits at the container's anchor.
        abilityUI.transfrom.anchoredPosition = Vector2.zero;


        var mgrSkillT = panel.GetComponentByChild<RectTransform>("mgrSkill");
        txt_mgrSkill = mgrSkillT.GetComponentByChild<Text>("txt_mgrSkill");
        txt_mgrInfo = mgrSkillT.GetComponentByChild<Text>("txt_mgrInfo");

        Instance = this;
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["20_3"];//"升级";
        txt_1.text = configMgr.gameTextDic["c_31"];//"精英工资：";

        txt_2.text = configMgr.gameTextDic["c_9"];//"经理技能：";

        txt_levelUp.text = configMgr.gameTextDic["20_4"];//"等级提升";

        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["c_17"];//"确定";

        txt_noSkill.text = configMgr.gameTextDic["c_8"];//"没有技能"
    }
    public override void ShowUI()
    {
        base.ShowUI();

        // The head item is only created when absent; HideUI recovers it and nulls the field, so
        // each showing gets a fresh one.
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

        // AddListener removes the handlers first, so repeated ShowUI calls do not stack duplicate
        // click or select handlers.
        AddListener();

        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done2");

        // The UI passes itself as the "ui" parameter; HideUI sends a matching PLAY_GAME event with
        // the same parameter.
        var pauseEvent = new EventData("PAUSE_GAME");
        pauseEvent.SetParameter("ui", this);
        pauseEvent.Send();
        pauseEvent.CleanUp();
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
        // Clearing the selection keeps a skill from being selected the next time the panel opens.
        skillUI.SetSelectItem(null);
        clerkDA = null;
        RemoveListener();

        if (onHideDispatcher != null)
        {
            // The dispatch happens before RemoveAllListener, so current subscribers hear this hide
            // and none carry over to the next showing.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        var playEvent = new EventData("PLAY_GAME");
        playEvent.SetParameter("ui", this);
        playEvent.Send();
        playEvent.CleanUp();
    }

    //------------------------------------
    protected override void AddListener()
    {
        RemoveListener();
        skillUI.OnSelect.AddListener(OnSkillSelectHandle);
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }
    protected override void RemoveListener()
    {
        skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The conversation UI and its hide listeners are cleared before this UI hides, so those
        // listeners do not run for this close.
        BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
        ConversationUI.OnHide.RemoveAllListener();

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    //------------------------------------
    //对话结束。渲染界面
    void RenderPanel(ClerkData _clerkDA)
    {
        // The button is re-enabled only at the very end of UpgradeClerk, which keeps the popup
        // from closing mid-animation.
        btn_confirm.gameObject.SetActive(false);

        clerkDA = _clerkDA;

        npcUI.SetData(clerkDA);

        txt_name.text = clerkDA.ColorName;

        var attribVO = configMgr.GetClerkAttribVO(clerkDA.majorType);

        txt_edu.text = clerkDA.EduName;
        txt_major.text = attribVO.major;

        // Special clerks take their description from their own spVO instead of the major's
        // attribute entry.
        if (clerkDA.IsSPClerk)
            txt_desc.text = clerkDA.spVO.desc;
        else
            txt_desc.text = attribVO.desc;

        expUI.SetData(clerkDA);

        txt_salary.text = clerkDA.Salary.ToString();

        abilityUI.SetData(clerkDA);
        // The level-up markers stay hidden while the pre-upgrade values are on screen;
        // UpgradeClerk turns them on after the upgrade.
        abilityUI.SetLvUpTexttActive(false);

        hpUI.SetState(clerkDA);
        hpUI.img_up.SetActive(false);


        // This block and the skills block below are repeated in UpgradeClerk after the upgrade, so
        // the panel first shows the old state and then the new one.
        if (clerkDA.HasMgrSkill())
        {
            var mgrVO = configMgr.GetManagerSkillVO(clerkDA.mgrSkill);
            txt_mgrSkill.text = "<color=#ffcc00>[" + mgrVO.OfficeName + "]</color>";
            txt_mgrInfo.text = "<color=#00ff00>" + mgrVO.desc + "</color>";
        }
        else
        {
            txt_mgrSkill.text = configMgr.gameTextDic["5_6"];
            txt_mgrInfo.text = configMgr.gameTextDic["5_7"];
        }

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

        txt_levelUp.gameObject.SetActive(false);

        // The panel is filled synchronously first, and the upgrade itself happens inside this
        // coroutine after its one-second delay.
        GameRunner.CurrMainRunner.StartCoroutine(UpgradeClerk());
    }

    private void OnSkillSelectHandle(EventData e)
    {
        // Tips open only for a selected item that has a cpVO; any other selection or no selection
        // hides them.
        var item = skillUI.GetSelectItem();
        if (item != null)
        {
            if (item.cpVO != null)
            {
                SetPanelTipsActive(true);
                return;
            }
        }
        SetPanelTipsActive(false);
    }
    protected void SetPanelTipsActive(bool boo)
    {
        var ui = PanelTipsClerkSkillsUI.Instance;
        if (boo)
        {
            ui.ShowUI();

            // The tips panel is shared through its static Instance, so it is reparented and
            // re-centred only when it currently sits under another container.
            if (ui.parent != PanelTipsCon)
            {
                ui.SetParent(PanelTipsCon);
                ui.transfrom.anchoredPosition = Vector2.zero;

            }

            // This reads the selection again; OnSkillSelectHandle passes true only when that
            // selection has a non-null cpVO.
            ui.SetData(skillUI.GetSelectItem().cpVO);

        }
        else
        {
            ui.HideUI();
        }
    }


    IEnumerator UpgradeClerk()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still runs if the game is
        // paused.
        yield return new WaitForSecondsRealtime(1);

        var sal = clerkDA.Salary;

        // Base abilities for every enum value are stored before the upgrade; the delta labels and
        // the count-up lerps both start from these numbers.
        var tempValueDic = new Dictionary<ClerkAbilityType, int>();
        ClerkAbilityType type;
        foreach (var item in System.Enum.GetValues(typeof(ClerkAbilityType)))
        {
            type = (ClerkAbilityType)item;
            tempValueDic.Add(type, clerkDA.GetBaseAbility(type));
        }

        ClerkFormulaUtility.UpgradeClerk(clerkDA);

        float tmp;
        // The experience bar drains toward 0 after a normal level-up, or targets 1 when the clerk
        // is now at max level.
        if (clerkDA.IsMaxLevel)
            tmp = 1;
        else
            tmp = 0;
        GameRunner.CurrMainRunner.StartCoroutine(ShowExpSldChange(tmp));

        GameRunner.CurrMainRunner.StartCoroutine(ShowLVUP());

        npcUI.SetData(clerkDA);
        hpUI.SetState(clerkDA);
        hpUI.img_up.SetActive(true);


        if (clerkDA.HasMgrSkill())
        {
            var mgrVO = configMgr.GetManagerSkillVO(clerkDA.mgrSkill);
            txt_mgrSkill.text = "<color=#ffcc00>[" + mgrVO.OfficeName + "]</color>";
            txt_mgrInfo.text = "<color=#00ff00>" + mgrVO.desc + "</color>";
        }
        else
        {
            txt_mgrSkill.text = configMgr.gameTextDic["5_6"];
            txt_mgrInfo.text = configMgr.gameTextDic["5_7"];
        }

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


        abilityUI.SetLvUpTexttActive(true);
        // Delta labels start 20 units left of their value text and slide to 0.
        var pos = new Vector2(-20f, 0f);

        var t = Time.unscaledTime;





        int lvup;
        Text tempTxt;
        foreach (var item in System.Enum.GetValues(typeof(ClerkAbilityType)))
        {
            type = (ClerkAbilityType)item;
            if (abilityUI.lvUpDic.TryGetValue(type, out tempTxt))
            {
                // For example, a base ability going from 40 to 43 shows "+3"; an unchanged one
                // shows "+0"; only a drop shows a minus sign.
                lvup = clerkDA.GetBaseAbility(type) - tempValueDic[type];
                if (lvup >= 0f)
                    tempTxt.text = "+" + lvup;
                else
                    tempTxt.text = lvup.ToString();

                // Each delta label is parented to its value text so the slide is relative to that
                // value.
                tempTxt.transform.SetParent(abilityUI.valueDic[type].transform);
                tempTxt.rectTransform.anchoredPosition = pos;
            }
        }
        do
        {
            // Mathf.Lerp clamps its factor to [0,1], so after 0.5 s pos.x becomes exactly 0 and
            // the loop's equality test ends it.
            pos.x = Mathf.Lerp(-20f, 0, (Time.unscaledTime - t) / 0.5f);
            foreach (var item in System.Enum.GetValues(typeof(ClerkAbilityType)))
            {
                type = (ClerkAbilityType)item;
                if (abilityUI.lvUpDic.TryGetValue(type, out tempTxt))
                {
                    tempTxt.rectTransform.anchoredPosition = pos;
                }
            }
            yield return new WaitForEndOfFrame();
        } while (pos.x != 0f);


        // Holds the slid-in deltas on screen for half a second before hiding them.
        yield return new WaitForSecondsRealtime(0.5f);

        abilityUI.SetLvUpTexttActive(false);
        foreach (var item in System.Enum.GetValues(typeof(ClerkAbilityType)))
        {
            type = (ClerkAbilityType)item;
            if (abilityUI.lvUpDic.TryGetValue(type, out tempTxt))
            {
                // Moves each label back under the value's parent; passing true keeps the label at
                // its current world position.
                tempTxt.transform.SetParent(abilityUI.valueDic[type].transform.parent, true);
            }
        }


        t = Time.unscaledTime;

        int val;
        RectTransform tempImgRTran;
        Vector2 tempV;
        do
        {
            foreach (var item in System.Enum.GetValues(typeof(ClerkAbilityType)))
            {
                type = (ClerkAbilityType)item;
                if (abilityUI.valueDic.TryGetValue(type, out tempTxt))
                {
                    // Counts from the old value to the new one over one second; the int cast
                    // truncates, so 40 to 43 at 0.5 s gives 41.5, shown as 41.
                    val = (int)Mathf.Lerp(tempValueDic[type], clerkDA.GetBaseAbility(type), (Time.unscaledTime - t) / 1.0f);
                    tempTxt.text = ClerkFormulaUtility.AddClerkScoreRankColor(val, val.ToString());
                    tempV = tempTxt.rectTransform.sizeDelta;
                    // The text rect is widened to its preferred width on every frame, because the
                    // number's width changes as it counts.
                    tempV.x = tempTxt.preferredWidth;
                    tempTxt.rectTransform.sizeDelta = tempV;

                    tempImgRTran = abilityUI.imgValueDic[type];
                    tempV = tempImgRTran.sizeDelta;
                    // Bar width maps a value onto 20 + val/150·230; for example, 75 gives 135 and
                    // 150 gives 250, and values above 150 go past 250.
                    tempV.x = 20 + ((val) / 150f) * 230;
                    tempImgRTran.sizeDelta = tempV;
                }
            }
            // The salary uses the same one-second, truncating count-up from the value stored
            // before the upgrade.
            val = (int)Mathf.Lerp(sal, clerkDA.Salary, (Time.unscaledTime - t) / 1.0f);
            txt_salary.text = val.ToString();
            yield return new WaitForEndOfFrame();
        } while (Time.unscaledTime - t <= 1.5f);

        btn_confirm.gameObject.SetActive(true);
    }

    /// <summary>
    /// The label starts at y = -50 and rises to 0 while its alpha fades from 1 to 0 over one
    /// second; the clamped Lerp makes alpha reach exactly 0 and end the loop.
    /// </summary>
    private IEnumerator ShowLVUP()
    {
        txt_levelUp.gameObject.SetActive(true);

        var pos = new Vector2(0f, -50f);
        // Color is a struct, so co is a copy that must be assigned back on each frame.
        var co = txt_levelUp.color;

        txt_levelUp.rectTransform.anchoredPosition = pos;

        var t = Time.unscaledTime;
        do
        {
            pos.y = Mathf.Lerp(-50f, 0, (Time.unscaledTime - t) / 1f);
            co.a = Mathf.Lerp(1, 0, (Time.unscaledTime - t) / 1f);

            txt_levelUp.rectTransform.anchoredPosition = pos;
            txt_levelUp.color = co;
            yield return new WaitForEndOfFrame();
        } while (co.a > 0);

        txt_levelUp.gameObject.SetActive(false);
    }


    /// <summary>
    /// Lowers fillAmount by the unscaled frame time each frame, about one full bar per second, and
    /// snaps to tarX once the next step would reach or pass it. From 0.8 toward 0, this takes about
    /// 0.8 s. When the fill is already at or below tarX, as with a target of 1, it snaps to tarX on
    /// the first step.
    /// </summary>
    private IEnumerator ShowExpSldChange(float tarX)
    {
        var pro = expUI.img_progress.fillAmount;

        while (true)
        {
            var tt = pro - Time.unscaledDeltaTime;
            if (tt <= tarX)
            {
                pro = tarX;
                expUI.img_progress.fillAmount = pro;
                break;
            }
            else
            {
                pro = tt;
                expUI.img_progress.fillAmount = pro;
                yield return new WaitForEndOfFrame();
            }
        }

    }

}
