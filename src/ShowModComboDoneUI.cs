/*
 * Shows a timed popup for a completed prop combo, with an optional clerk image and the icons of
 * the combo's two props, and closes itself after about seven seconds of unscaled time. ShowUI
 * takes a ClerkImageUI entity into the ClerkImageUI container, plays a processing sound and starts
 * a coroutine that plays a second sound three real seconds later. The entry point then calls
 * RenderPanel, which needs that entity, sets the icons and starts the countdown runner; when it
 * expires, OnComplete fires before the panel hides. HideUI returns the clerk entity, stops the
 * runner and clears the OnComplete listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowModComboDoneUI : BaseCustomUI
{

    private static ShowModComboDoneUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public const string UIName = "ShowModComboDoneUI";

    private Text txt;

    private Transform clerkCon;
    private ClerkImageUI clerkUI;

    /// <summary>
    /// 备选道具连招
    /// </summary>
    private List<Image> iconList;
    private Image img_iocn1;
    private Image img_iocn2;

    private GameRunner runner;

    private float time;

    public static void ShowShowModComboDoneUI(ClerkData mgrCDA, PropsComboVO pcVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(mgrCDA, pcVO);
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

    public ShowModComboDoneUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        var panel = GetComponentByChild<RectTransform>("Done");

        txt = panel.Find("txt").GetComponent<Text>();
        clerkCon = panel.Find("ClerkImageUI");

        // Filled with the img_icon of prop1 and then prop2, so indexes 0 and 1 match the combo's
        // first and second prop ids.
        iconList = new List<Image>();

        var rect = panel.GetComponentByChild<RectTransform>("prop1");
        iconList.Add(rect.GetComponentByChild<Image>("img_icon"));

        rect = panel.GetComponentByChild<RectTransform>("prop2");
        iconList.Add(rect.GetComponentByChild<Image>("img_icon"));

        runner = new GameRunner(RunnerHandle, 0f, 0f);

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt.text = configMgr.gameTextDic["20_30"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.SetParent(clerkCon);
        clerkUI.transfrom.localScale = Vector3.one;
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_processing");

        // WaitForSecondsRealtime keeps the three-second delay independent of the game's time
        // scale.
        GameRunner.CurrMainRunner.StartCoroutine(PlayerSFX());
    }

    public override void HideUI()
    {
        base.HideUI();

        UITools.RecoveryUIEntity(clerkUI);
        clerkUI = null;

        runner.Stop();

        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.RemoveAllListener();
        }
    }

    private IEnumerator PlayerSFX()
    {
        yield return new WaitForSecondsRealtime(3f);

        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_bingo");
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    private void RenderPanel(ClerkData mgrCDA, PropsComboVO pcVO)
    {
        // A null clerk hides the clerk image instead of filling it, so a combo can be shown with
        // no clerk.
        if (mgrCDA == null)
        {
            clerkUI.HideUI();
        }
        else
        {
            clerkUI.ShowUI();
            clerkUI.SetData(mgrCDA);
        }

        //刷新图片
        PropsVO pVO;
        for (int i = 0; i < iconList.Count; i++)
        {
            // Each icon slot reads the same index of comboIDList, so that list needs at least as
            // many entries as iconList has, which is two.
            pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(pcVO.comboIDList[i]);
            iconList[i].sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
            iconList[i].SetNativeSize();
        }

        time = 7;
        runner.Start();
    }

    private void RunnerHandle(float t)
    {
        time -= Time.unscaledDeltaTime;

        if (time <= 0)
        {
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }

            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
