/*
 * Provides the buttons over the store floor view. The back button sends an ENTER_SCENE event
 * naming "StoreSC". Share opens ShareUI, and the player's choice hides these buttons, shows
 * shareCon, sends SHOW_SHARE_UI and starts a screenshot share. When SHARE_IMAGE_COMPLETE arrives,
 * the buttons come back and floor theme 999 is offered to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreViewFloorUI : BaseUI {
    public const string UIName = "StoreViewFloorUI";

    private Button btn_out;
    private Button btn_share;

    private GameObject shareCon;

    public StoreViewFloorUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();
        btn_out = GetComponentByChild<Button>("btn_out");
        btn_share = GetComponentByChild<Button>("btn_share");

        // shareCon is turned off on every show, so a new showing starts without the share overlay.
        shareCon = transfrom.Find("shareCon").gameObject;
    }
    public override void ShowUI() {
        base.ShowUI();

        AddListener();

        shareCon.SetActive(false);
    }

    public override void HideUI() {
        base.HideUI();

        RemoveListener();
    }

    protected override void AddListener() {
        RemoveListener();
        btn_out.onClick.AddListener(OnBtnBackClickHandle);
        btn_share.onClick.AddListener(OnBtnShareClickHandle);
    }

    protected override void RemoveListener() {
        btn_out.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_share.onClick.RemoveListener(OnBtnShareClickHandle);
    }

    //share
    private void OnBtnShareClickHandle() {
        BaseSingle<UIManager>.GetInstance().ShowUI("ShareUI");

        ShareUI.OnSelect.AddListener((EventData eda) => {
            BaseSingle<UIManager>.GetInstance().HideUI("ShareUI");
            int type = eda.GetParameter<int>("type");

            // Hiding both buttons and sending SHOW_SHARE_UI before ShareScreenshot removes the
            // buttons and StoreViewUI's selection highlight from the captured screen.
            shareCon.SetActive(true);
            btn_share.gameObject.SetActive(false);
            btn_out.gameObject.SetActive(false);

            eventMgr.Send("SHOW_SHARE_UI");
            eventMgr.AddListener("SHARE_IMAGE_COMPLETE", new EventDelegate(OnShareImageCompleteHandle));
            BaseSingle<SDKManager>.GetInstance().ShareScreenshot(type);
        });
    }

    private void OnShareImageCompleteHandle(EventData e) {
        // The listener removes itself, so each share completes once. The same event then restores
        // the buttons and highlight.
        eventMgr.RemoveListener("SHARE_IMAGE_COMPLETE", new EventDelegate(OnShareImageCompleteHandle));
        eventMgr.Send("HIDE_SHARE_UI");
        shareCon.SetActive(false);
        btn_share.gameObject.SetActive(true);
        btn_out.gameObject.SetActive(true);

        // The new-theme tip is shown only when AddFloorTheme returns true for theme 999.
        if (BaseSingle<OfficeManager>.GetInstance().AddFloorTheme(999)) {
            BaseSingle<OfficeManager>.GetInstance().ShowGetNewThemeTips(999);
        }
    }

    private void OnBtnBackClickHandle() {
        UITools.PlayBtnClickSFX();

        EventData eda = new EventData("ENTER_SCENE");
        eda.SetParameter("name", "StoreSC");

        eda.Send();
    }
}
