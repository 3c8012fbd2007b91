/*
 * Pop-layer memorial panel for a clerk. It shows the clerk's image, grey and not animated, plays a
 * falling sound, and writes a line with the clerk's colour name. The button and its caption stay
 * hidden for 1.5 s of real time and then appear. Clicking the button hides the panel and then
 * notifies OnHide. The clerk image is taken from a pool in ShowUI and returned in HideUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowClerkDeadUI : BaseCustomUI
{
    public const string UIName = "ShowClerkDeadUI";

    private static ShowClerkDeadUI Instance;

    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_next;
    private Button btn;

    private static EventDispatcher<EventData> onHideDispatcher;

    private ClerkImageUI clerkUI;

    public ShowClerkDeadUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_1 = GetComponentByChild<Text>("txt_1");
        txt_2 = GetComponentByChild<Text>("txt_2");
        txt_3 = GetComponentByChild<Text>("txt_3");
        txt_4 = GetComponentByChild<Text>("txt_4");

        txt_next = GetComponentByChild<Text>("txt_next");
        btn = GetComponentByChild<Button>("btn");

        Instance = this;
    }

    public static void ShowShowClerkDeadUI(ClerkData clerkDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        // Must follow ShowUI, because RenderPanel uses clerkUI, which ShowUI creates.
        Instance.RenderPanel(clerkDA);
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();

        // Created only when missing and parented under img_frame, 30 units below its anchor.
        if(clerkUI == null)
        {
            clerkUI = ClerkImageUI.GetNewEntity();
            clerkUI.transfrom.SetParent(transfrom.Find("img_frame"));
            clerkUI.transfrom.localScale = Vector3.one;
            clerkUI.transfrom.anchoredPosition = new Vector2(0f, -30f);
        }

        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_falling");


        // Hidden on every show so the player cannot continue until ShowBtn reveals them.
        btn.gameObject.SetActive(false);
        txt_next.gameObject.SetActive(false);

        // Runs on the shared main runner, not on this panel.
        GameRunner.CurrMainRunner.StartCoroutine(ShowBtn());
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (clerkUI != null)
        {
            UITools.RecoveryUIEntity(clerkUI);
            clerkUI = null;
        }
    }

    protected override void AddListener()
    {
        RemoveListener();

        btn.onClick.AddListener(OnBtnClickHnadle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHnadle);
    }

    private void OnBtnClickHnadle()
    {
        // The panel is hidden first, and listeners are notified afterwards.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

        if(onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher();
        }
    }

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

    private void RenderPanel(ClerkData da)
    {
        clerkUI.SetData(da);
        clerkUI.StopAnima();
        // Stopping the animation and applying the grey material after SetData leaves the portrait
        // as a still grey image.
        clerkUI.SetGrayMat();
        txt_4.text = "让我们永远缅怀 " + da.ColorName;
    }

    private IEnumerator ShowBtn()
    {
        // Real-time wait, so the 1.5 s delay holds even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1.5f);
        btn.gameObject.SetActive(true);
        txt_next.gameObject.SetActive(true);
    }
}
