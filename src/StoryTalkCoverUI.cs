/*
 * Slides a top and a bottom mask in and out to frame story talk. FadeIn shows the UI on the
 * black-screen layer and moves the masks out to plus or minus posY. FadeOut moves them back to
 * zero and then hides the UI. Both set fun and start a GameRunner, whose tick calls fun until it
 * is cleared and then stops the runner. OnComplete fires when either direction finishes. The skip
 * button appears only after a fade-in completes, and it sends SKIP_STORY_TALK through eventMgr.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoryTalkCoverUI : BaseCustomUI
{
    private static StoryTalkCoverUI Instance;

    public static void FadeIn()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        // The skip button stays hidden while the masks move.
        Instance.btn_skip.gameObject.SetActive(false);
        Instance.fun = Instance._FadeIn;
        Instance.runner.Start();
    }

    /// <summary>
    /// FadeOut does not show the UI, so it assumes the panel is already open from an earlier
    /// FadeIn.
    /// </summary>
    public static void FadeOut()
    {
        Instance.btn_skip.gameObject.SetActive(false);
        Instance.fun = Instance._FadeOut;
        Instance.runner.Start();
    }

    public const string UIName = "StoryTalkCoverUI";
    private static EventDispatcher<EventData> onCompleteDispatcher;

    private RectTransform maskTop;
    private RectTransform maskBottom;
    private Button btn_skip;

    private GameRunner runner;
    private Action fun;
    private float posY;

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

    public StoryTalkCoverUI(GameObject _assets) : base(_assets)
    {
    }
    #region 重写

    protected override void InitUI()
    {
        base.InitUI();
        maskTop = GetComponentByChild<RectTransform>("maskTop");
        maskBottom = GetComponentByChild<RectTransform>("maskBottom");
        // posY is read once from the top mask's starting height and is the distance each mask
        // travels when fading in.
        posY = maskTop.sizeDelta.y;
        btn_skip = transfrom.Find("btn_skip").GetComponent<Button>();
        // The skip button only raises an event and leaves the masks alone.
        btn_skip.onClick.AddListener(() => { eventMgr.Send("SKIP_STORY_TALK"); });
        runner = new GameRunner(RunnerHandle, 0, 0);
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        btn_skip.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_53"];
    }
    #endregion
    #region 逻辑处理
    /// <summary>
    /// t is ignored. The step methods use Time.unscaledDeltaTime, so the masks keep moving while
    /// timeScale is 0. The first tick after fun is cleared stops the runner.
    /// </summary>
    private void RunnerHandle(float t)
    {
        if (fun != null)
        {
            fun();
        }
        else
        {
            runner.Stop();
        }
    }

    private void _FadeOut()
    {
        Vector2 v2 = maskTop.anchoredPosition;
        if (v2.y < 0)
        {
            // Masks move 400 units per second. At 60 fps that is about 6.7 per frame, so a top
            // mask at -200 reaches 0 in half a second.
            v2.y += Time.unscaledDeltaTime * 400;
            // Clamping to exactly 0 lets the exact equality check below succeed.
            if (v2.y > 0)
            {
                v2.y = 0;
            }
            maskTop.anchoredPosition = v2;
        }

        v2 = maskBottom.anchoredPosition;
        if (v2.y > 0)
        {
            v2.y -= Time.unscaledDeltaTime * 400;
            if (v2.y < 0)
            {
                v2.y = 0;
            }
            maskBottom.anchoredPosition = v2;
        }

        if (maskTop.anchoredPosition.y == 0 && maskBottom.anchoredPosition.y == 0)
        {
            // fun is cleared first, so the next tick stops the runner. Listeners are notified
            // before the UI hides.
            fun = null;
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }

    private void _FadeIn()
    {
        Vector2 v2 = maskTop.anchoredPosition;
        // Fading in moves the top mask down to -posY and the bottom mask up to posY. With posY
        // 120, the top goes from 0 to -120.
        if (v2.y > -posY)
        {
            v2.y -= Time.unscaledDeltaTime * 400;
            if (v2.y < -posY)
            {
                v2.y = -posY;
            }
            maskTop.anchoredPosition = v2;
        }

        v2 = maskBottom.anchoredPosition;
        if (v2.y < posY)
        {
            v2.y += Time.unscaledDeltaTime * 400;
            if (v2.y > posY)
            {
                v2.y = posY;
            }
            maskBottom.anchoredPosition = v2;
        }

        // Clamping to the exact limits above keeps this equality test reachable.
        if (maskTop.anchoredPosition.y == -posY && maskBottom.anchoredPosition.y == posY)
        {
            fun = null;
            // The UI stays visible after fade-in, and only now can the player skip.
            Instance.btn_skip.gameObject.SetActive(true);
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
        }
    }
    #endregion
}
