/*
 * Shows a mid-journey event popup with the event dialog, the team's money and bag count, and
 * option slots built from the event's configured options, some of them included by chance. Opening
 * pauses the game, plays a ring and then, after a real-time delay, the event music. A first click
 * on an option selects it, and a second click runs it through StationManager, after which its
 * effects run one by one and their texts are appended to the result dialog. Only once all effects
 * finish does the dialog button get a handler that closes the panel and notifies OnConfirm
 * listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 漫游中途事件UI
/// </summary>
public class StationReportCheckPointUI : BaseCustomUI {


    /// <summary>
    /// Set in InitUI; the static show method reaches the panel through it.
    /// </summary>
    private static StationReportCheckPointUI Instance;

    /// <summary>
    /// Created lazily by OnConfirm; the close handler dispatches only when it exists.
    /// </summary>
    private static EventDispatcher<EventData> onConfirmDispatcher;

    /// <summary>
    /// Shows through UIManager on the pop layer, then fills in the event; this needs InitUI to have
    /// set Instance by then.
    /// </summary>
    public static void ShowStationReportCheckPointUI(StationEventInfoVO seiVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(seiVO);
    }

    public static EventDispatcher<EventData> OnConfirm
    {
        get {
            if(onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }

    public const string UIName = "StationReportCheckPointUI";

    /// <summary>
    /// 标题
    /// </summary>    
    Text txt_title;

    Text txt_content;

    /// <summary>
    /// 选项容器
    /// </summary>
    RectTransform optionCon;

    /// <summary>
    /// 显示与隐藏
    /// </summary>
    Animator dialogConAnima;

    /// <summary>
    /// Dialog button whose click handler is attached only once effect results are shown, and
    /// removed by RemoveListener.
    /// </summary>
    Button btn;

    /// <summary>
    /// 货币
    /// </summary>
    Text txt_money;

    /// <summary>
    /// 携带数量
    /// </summary>
    Text txt_bagCount;

    Button btn_skip;

    /// <summary>
    /// Animator on the panel root; ShowUI plays the show clip and the skip button plays a second
    /// clip.
    /// </summary>
    Animator animator;

    /// <summary>
    /// 当前站点事件
    /// </summary>
    StationEventInfoVO seiVO;

    /// <summary>
    /// 选中对象
    /// </summary>
    StationReportCheckPointOptionItemUI selectItem;

    /// <summary>
    /// Option slots reused by index; extra slots are hidden rather than removed.
    /// </summary>
    List<StationReportCheckPointOptionItemUI> itemList;

    public StationReportCheckPointUI(GameObject _assets) : base(_assets)
    {
                    
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform trans = GetComponentByChild<RectTransform>("Panel");
        txt_title = trans.Find("txt_title").GetComponent<Text>();
        optionCon = UIUtility.GetComponentByChild<RectTransform>(trans, "optionCon");
        trans = UIUtility.GetComponentByChild<RectTransform>(trans, "dialogCon");
        dialogConAnima = trans.gameObject.GetComponent<Animator>();
        txt_content = UIUtility.GetComponentByChild<Text>(trans, "txt_content");
        btn = UIUtility.GetComponentByChild<Button>(trans, "btn");
        Transform infoCon = transfrom.Find("Panel").Find("infoCon");
        txt_money = infoCon.Find("txt_money").GetComponentInChildren<Text>();
        txt_bagCount = infoCon.Find("txt_bagCount").GetComponentInChildren<Text>();
        btn_skip = GetComponentByChild<Button>("btn_skip");
        animator = gameObject.GetComponent<Animator>();
        itemList = new List<StationReportCheckPointOptionItemUI>();
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["21_32"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();        
        //切背景音乐
        BaseSingle<MusicManager>.GetInstance().StopFadeBacksound();
        // With the background sound stopped, plays the ring, then starts the event music from a
        // coroutine after 2.5 real seconds.
        BaseSingle<MusicManager>.GetInstance().PlaySoundEffect("sfx_phoneRing", 3f, false);
        GameRunner.CurrMainRunner.StartCoroutine(PlayBGM());

        EventData evenData = new EventData("PAUSE_GAME");
        evenData.SetParameter("ui", this);
        evenData.Send();
        evenData.CleanUp();
        animator.Play("ani_showRepotPanel");
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        SetSelectItem(null);
        // Stops the event music and returns to the store music before the game resumes.
        BaseSingle<MusicManager>.GetInstance().StopBacksound("bgm_06_stationOptionsAndAllEventTheme");
        BaseSingle<SceneManager>.GetInstance().PlayStoreBGM();

        EventData evenData = new EventData("PLAY_GAME");
        evenData.SetParameter("ui", this);
        evenData.Send();
        evenData.CleanUp();

    }

    IEnumerator PlayBGM()
    {
        // WaitForSecondsRealtime is not scaled by Time.timeScale, so the delay runs on real time
        // even when the scale is 0.
        yield return new WaitForSecondsRealtime(2.5f);
        BaseSingle<MusicManager>.GetInstance().PlayFadeBacksound("bgm_06_stationOptionsAndAllEventTheme", true);
    }

    protected override void AddListener()
    {
        // Only the skip button is wired here; the dialog button gets its handler later in
        // ExecuteEffect.
        RemoveListener();
        btn_skip.onClick.AddListener(OnBtnSkipClickHandle);   
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHanddle);
        btn_skip.onClick.RemoveListener(OnBtnSkipClickHandle);
    }

    void OnBtnSkipClickHandle()
    {
        animator.Play("ani_showRepotPanel2");
    }

    void OnBtnClickHanddle()
    {
        // Hides first, which resumes the game and restores store music, then notifies listeners
        // with null data.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// Money and bag count are shown here and refreshed again once the option's effects finish.
    /// </summary>
    void SetData(StationEventInfoVO _seiVO)
    {
        seiVO = _seiVO;
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        TeamtravelData ttDA = gm.GameStation.travelDA;
        //dialog
        txt_content.text = seiVO.eventDialog;
        //info
        txt_money.text = ttDA.Money.ToString();
        txt_bagCount.text = ttDA.bagItemList.Count + "/" + ttDA.BagCount;
        dialogConAnima.Play("ani_showResaultOnCheckPoint2");
        //item
        List <StationEventOptionInfoVO> list = GetStationEventOptionInfoList();
        int index = 0;
        ClerkData cDA;
        // Option type 1 gives one slot for a chosen clerk, type 2 gives one slot for the leader
        // plus one for each member, and other types get no slot.
        foreach (StationEventOptionInfoVO item in list)
        {
            if(item.optionType == 1)
            {
                StationReportCheckPointOptionItemUI itemUI = GetItem(index);
                itemUI.SetEnable(true);
                itemUI.ShowUI();
                // For ability-limited options the luck ability uses the leader and other abilities
                // use the member returned by TryGetTeamTopAbilityMember; all other conditions use
                // the leader.
                if(item.optionConditionType == OptionConditionType.能力限定)
                {
                    ClerkAbilityType type = item.GetOptionConditionType3AbilityType();
                    if(type==ClerkAbilityType.luck)
                    {
                        cDA = ttDA.GetLeaderData();
                    }else
                    {
                        ttDA.TryGetTeamTopAbilityMember(type, out cDA);
                    }                    
                }           
                else
                {
                    cDA = ttDA.GetLeaderData();
                }
                // The last argument marks whether the slot's clerk is the leader.
                itemUI.SetData(ttDA, item, cDA, cDA.id == ttDA.leaderId);
                itemUI.SetSelect(false);
                index++;
            }
            else if(item.optionType == 2)
            {
                cDA = ttDA.GetLeaderData();
                StationReportCheckPointOptionItemUI itemUI = GetItem(index);
                itemUI.SetEnable(true);
                itemUI.ShowUI();
                itemUI.SetData(ttDA, item, cDA, cDA.id == ttDA.leaderId);
                itemUI.SetSelect(false);
                index++;
                foreach (int id in ttDA.MemberList)
                {
                    itemUI = GetItem(index);
                    itemUI.SetEnable(true);
                    itemUI.ShowUI();
                    cDA = gm.GetClerk(id);
                    itemUI.SetData(ttDA, item, cDA, cDA.id == ttDA.leaderId);
                    itemUI.SetSelect(false);
                    index++;
                }
            }
        }

        for (int i = index; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }

        // Each event starts with nothing selected.
        SetSelectItem(null);
    }

    void AddItemClickListener(StationReportCheckPointOptionItemUI item)
    {
        item.OnClick.AddListener((EventData e) => {
            SetSelectItem(item);            
        });
    }

    /// <summary>
    /// 设置当前选中对象
    /// </summary>
    /// <param name="item"></param>
    void SetSelectItem(StationReportCheckPointOptionItemUI item)
    {
        // A click on the selected slot runs its option and disables every slot so no second option
        // runs; a click on another slot moves the selection. Passing null with nothing selected
        // does nothing.
        if (item == selectItem)
        {
            //如果是自己，则执行操作
            if (item!=null)
            {
                StationEventOptionInfoVO seoiVO = item.seoiVO;             
                ExecuteOption(seoiVO,item.clerkDA);
                foreach (var op in itemList)
                {
                    op.SetEnable(false);
                }
            }
        }
        else
        {
            //设置前一个为false
            if (selectItem != null)
            {
                selectItem.SetSelect(false);
            }
            selectItem = item;
            //设置当前为true
            if (selectItem != null)
            {
                selectItem.SetSelect(true);
            }
        }
    }

    void ExecuteOption(StationEventOptionInfoVO seoiVO, ClerkData clerkDA)
    {
        // StationManager decides the outcome and calls back, and "[clerkName]" in the chosen
        // dialog is replaced by the clerk's ColorName.
        BaseSingle<StationManager>.GetInstance().ExecuteEventOption(seoiVO, (obj) =>
        {
            List<BaseEffectData> effList;
            string resultDailog = "";
            if (obj == ResultType.Success)
            {
                resultDailog = seoiVO.successDialog.Replace("[clerkName]", clerkDA.ColorName);
              
                // The result list is copied because ExecuteEffect removes from it as it goes.
                effList = new List<BaseEffectData>(seoiVO.successResult);
            }
            else {
                resultDailog = seoiVO.failDialog.Replace("[clerkName]", clerkDA.ColorName);
               effList = new List<BaseEffectData>(seoiVO.failResult);
                
            }
            //呈现效果
            ExecuteEffect(effList, resultDailog,clerkDA);
        });
    }

    void ExecuteEffect(List<BaseEffectData> effList, string resultDailog, ClerkData clerkDA)
    {
        // Runs effects one at a time, and each callback appends its text, when not empty, on a new
        // line indented by two U+3000 spaces, then recurses on the rest. When none remain, it
        // shows the full result, plays the result animation, enables the dialog button and
        // refreshes money and bag count.
        if (effList.Count > 0)
        {
            BaseEffectData effData = effList[0];
            effList.RemoveAt(0);
            (effData.effectValue as StationEventEffectValueData).ExecuteEffect(clerkDA, (string str) =>
            {
                if (str != "")
                {
                    resultDailog = resultDailog + "\n\u3000\u3000" + str;
                }
                ExecuteEffect(effList, resultDailog, clerkDA);
            });
        }
        else
        {
            txt_content.text = resultDailog;
            dialogConAnima.speed = 1.0f;
            dialogConAnima.Play("ani_showResaultOnCheckPoint");
            btn.onClick.AddListener(OnBtnClickHanddle);

            TeamtravelData ttDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
            txt_money.text = ttDA.Money.ToString();
            txt_bagCount.text = ttDA.bagItemList.Count + "/" + ttDA.BagCount;
        }
    }

    /// <summary>
    /// 获取UI对象
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    StationReportCheckPointOptionItemUI GetItem(int index)
    {
        StationReportCheckPointOptionItemUI itemUI;
        if (index < itemList.Count)
        {
            itemUI = itemList[index];
        }
        else
        {
            itemUI = StationReportCheckPointOptionItemUI.GetNewEntity();
            itemUI.SetParent(optionCon);
            AddItemClickListener(itemUI);
            itemList.Add(itemUI);
        }
        return itemUI;
    }


    /// <summary>
    /// 从StationEventInfoVO中获取随机到的StationEventOptionInfoVO集合
    /// </summary>
    /// <returns></returns>
    List<StationEventOptionInfoVO> GetStationEventOptionInfoList()
    {
        List<StationEventOptionInfoVO> eoList = new List<StationEventOptionInfoVO>();
        Dictionary<StationEventOptionInfoVO, int> weightDic = new Dictionary<StationEventOptionInfoVO, int>();
        List<StationEventOptionInfoVO> eventOptionList = BaseSingle< ConfigManager>.GetInstance().GetStationEventOptionInfoListWithEvent(seiVO.id);
        int num;
        int totalWeight = 0;
        foreach (var item in eventOptionList)
        {
            // General and ability-limited options are always kept, and weighted ones are collected
            // with their weights so exactly one of them is picked below.
            switch (item.optionConditionType)
            {
                case OptionConditionType.一般:
                case OptionConditionType.能力限定:
                        eoList.Add(item);
                    break;
                case OptionConditionType.独立随机:
                    // The content is a percent chance: Random.Range(0, 100) returns 0 to 99, so
                    // content 30 keeps the option on 30 of the 100 possible rolls.
                    num = int.Parse(item.optionConditionContent);
                    if (Random.Range(0, 100) < num)
                    {
                        eoList.Add(item);
                    }
                    break;
                case OptionConditionType.权重随机:
                    num = int.Parse(item.optionConditionContent);
                    totalWeight += num;
                    weightDic.Add(item, num);
                    break;
            }
        }

        //权重随机显示选项
        if (weightDic.Count > 0)
        {
            //抽取一个结果
            num = Random.Range(0, totalWeight);
            // The roll runs from 0 to totalWeight minus one, and weights are subtracted until the
            // roll falls inside one. With weights 2, 3, 5, a roll of 4 passes the first (4 ≥ 2,
            // leaving 2) and lands in the second (2 < 3), and the pick goes to the front of the
            // list.
            foreach (StationEventOptionInfoVO soi in weightDic.Keys)
            {
                if (num < weightDic[soi])
                {
                    eoList.Insert(0, soi);
                    break;
                }
                else
                {
                    num -= weightDic[soi];
                }
            }
        }
        return eoList;
    }

}
