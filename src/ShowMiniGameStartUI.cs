/*
 * Shows a full-screen start message for 2.7 s of real time, then hides itself and fires OnHide.
 * Listeners are removed after each dispatch, so each subscription serves only one showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//开场动画
public class ShowMiniGameStartUI : BaseCustomUI
{
    private static ShowMiniGameStartUI Instance;
    private static EventDispatcher<EventData> onHideDispatcher;
    public new const string UIName = "ShowMiniGameStartUI";

    private Text txt;

    public static void ShowShowMiniGameStartUI()
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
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

    public ShowMiniGameStartUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt = transfrom.Find("bg").Find("GO!").Find("txt").GetComponent<Text>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt.text = configMgr.gameTextDic["17_9"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The auto-hide restarts each time the UI is shown.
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
        // An unscaled wait, so the intro still closes while the time scale is zero.
        yield return new WaitForSecondsRealtime(2.7f);
        UIManager.GetInstance().HideUI(UIName);
    }
}
