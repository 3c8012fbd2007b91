/*
 * Runs the entity info popup, which switches between a visitor panel and a clerk panel. StartStore
 * subscribes to SHOW_STORE_ENTITY_INFO and the close button, and StopStore undoes both. When the
 * event arrives, the window shows itself and routes the event's "data" parameter by runtime type
 * to the matching child panel. SetShowInfoUI keeps at most one child visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreEntityInfoUI : BaseUI
{
    UnityEngine.UI.Button btn_close;
    public StoreEntityInfoUI(GameObject _assets) : base(_assets)
    {
        
    }

    protected override void InitUI()
    {
        base.InitUI();
        Transform panel = transfrom.Find("panel");
        btn_close = panel.Find("btn_close").GetComponent<Button>();
        // Both child panels start hidden and get this window as host, so the visitor panel can
        // close the whole window when its visitor is cleaned up.
        svEtyInfoUI = new StoreVisitorEntityInfoUI(panel.Find("visitorInfo").gameObject, this);
        svEtyInfoUI.HideUI();
        clerkInfoUI = new StoreClerkEntityInfoUI(panel.Find("clerkInfo").gameObject, this);
        clerkInfoUI.HideUI();
    }

    StoreVisitorEntityInfoUI svEtyInfoUI;
    StoreClerkEntityInfoUI clerkInfoUI;

    public override void HideUI()
    {
        base.HideUI();
        // The visitor panel drops its event subscriptions in its own HideUI, so hiding the active
        // child matters. Clearing currUI lets the next SetShowInfoUI show a panel again.
        if(null != currUI)
        {
            currUI.HideUI();
            currUI = null;
        }
    }

    public void StartStore()
    {
        EventManager.GetInstance().AddListener("SHOW_STORE_ENTITY_INFO", OnShowStoreEtyInfoHandle);
        btn_close.onClick.AddListener(OnBtnCloseClickHandle);
    }
    public void StopStore()
    {
        HideUI();
        EventManager.GetInstance().RemoveListener("SHOW_STORE_ENTITY_INFO", OnShowStoreEtyInfoHandle);
        btn_close.onClick.RemoveListener(OnBtnCloseClickHandle);
    }

    public void CloseStore()
    {
        HideUI();
    }

    private void OnBtnCloseClickHandle()
    {
        UITools.PlayBtnClickSFX();
        HideUI();
    }

    private void OnShowStoreEtyInfoHandle(EventData e)
    {
        ShowUI();
        BaseVO data = e.GetParameter<BaseVO>("data");
        // Data of any other type shows the window but leaves the child panel unchanged.
        if(data is StoreVisitorEntityData)
        {
            StoreVisitorEntityData casterEtyDA = data as StoreVisitorEntityData;
            svEtyInfoUI.SetData(casterEtyDA);
            SetShowInfoUI(svEtyInfoUI);
        }
        else if(data is ClerkData)
        {
            ClerkData clerkDA = data as ClerkData;
            clerkInfoUI.SetData(clerkDA);
            SetShowInfoUI(clerkInfoUI);
        }
    }

    BaseUI currUI;
    private void SetShowInfoUI(BaseUI ui)
    {
        // Asking for the panel that is already current does nothing, so it is not hidden and
        // re-shown.
        if(currUI != ui)
        {
            if(null != currUI)
            {
                currUI.HideUI();
            }
            currUI = ui;
            if(null != currUI)
            {
                currUI.ShowUI();
            }
        }
    }
}
