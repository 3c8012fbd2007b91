/*
 * Lets the player page through a story fair's opponents one at a time, showing each opponent's
 * name and up to three of its clerks, with one clerk selected whose name, skills, ability scores
 * and duties fill the detail area. SetData takes the opponent ids from sfVO.oppDic and renders
 * index 0 through SetCurrIndex, and the page buttons move that index one step at a time. Clerk
 * slot clicks and skill selections go through SetSelectItem and OnSkillSelectHandle. A skill
 * selection shows or hides the shared PanelTipsClerkSkillsUI instance, which is moved into
 * PanelTipsCon. HideUI returns the slots' pooled images and clears both selections, so the next
 * SetData starts fresh.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class StoryFairOpponentUI : BaseCustomUI
{
    /// <summary>
    /// 店长名字
    /// </summary>
    private Text txt_oppName;
    //店员名字
    private Text txt_clerkName;
    //能力
    private Dictionary<ClerkAbilityType, Text> abilityDic;
    //职责
    private Dictionary<ClerkDutyType, Text> dutyDic;
    //翻页
    private Text txt_page;
    private Button btn_nextPage;
    private Button btn_prePage;
    //技能
    private CommonClerkSkillUI skillUI;
    private Text txt_noSkill;
    private List<StoryFairOpponentClerkItemUI> clerkList;
    private RectTransform PanelTipsCon;
    private Text txt;
    /// <summary>
    /// Holds the ability name labels, keyed the same way as abilityDic. RenderUIText indexes six
    /// ability types directly, so those six children must exist under "info" or the lookup throws.
    /// </summary>
    private Dictionary<ClerkAbilityType, Text> abilityNameDic;
    private StoryFairVO sfVO;
    /// <summary>
    /// Opponent ids, in the order that sfVO.oppDic enumerates its keys. currOppIndex is always a
    /// position in this list.
    /// </summary>
    private List<int> oppList;
    private int currOppIndex;

    public StoryFairOpponentUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_clerkName = transfrom.Find("txt_clerkName").GetComponent<Text>();
        txt_oppName = transfrom.Find("txt_oppName").GetComponent<Text>();

        Transform info=transfrom.Find("info");
        abilityDic = new Dictionary<ClerkAbilityType, Text>();
        abilityNameDic = new Dictionary<ClerkAbilityType, Text>();
        Transform tf;
        // Each enum value's name is used as a child name under "info". Values with no matching
        // node are skipped, so abilityDic holds only the abilities the layout provides.
        foreach (ClerkAbilityType cat in System.Enum.GetValues(typeof(ClerkAbilityType)))
        {
            tf = info.Find(cat.ToString());
            if (tf != null)
            {
                abilityDic.Add(cat, tf.Find("txt_score").GetComponent<Text>());
                abilityNameDic.Add(cat, tf.Find("txt").GetComponent<Text>());
            }
        }

        info = transfrom.Find("duty");
        dutyDic = new Dictionary<ClerkDutyType, Text>();
        // The four duty labels are found by a numeric suffix, so "txt_duty" + 101 looks up the
        // child "txt_duty101".
        dutyDic.Add(ClerkDutyType.剁手节_收银, info.Find("txt_duty" + 101).GetComponent<Text>());
        dutyDic.Add(ClerkDutyType.剁手节_补货, info.Find("txt_duty" + 102).GetComponent<Text>());
        dutyDic.Add(ClerkDutyType.剁手节_安保, info.Find("txt_duty" + 103).GetComponent<Text>());
        dutyDic.Add(ClerkDutyType.剁手节_搞事, info.Find("txt_duty" + 104).GetComponent<Text>());

        txt = transfrom.Find("skills").Find("txt").GetComponent<Text>();
        txt_noSkill = transfrom.Find("skills").Find("txt_noSkill").GetComponent<Text>();
        skillUI = new CommonClerkSkillUI(transfrom.Find("skills").Find("content").gameObject);


        clerkList = new List<StoryFairOpponentClerkItemUI>();
        StoryFairOpponentClerkItemUI item;
        // There are exactly three clerk slots, clerk1 to clerk3. Their click listeners are added
        // once here rather than in AddListener, so they stay in place across show and hide.
        for (int i = 1; i <= 3; i++)
        {
            item = new StoryFairOpponentClerkItemUI(transfrom.Find("clerk" + i).gameObject);
            this.clerkList.Add(item);
            AddItemListener(item);
        }

        Transform CommonPageUI = transfrom.Find("CommonPageUI");
        txt_page = CommonPageUI.Find("txt_page").GetComponent<Text>();
        btn_nextPage = CommonPageUI.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = CommonPageUI.Find("btn_prePage").GetComponent<Button>();

        PanelTipsCon= GetComponentByChild<RectTransform>("PanelTipsCon");
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt.text = configMgr.gameTextDic["c_9"];
        txt_noSkill.text= configMgr.gameTextDic["c_8"];

        abilityNameDic[ClerkAbilityType.eloq].text = configMgr.gameTextDic["c_2"];
        abilityNameDic[ClerkAbilityType.cashier].text = configMgr.gameTextDic["c_3"];
        abilityNameDic[ClerkAbilityType.speed].text = configMgr.gameTextDic["c_7"];
        abilityNameDic[ClerkAbilityType.restock].text = configMgr.gameTextDic["c_4"];
        abilityNameDic[ClerkAbilityType.carry].text = configMgr.gameTextDic["c_10"];
        abilityNameDic[ClerkAbilityType.build].text = configMgr.gameTextDic["c_5"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // AddListener removes the handlers before adding them, so showing the panel more than once
        // does not register duplicates.
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        foreach (StoryFairOpponentClerkItemUI item in clerkList)
        {
            item.HideUI();
        }
        // Clearing the selection matters because SetSelectItem returns early when given the item
        // that is already selected. Without this, reselecting clerkList[0] later would not render.
        SetSelectItem(null);
        skillUI.SetSelectItem(null);
    }

    protected override void AddListener()
    {
        RemoveListener();        
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        skillUI.OnSelect.AddListener(OnSkillSelectHandle);
    }
    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
    }

    /// <summary>
    /// 下一页处理
    /// </summary>
    private void OnBtnNextPageClickHandle()
    {
        // Stops at the last opponent. For example, with 3 opponents at index 2 nothing happens.
        // SetCurrIndex also makes the button non-interactable at each end.
        if (this.currOppIndex < this.oppList.Count - 1)
        {
            this.SetCurrIndex(++currOppIndex);
        }
    }

    /// <summary>
    /// 上一页处理
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        if (this.currOppIndex > 0)
        {
            this.SetCurrIndex(--currOppIndex);
        }
    }

    public void SetData(StoryFairVO _sfVO)
    {
        this.sfVO = _sfVO;
        // Must run before any page click, since the handlers read oppList. SetCurrIndex(0) indexes
        // the list at once, so oppDic needs at least one key.
        this.oppList = new List<int>(sfVO.oppDic.Keys);
        SetCurrIndex(0);        
    }

    /// <summary>
    /// 设置当前显示的对手
    /// </summary>
    private void SetCurrIndex(int index)
    {
        this.currOppIndex = index;

        int oppID = oppList[currOppIndex];
        OpponentVO oppVO = ConfigManager.GetInstance().GetOpponentVO(oppID);
        this.txt_oppName.text = oppVO.name;

        List<FairClerkVO> clerkVOList = sfVO.GetOpponentClerk(oppID);
        // Each slot is shown before it gets data, because the slot's SetData uses the image that
        // its ShowUI fetches from the pool.
        for (int i = 0; i < clerkVOList.Count; i++)
        {
            StoryFairOpponentClerkItemUI item = this.clerkList[i];
            item.ShowUI();
            item.SetData(clerkVOList[i]);
        }

        //隐藏多余项
        for (int i = clerkVOList.Count; i < this.clerkList.Count; i++)
        {
            // Hiding a slot also clears its fcVO, so the click handler ignores that slot.
            clerkList[i].HideUI();
        }

        // Setting null first forces a re-render. If clerkList[0] was still selected from the
        // previous opponent, SetSelectItem(clerkList[0]) alone would return early and leave the
        // old clerk's data on screen.
        SetSelectItem(null);
        SetSelectItem(clerkList[0]);

        // With a single opponent both page buttons are hidden. Otherwise they are shown and
        // disabled only at the ends: with 3 opponents, index 0 disables prev and index 2 disables
        // next.
        if (oppList.Count > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            //设置按钮 翻页时设置
            if (this.currOppIndex <= 0)
            {
                this.btn_prePage.interactable = false;
            }
            if (this.currOppIndex >= oppList.Count - 1)
            {
                this.btn_nextPage.interactable = false;
            }
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        // The page text is 1-based: index 1 of 3 opponents shows "2/3".
        this.txt_page.text = ((this.currOppIndex + 1)) + "/" + oppList.Count;

    }

    private StoryFairOpponentClerkItemUI selectItem;
    //设置选择
    private void SetSelectItem(StoryFairOpponentClerkItemUI item)
    {
        // Selecting the current item again does nothing, so no deselect and no re-render happen.
        if (this.selectItem == item) return;
        if (this.selectItem != null)
            selectItem.SetSelect(false);

        this.selectItem = item;
        if (selectItem != null)
        {
            selectItem.SetSelect(true);
            //数据
            RenderClerkData(selectItem.fcVO);
        }
    }

    /// <summary>
    /// 设置左数据
    /// </summary>
    /// <param name="fcVO"></param>
    private void RenderClerkData(FairClerkVO fcVO)
    {
        this.txt_clerkName.text = "<color=#00ff00>"+ fcVO.name + "</color>";
        // Shows the skill list when the clerk has skills, and otherwise hides it and shows the
        // no-skill label instead.
        if (fcVO.skills.Count > 0)
        {
            skillUI.ShowUI();
            this.skillUI.SetData(fcVO.skills);
            txt_noSkill.gameObject.SetActive(false);
        }
        else
        {
            txt_noSkill.gameObject.SetActive(true);
            skillUI.HideUI();
        }
        
        //能力
        int ability;
        foreach (ClerkAbilityType cat in System.Enum.GetValues(typeof(ClerkAbilityType)))
        {
            // Only abilities that have a score label are rendered, and fcVO.ability must contain a
            // key for each of them.
            if (abilityDic.ContainsKey(cat))
            {
                ability = fcVO.ability[cat];
                abilityDic[cat].text = ClerkFormulaUtility.AddClerkScoreRankColor(ability, ability + "");
            }
        }
        // Each of the four duty labels shows the same text key whether or not the clerk has that
        // duty. Only the rich-text color changes: #ffcc00 when the duty is in fcVO.dutyList,
        // #aaaaaa when it is not.
        if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_收银))
        {
            dutyDic[ClerkDutyType.剁手节_收银].text = "<color=#ffcc00>"+ this.configMgr.gameTextDic["c_3"]+ "</color>";
        }
        else
        {
            dutyDic[ClerkDutyType.剁手节_收银].text = "<color=#aaaaaa>" + this.configMgr.gameTextDic["c_3"] + "</color>";
        }
        if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_补货))
        {
            dutyDic[ClerkDutyType.剁手节_补货].text = "<color=#ffcc00>" + this.configMgr.gameTextDic["c_4"] + "</color>";
        }
        else
        {
            dutyDic[ClerkDutyType.剁手节_补货].text = "<color=#aaaaaa>" + this.configMgr.gameTextDic["c_4"] + "</color>";
        }
        if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_安保))
        {
            dutyDic[ClerkDutyType.剁手节_安保].text = "<color=#ffcc00>" + this.configMgr.gameTextDic["c_21"] + "</color>";
        }
        else
        {
            dutyDic[ClerkDutyType.剁手节_安保].text = "<color=#aaaaaa>" + this.configMgr.gameTextDic["c_21"] + "</color>";
        }
        if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_搞事))
        {
            dutyDic[ClerkDutyType.剁手节_搞事].text = "<color=#ffcc00>" + this.configMgr.gameTextDic["c_22"] + "</color>";
        }
        else
        {
            dutyDic[ClerkDutyType.剁手节_搞事].text = "<color=#aaaaaa>" + this.configMgr.gameTextDic["c_22"] + "</color>";
        }
    }


    private void AddItemListener(StoryFairOpponentClerkItemUI item)
    {
        // The lambda captures its own slot. Clicks on a hidden slot, whose fcVO is null, are
        // ignored.
        item.btn.onClick.AddListener(delegate ()
        {
            if (item.fcVO != null)
            {
                SetSelectItem(item);
            }
        });
    }

    /// <summary>
    /// 技能选择处理
    /// </summary>
    /// <param name="e"></param>
    private void OnSkillSelectHandle(EventData e)
    {
        // The tips panel is shown only when a skill item is selected and has a cpVO. Any other
        // case hides it.
        ClerkSkillItemUI item = this.skillUI.GetSelectItem();
        if (item != null && item.cpVO != null)
        {
            SetPanelTipsActive(true);
        }
        else
        {
            SetPanelTipsActive(false);
        }
    }

    //设置技能提示面板激活
    protected void SetPanelTipsActive(bool boo)
    {
        PanelTipsClerkSkillsUI tipUI = PanelTipsClerkSkillsUI.Instance;
        if (boo)
        {
            tipUI.ShowUI();
            // The tips panel is one shared instance, so it is reparented into PanelTipsCon and
            // centered only when its parent is somewhere else.
            if (tipUI.parent != PanelTipsCon)
            {
                tipUI.SetParent(PanelTipsCon);
                tipUI.transfrom.anchoredPosition = Vector2.zero;
            }
            // Reads the selected skill item again. OnSkillSelectHandle passes true only after
            // checking that this item and its cpVO are non-null.
            tipUI.SetData(skillUI.GetSelectItem().cpVO);
        }
        else tipUI.HideUI();
    }

}


/// <summary>
/// One clerk slot: it holds a pooled ClerkImageUI while shown, the displayed FairClerkVO, and a
/// selection highlight.
/// </summary>
public class StoryFairOpponentClerkItemUI : BaseUI
{

    private Transform clerkCon;
    private ClerkImageUI clerkUI;
    private GameObject select;
    public Button btn;

    public FairClerkVO fcVO;

    public StoryFairOpponentClerkItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        clerkCon = transfrom.Find("ClerkImageUI");
        select = transfrom.Find("CommonSelect").gameObject;
        select.SetActive(false);
        // The slot's root Button is public so that StoryFairOpponentUI can attach the click
        // handler.
        btn = base.gameObject.GetComponent<Button>();
    }

    public override void ShowUI()
    {
        // Fetches a pooled image only when none is held, so calling ShowUI again keeps the
        // existing image until HideUI returns it.
        if (clerkUI == null)
        {
            clerkUI = ClerkImageUI.GetNewEntity();
            clerkUI.SetParent(clerkCon);
            clerkUI.transfrom.anchoredPosition = Vector2.zero;
            clerkUI.transfrom.localScale = Vector3.one;
        }
    }
    public override void HideUI()
    {
        if (clerkUI != null)
        {
            // Returns the image to the pool and drops the reference, so the next ShowUI fetches a
            // new one. Clearing fcVO marks the slot as empty for the click handler.
            UITools.RecoveryUIEntity(clerkUI);
            clerkUI = null;
        }
        fcVO = null;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_fcVO"></param>
    public void SetData(FairClerkVO _fcVO)
    {
        fcVO = _fcVO;
        // Requires ShowUI first, because clerkUI is null until then.
        clerkUI.SetData(fcVO);
        clerkUI.StopAnima();
    }

    /// <summary>
    /// 设置选择
    /// </summary>
    /// <param name="boo"></param>
    public void SetSelect(bool boo)
    {
        select.SetActive(boo);
    }
}
