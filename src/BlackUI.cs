/*
 * Drives a full-screen Image that fades between colors on the black-screen layer. The static
 * helpers show the UI through UIManager and then act on Instance. Fade stores start time, duration
 * and both colors, then starts a GameRunner. Each runner callback steps FadeFun until the target
 * color is reached, then fires OnFadeComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackUI : BaseUI
{
    /// <summary>
    /// Assigned only in InitUI; the static helpers read it right after asking UIManager to show the
    /// UI.
    /// </summary>
    private static BlackUI Instance;
    private static EventDispatcher<EventData> onFadeCompleteDispatcher;

    public const string UIName = "BlackUI";
    Image img;

    GameRunner runner;
    System.Action fun;
    float startTime, fadeTime;
    Color preColor, tarColor;

    public static void SetDefaultColor(Color co)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.SetBGColor(co);
    }

    public static void FadeIn(float t)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.Fade(t, Color.black);
    }

    public static void FadeOut(float t)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.Fade(t, Color.clear);
    }

    public static EventDispatcher<EventData> OnFadeComplete
    {
        get
        {
            if (onFadeCompleteDispatcher == null)
            {
                onFadeCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onFadeCompleteDispatcher;
        }
    }

    public BlackUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        img = gameObject.GetComponent<Image>();

        // Each callback runs the current step in fun, or stops the runner once fun has been
        // cleared, so a finished fade ends on the tick after completion.
        runner = new GameRunner(RunnerHandle, 0f, 0f);
        Instance = this;
    }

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
    public void SetBGColor(Color co)
    {
        img.color = co;
    }

    public void Fade(float t, Color co)
    {
        fadeTime = t;
        // Unscaled time keeps fades moving while Time.timeScale is 0.
        startTime = Time.unscaledTime;
        fun = FadeFun;
        // The fade starts from whatever color is showing, so a fade started midway continues
        // smoothly from there.
        preColor = img.color;
        tarColor = co;
        runner.Start();
    }

    private void FadeFun()
    {
        // Color.Lerp clamps its factor to 0..1, so once elapsed time reaches fadeTime the color
        // equals tarColor exactly and this branch runs on the next tick.
        if (img.color == tarColor)
        {
            fun = null;
            if (onFadeCompleteDispatcher != null)
            {
                onFadeCompleteDispatcher.Dispatcher(null);
            }
        }
        else
        {
            Color co = Color.Lerp(preColor, tarColor, (Time.unscaledTime - startTime) / fadeTime);
            img.color = co;
        }
    }
}
