/*
 * Shows a share panel with an option bar whose back button hides it. Two buttons notify OnSelect
 * listeners with a "type" parameter, but only when the WX app is reported installed; otherwise a
 * lock overlay is shown. The option bar is taken from a pool on ShowUI and returned on HideUI.
 * HideUI also removes every OnSelect listener, so callers must subscribe again each time they open
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareUI : BaseUI
{
    public const string UIName = "ShareUI";

    private GameObject content;
    private Button btn_wx;
    private Button btn_py;
    private CommonOptionBarUI opBarUI;

    private GameObject lockObj;

    private Button btn_wb;
    private GameObject lockWb;

    /// <summary>
    /// Created only by the OnSelect getter. While it is null, button presses dispatch nothing.
    /// </summary>
    private static EventDispatcher<EventData> onSelectDispatcher;

    public ShareUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        content = transfrom.Find("content").gameObject;
        Transform panel = content.transform.Find("panel");
        btn_py = panel.Find("btn_py").GetComponent<Button>();
        btn_wx = panel.Find("btn_wx").GetComponent<Button>();
        lockObj = panel.Find("lockObj").gameObject;

        btn_wb = panel.Find("btn_wb").GetComponent<Button>();
        lockWb = panel.Find("lockWb").gameObject;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
        // The lock overlay is shown exactly when the app is not installed.
        lockObj.SetActive(!BaseSingle<SDKManager>.GetInstance().IsWXAppInstalled);

        // Built once per showing. HideUI recycles it and sets it to null, so the next ShowUI
        // builds a fresh one, placed as the last sibling so it draws above the rest of content.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(content.transform);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip("想炫耀一下你的经营成果吗！");
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        if(onSelectDispatcher != null)
        {
            // Drops every subscriber when the panel closes, so listeners last for one showing
            // only.
            onSelectDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from registering the same handler twice.
        RemoveListener();

        btn_py.onClick.AddListener(OnBtnPYClickHandle);
        btn_wx.onClick.AddListener(OnBtnwXClickHandle);

        btn_wb.onClick.AddListener(OnBtnWbClickHandle);
    }
    protected override void RemoveListener()
    {
        btn_py.onClick.RemoveListener(OnBtnPYClickHandle);
        btn_wx.onClick.RemoveListener(OnBtnwXClickHandle);

        btn_wb.onClick.RemoveListener(OnBtnWbClickHandle);
    }

    private void OnBtnWbClickHandle()
    {
    }

    private void OnShareImageCompleteHandle(EventData e)
    {
        content.SetActive(true);
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    private void OnBtnPYClickHandle()
    {
        // Pressing the button does nothing when the app is not installed, even though the lock
        // overlay is then covering it.
        if (BaseSingle<SDKManager>.GetInstance().IsWXAppInstalled)
        {
            if (onSelectDispatcher != null)
            {
                EventData eventData = new EventData();
                // btn_py sends type 2 and btn_wx sends type 1. Listeners should read the value
                // during the call, because CleanUp is called on eventData as soon as Dispatcher
                // returns.
                eventData.SetParameter("type", 2);
                onSelectDispatcher.Dispatcher(eventData);
                eventData.CleanUp();
            }
        }
    }

    private void OnBtnwXClickHandle()
    {
        if (BaseSingle<SDKManager>.GetInstance().IsWXAppInstalled)
        {
            if (onSelectDispatcher != null)
            {
                EventData eventData = new EventData();
                eventData.SetParameter("type", 1);
                onSelectDispatcher.Dispatcher(eventData);
                eventData.CleanUp();
            }
        }
    }

    private void OnBtnBackClickHandle()
    {
        // Plays the click sound, then closes the panel through UIManager.
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    public static EventDispatcher<EventData> OnSelect
    {
        get
        {
            if (onSelectDispatcher == null)
            {
                onSelectDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectDispatcher;
        }
    }
}
