/*
 * Shows the player's fair result: the sales rank with a medal for the top three, one or two clerk
 * portraits, a summary line and the list of rewards for that rank. Data comes from FairManager's
 * store entry for the player, and the reward table comes from GameManager.GameFair. While the
 * reward text is being built, each reward is also granted, either as a store product or as
 * currency. ShowUI sets up two pooled portraits, hooks the confirm button, renders the panel and
 * sends PAUSE_GAME. HideUI recovers both portraits, unhooks the button and sends PLAY_GAME. The
 * confirm handler plays the click sound and fires OnComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ShowFairResultUI.cs
/// 面板-展示见面会结果
/// (ref: uiPrefab: ShowFairResultUI.prefab)
/// </summary>
public class ShowFairResultUI : BaseCustomUI
{
    /// <summary>
    /// 面板显示完毕监听器
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    //===========================================

    /// <summary>
    /// UI名称
    /// </summary>
    public const string UIName = "ShowFairResultUI";

    /// <summary>
    /// 确认按钮
    /// </summary>
    private Button btn_confirm;

    /// <summary>
    /// 员工面板1容器
    /// </summary>
    private Transform clerkCon1;

    /// <summary>
    /// 员工头像预设1
    /// </summary>
    private ClerkImageUI clerk1;

    /// <summary>
    /// 员工面板2容器
    /// </summary>
    private Transform clerkCon2;

    /// <summary>
    /// 员工头像预设2
    /// </summary>
    private ClerkImageUI clerk2;

    /// <summary>
    /// 排名图片
    /// </summary>
    private Image icon_rank;

    /// <summary>
    /// 排名文本
    /// </summary>
    private Text txt_rank;

    /// <summary>
    /// 内容文本
    /// </summary>
    private Text txt_content;

    /// <summary>
    /// 奖励内容文本
    /// </summary>
    private Text txt_rewardContent;

    /// <summary>
    /// 标题文本
    /// </summary>
    private Text txt_title;

    /// <summary>
    /// 获得了以下见面会奖励
    /// </summary>
    private Text txt_1;

    //===========================================

    /// <summary>
    /// 显示本界面
    /// </summary>
    public static void ShowShowFairResultUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    /// <summary>
    /// 面板显示完毕派发事件
    /// </summary>
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            // The dispatcher is static and lazily created, so it is shared by all showings. The
            // confirm handler fires it only after some caller has read this property.
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public ShowFairResultUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        RectTransform pnl_content = panel.GetComponentByChild<RectTransform>("pnl_content");
        txt_1 = pnl_content.Find("txt").GetComponent<Text>();
        txt_rewardContent = pnl_content.GetComponentByChild<Text>("txt_rewardContent");
        // The clerk slots, the summary text and the medal item sit under img_bg, while the reward
        // text sits under pnl_content.
        RectTransform img_bg = panel.GetComponentByChild<RectTransform>("img_bg");
        clerkCon1 = img_bg.Find("ClerkImageUI1");
        clerkCon2 = img_bg.Find("ClerkImageUI2");
        txt_content = img_bg.GetComponentByChild<Text>("txt_content");
        RectTransform item = img_bg.GetComponentByChild<RectTransform>("MedalItemUI");
        icon_rank = item.GetComponentByChild<Image>("icon_rank");
        txt_rank = item.GetComponentByChild<Text>("txt_rank");
    }

    /// <summary>
    /// 初始化文字
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["20_14"];
        txt_1.text = configMgr.gameTextDic["20_15"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    /// <summary>
    /// 显示本界面
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        // Two portraits are taken from the pool on every showing, and HideUI recovers both and
        // nulls the fields.
        clerk1 = ClerkImageUI.GetNewEntity();
        clerk1.SetParent(clerkCon1);
        clerk1.transfrom.localScale = Vector3.one;
        clerk1.transfrom.anchoredPosition = Vector2.zero;
        clerk2 = ClerkImageUI.GetNewEntity();
        clerk2.SetParent(clerkCon2);
        clerk2.transfrom.localScale = Vector3.one;
        clerk2.transfrom.anchoredPosition = Vector2.zero;
        AddListener();
        // RenderPanel needs both portraits to exist. It also grants the rank's rewards, so each
        // call to ShowUI grants them once more.
        RenderPanel();
        //播放结束音效
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done2");
        EventData data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    /// <summary>
    /// 隐藏本界面
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        UITools.RecoveryUIEntity(clerk1);
        clerk1 = null;
        UITools.RecoveryUIEntity(clerk2);
        clerk2 = null;
        RemoveListener();
        EventData data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    /// <summary>
    /// 监听事件
    /// </summary>
    protected override void AddListener()
    {
        // Removing first keeps exactly one click handler registered, even after repeated
        // AddListener calls.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 移除监听事件
    /// </summary>
    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 按下按钮
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        //派发完成事件
        if (onCompleteDispatcher != null) {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// 面板显示
    /// </summary>
    private void RenderPanel()
    {
        FairStoreEntityData mgrCDA = BaseSingle<FairManager>.GetInstance().GetMyFairStoreData();

        // The medal item is turned on again on every render, because the default branch below may
        // have hidden it during an earlier showing.
        txt_rank.transform.parent.gameObject.SetActive(true);
        txt_rank.text = mgrCDA.sellRank + "";

        // Ranks 1, 2 and 3 load medal_1, medal_2 and medal_3 from Resources. Any other rank, for
        // example 4 or 0, hides the whole medal item, including the rank text set above.
        switch (mgrCDA.sellRank) {
            case 1: icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_1"); break;
            case 2: icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_2"); break;
            case 3: icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_3"); break;
            default: txt_rank.transform.parent.gameObject.SetActive(false); break;
        }

        // clerkList must contain at least one clerk, because index 0 is read without a check.
        clerk1.SetData(mgrCDA.clerkList[0]);

        // The second portrait is shown only when there are two or more clerks. With exactly one
        // clerk, clerk2 is hidden.
        if (mgrCDA.clerkList.Count > 1) {
            clerk2.ShowUI();
            clerk2.SetData(mgrCDA.clerkList[1]);
        } else {
            clerk2.HideUI();
        }

        // For example, with sellRank 2 and sellCount 150, text 20_16 gets "2" in place of [rank]
        // and "150" in place of [value].
        txt_content.text = configMgr.gameTextDic["20_16"].Replace("[rank]", mgrCDA.sellRank + "").Replace("[value]", mgrCDA.sellCount + "");

        // One product record is created per render and passed to AddItemReward for every item
        // reward in the loop.
        StoreProductData _spd = new StoreProductData();
        GameManager _gm = BaseSingle<GameManager>.GetInstance();
        // The table for this rank uses reward type numbers written as strings for keys. Each value
        // is an item ID for item types, or an amount for the two currency types.
        Dictionary<string, int> dic = _gm.GameFair.GetFairReward(mgrCDA.sellRank);
        string str = "";
        foreach (string key in dic.Keys) {
            // int.Parse throws on a non-numeric key. A parsed type that matches no case below adds
            // no line and grants nothing.
            FairRewardType type = (FairRewardType)int.Parse(key);
            switch (type) {
                case FairRewardType.设施:
                    // An item reward adds one line with the configured colored name and grants one
                    // unit of that product.
                    str = str + BaseSingle<ConfigManager>.GetInstance().GetCaseVO(dic[key]).ColorName + "\n";
                    AddItemReward(_spd, StoreProductType.设施case, dic[key]);
                    break;
                case FairRewardType.主题:
                    str = str + BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(dic[key]).name + "\n";
                    AddItemReward(_spd, StoreProductType.主题企划书theme, dic[key]);
                    break;
                case FairRewardType.财务卡:
                    str = str + BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(dic[key]).name + "\n";
                    AddItemReward(_spd, StoreProductType.财务卡financeCard, dic[key]);
                    break;
                case FairRewardType.金钱:
                    // A currency reward shows the c_40 label, a plus sign and the amount; for
                    // example, 500 gives "<label>+500". The amount goes straight to the store
                    // currency, not through a product record.
                    str = str + configMgr.gameTextDic["c_40"] + "+" + dic[key] + "\n";
                    _gm.AddStoreCurrency(StoreCurrencyType.金钱, dic[key]);
                    break;
                case FairRewardType.铜币:
                    str = str + configMgr.gameTextDic["c_41"] + "+" + dic[key] + "\n";
                    // Copper coins work the same way as money, with label c_41 and the copper
                    // currency.
                    _gm.AddStoreCurrency(StoreCurrencyType.铜钱, dic[key]);
                    break;
                case FairRewardType.图纸:
                    str = str + BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintVO(dic[key]).ColorName + "\n";
                    AddItemReward(_spd, StoreProductType.设计图blueprint, dic[key]);
                    break;
                case FairRewardType.教材:
                    str = str + BaseSingle<ConfigManager>.GetInstance().GetTextbookVO(dic[key]).ColorName + "\n";
                    AddItemReward(_spd, StoreProductType.教材textbook, dic[key]);
                    break;
            }
        }
        // If the reward table is empty, the reward text is set to an empty string.
        txt_rewardContent.text = str;
    }

    /// <summary>An item reward: the reused record takes its type and ID with a count of 1, and is added.</summary>
    private void AddItemReward(StoreProductData _spd, StoreProductType type, int id)
    {
        _spd.type = type;
        _spd.productID = id;
        _spd.count = 1;
        // Each call overwrites type, productID and count on the shared record before handing it to
        // GameManager.
        BaseSingle<GameManager>.GetInstance().AddStoreProductAndShowTip(_spd);
    }
}
