/*
 * Shows a full-screen win or lose message after a mini-game, then hides itself after 1.2 s of real
 * time. Hiding fires OnHide and then removes all of its listeners, so callers must subscribe again
 * for each showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//最后猜中猜输出现页面
public class ShowMiniGameResaultUI : BaseCustomUI
{
    private static ShowMiniGameResaultUI Instance;
    private static EventDispatcher<EventData> onHideDispatcher;
    public new const string UIName = "ShowMiniGameResaultUI";

    private Text win;
    private Text lose;

    public static void ShowMiniGameWin()
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        // Both messages live in one view; each call makes exactly one of them visible.
        Instance.win.gameObject.SetActive(true);
        Instance.lose.gameObject.SetActive(false);
    }
    public static void ShowMiniGameLose()
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.win.gameObject.SetActive(false);
        Instance.lose.gameObject.SetActive(true);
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

    public ShowMiniGameResaultUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        var bg = GetComponentByChild<RectTransform>("bg");
        win = bg.Find("win").GetComponent<Text>();
        lose = bg.Find("lose").GetComponent<Text>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
       win.text = configMgr.gameTextDic["17_7"];
        lose.text = configMgr.gameTextDic["17_8"];

    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Runs the auto-hide on the shared main runner, since this UI has none of its own.
        GameRunner.CurrMainRunner.StartCoroutine(Runner());
    }

    public override void HideUI()
    {
        base.HideUI();
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    private IEnumerator Runner()
    {
        // A real-time wait still ends when the game's time scale is zero.
        yield return new WaitForSecondsRealtime(1.2f);
        UIManager.GetInstance().HideUI(UIName);
    }
}
