/*
 * Shows a success popup on the pop layer that names the clerk holding the ClerkJobType.首席公关官 post,
 * with a talk bubble and a confirm button. ShowUI takes a ClerkImageUI entity into clerkCon, fills
 * it and the content text, plays a sound and sends PAUSE_GAME. HideUI gives the entity back,
 * unhooks the button and sends PLAY_GAME. Confirming asks UIManager to hide the panel and then
 * fires the static OnComplete dispatcher.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowFindVisitorSuccessUI : BaseCustomUI
{
    /// <summary>
    /// Created on the first read of OnComplete. The confirm handler reads this field directly, so
    /// with no subscriber nothing is allocated or dispatched.
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public const string UIName = "ShowFindVisitorSuccessUI";

    private Text txt_title;
    private TalkUI talkUI;
    private Button btn_confirm;
    private Text txt_content;
    private Transform clerkCon;
    private ClerkImageUI clerkUI;

    public static void ShowShowFindVisitorSuccessUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    public ShowFindVisitorSuccessUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        // panel is reused as a cursor. The title, talk bubble, button and clerk container are read
        // from "panel" first, then it moves down through pnl_content and ani_mask to reach
        // txt_content.
        var panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        talkUI = new TalkUI(panel.Find("TalkUI").gameObject);
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        clerkCon = panel.Find("clerkCon");
        panel = panel.GetComponentByChild<RectTransform>("pnl_content");
        panel = panel.GetComponentByChild<RectTransform>("ani_mask");
        txt_content = panel.GetComponentByChild<Text>("txt_content");
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["20_22"];
        talkUI.SetTalkString(configMgr.gameTextDic["20_23"]);
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // Scale and position are reset after parenting so the image sits at clerkCon's anchor at
        // unit scale, whatever state the entity had before.
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.SetParent(clerkCon);
        clerkUI.transfrom.localScale = Vector3.one;
        clerkUI.transfrom.anchoredPosition = Vector2.zero;

        AddListener();
        // RenderPanel calls clerkUI.SetData, so it must run after the entity is created above.
        RenderPanel();
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_bingo");

        var data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();

        UITools.RecoveryUIEntity(clerkUI);
        clerkUI = null;

        RemoveListener();

        var data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering the handler twice, since
        // UnityEvent.AddListener does not skip duplicates.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel()
    {
        ClerkData mgrCda;
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席公关官, out mgrCda);

        clerkUI.SetData(mgrCda);

        // The "[name]" placeholder in text 20_24 is replaced by the clerk's ColorName.
        var str = configMgr.gameTextDic["20_24"].Replace("[name]", mgrCda.ColorName);

        txt_content.text = str;
    }
}
