/*
 * Plays a full-screen banner on the pop layer: a background bar grows to 200 units high while a
 * title slides in from the left, holds, then slides right as the bar collapses, and finally fires
 * OnComplete. ShowReady runs this with "Ready" changing to "GO!", and ShowString runs it with any
 * caller text. Both static entry points show the panel through UIManager, then start the coroutine
 * on the shared GameRunner.CurrMainRunner through the static Instance. Every step is timed with
 * Time.unscaledTime or WaitForSecondsRealtime, so Time.timeScale does not affect the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReadyGoUI : BaseUI
{
    public const string UIName = "ReadyGoUI";

    /// <summary>
    /// Assigned in InitUI. ShowReady and ShowString dereference it right after ShowUI, so the panel
    /// has to be initialised by then.
    /// </summary>
    private static ReadyGoUI Instance;

    private RectTransform img_bg;

    private Text txt_title;

    /// <summary>
    /// Created only by the OnComplete getter. While it is null, the finished animation notifies
    /// nobody.
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    public ReadyGoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        img_bg = GetComponentByChild<RectTransform>("img_bg");
        txt_title = GetComponentByChild<Text>("txt_title");

        Instance = this;
    }

    public static void ShowReady()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);

        GameRunner.CurrMainRunner.StartCoroutine(Instance.Ready());
    }

    public IEnumerator Ready()
    {
        // Start state: the bar has zero height, and the title is set to its preferred width and
        // moved one full width left of x = 0. For example, a 300-wide title starts at x = -300.
        img_bg.sizeDelta = Vector2.zero;
        txt_title.text = "Ready";
        RectTransform titlerTF = txt_title.rectTransform;
        Vector2 sizeDeta = titlerTF.sizeDelta;
        sizeDeta.x = txt_title.preferredWidth;
        titlerTF.sizeDelta = sizeDeta;
        Vector2 anchoredPosition = titlerTF.anchoredPosition;
        anchoredPosition.x = -titlerTF.sizeDelta.x;
        titlerTF.anchoredPosition = anchoredPosition;
        float time = Time.unscaledTime;

        while (true)
        {
            Vector2 imgSizeDeta = img_bg.sizeDelta;
            // Mathf.Lerp clamps its fraction to 0..1, so the bar reaches 200 after 0.05 s while
            // the title needs 0.15 s. At 0.03 s the bar is 120 high and a 300-wide title sits at
            // -180. The exact == 0f test is reached because the clamped lerp returns 0 once 0.15 s
            // have passed.
            imgSizeDeta.y = Mathf.Lerp(0f, 200f, (Time.unscaledTime - time) / 0.05f);
            img_bg.sizeDelta = imgSizeDeta;

            anchoredPosition.x = Mathf.Lerp(-titlerTF.sizeDelta.x, 0f, (Time.unscaledTime - time) / 0.15f);
            titlerTF.anchoredPosition = anchoredPosition;
            if(anchoredPosition.x == 0f)
            {
                break;
            }
            // Advances one animation step per frame.
            yield return new WaitForEndOfFrame();
        }
        // "Ready" stays on screen for 1 s. Then "GO!" shows for 0.5 s before the exit starts.
        yield return new WaitForSecondsRealtime(1f);
        txt_title.text = "GO!";
        yield return new WaitForSecondsRealtime(0.5f);
        // The width is measured again after the text changes, so the exit distance uses the width
        // of "GO!".
        sizeDeta = titlerTF.sizeDelta;
        sizeDeta.x = txt_title.preferredWidth;
        titlerTF.sizeDelta = sizeDeta;

        time = Time.unscaledTime;
        // Exit target is the title width plus half the screen width. For example, 300 + 1080 * 0.5
        // = 840.
        float _x = titlerTF.sizeDelta.x + Screen.width * 0.5f;

        while (true)
        {
            Vector2 imgSizeDeta = img_bg.sizeDelta;
            // The bar now shrinks over 0.15 s, but the title reaches _x after 0.05 s. The loop
            // therefore ends on the bar height, with the title already at its target.
            imgSizeDeta.y = Mathf.Lerp(200f, 0, (Time.unscaledTime - time) / 0.15f);
            img_bg.sizeDelta = imgSizeDeta;
            if (imgSizeDeta.y == 0f)
            {
                break;
            }
            anchoredPosition.x = Mathf.Lerp(0f, _x,(Time.unscaledTime - time) / 0.05f);
            titlerTF.anchoredPosition = anchoredPosition;
            yield return new WaitForEndOfFrame();
        }
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher();
        }
    }

    public static void ShowString(string str)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);

        GameRunner.CurrMainRunner.StartCoroutine(Instance.FlyOut(str));
    }

    /// <summary>
    /// Same timeline as Ready, with a single caller-supplied text held for 1 s. It also waits a
    /// further 0.5 s after the exit before notifying OnComplete.
    /// </summary>
    public IEnumerator FlyOut(string str)
    {
        img_bg.sizeDelta = Vector2.zero;
        txt_title.text = str;
        RectTransform titlerTF = txt_title.rectTransform;
        Vector2 sizeDeta = titlerTF.sizeDelta;
        sizeDeta.x = txt_title.preferredWidth;
        titlerTF.sizeDelta = sizeDeta;
        Vector2 anchoredPosition = titlerTF.anchoredPosition;
        anchoredPosition.x = -titlerTF.sizeDelta.x;
        titlerTF.anchoredPosition = anchoredPosition;
        float time = Time.unscaledTime;

        while (true)
        {
            Vector2 imgSizeDeta = img_bg.sizeDelta;
            imgSizeDeta.y = Mathf.Lerp(0f, 200f, (Time.unscaledTime - time) / 0.05f);
            img_bg.sizeDelta = imgSizeDeta;

            anchoredPosition.x = Mathf.Lerp(-titlerTF.sizeDelta.x, 0f, (Time.unscaledTime - time) / 0.15f);
            titlerTF.anchoredPosition = anchoredPosition;
            if (anchoredPosition.x == 0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSecondsRealtime(1f);

        time = Time.unscaledTime;
        // Here the exit target adds the title width twice. A 300-wide title on a 1080-pixel screen
        // flies to 300 + 540 + 300 = 1140.
        float _x = titlerTF.sizeDelta.x + Screen.width * 0.5f + titlerTF.sizeDelta.x;

        while (true)
        {
            Vector2 imgSizeDeta = img_bg.sizeDelta;
            imgSizeDeta.y = Mathf.Lerp(200f, 0, (Time.unscaledTime - time) / 0.15f);
            img_bg.sizeDelta = imgSizeDeta;

            if (imgSizeDeta.y == 0f)
            {
                break;
            }

            anchoredPosition.x = Mathf.Lerp(0f, _x, (Time.unscaledTime - time) / 0.05f);
            titlerTF.anchoredPosition = anchoredPosition;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSecondsRealtime(0.5f);

        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher();
        }
    }

    public static EventDispatcher<EventData> OnComplete
    {
        // Created on first access and never cleared in this class, so listeners stay registered
        // across showings until removed elsewhere.
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }
}
