/*
 * Shows one prop's sales progress toward a target as an icon, a fill bar, a count/target text and
 * a check mark once the target is met. SetData fills the widgets. ShowUI attaches the click
 * handler, and HideUI detaches it and drops the data. A click hides this row and opens the store
 * props info panel. The row is re-activated when that panel raises its hide event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProjectSellPropsItem : BaseUI
{
    public Button btn;
    private Image icon_props;
    private Image progress;
    private Text txt_target;
    private GameObject tog_checkMark;

    public StorePropsInfoData spiDA;

    public ProjectSellPropsItem(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();
        icon_props = GetComponentByChild<Image>("icon_props");
        progress = transfrom.Find("sld").Find("progress").GetComponent<Image>();
        txt_target = GetComponentByChild<Text>("txt_target");
        tog_checkMark = transfrom.Find("tog_checkMark").gameObject;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        spiDA = null;
    }

    #region 事件处理
    protected override void AddListener()
    {
        // Removing first means repeated ShowUI calls leave exactly one handler on the button.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle()
    {
        // Rows hidden by HideUI have no data, so a click on them does nothing.
        if (spiDA != null)
        {
            gameObject.SetActive(false);
            StorePropsInfoUI.ShowPropsInfoUI(spiDA, false, null);
            // The row stays inactive until the info panel reports that it has hidden.
            StorePropsInfoUI.OnHide.AddListener((e) => { gameObject.SetActive(true); });
        }
    }
    #endregion

    /// <summary>
    /// _spiDA must be non-null, because its fields are read at once for the icon, the bar and the
    /// text.
    /// </summary>
    public void SetData(StorePropsInfoData _spiDA, int targetCount)
    {
        spiDA = _spiDA;
        icon_props.sprite = Resources.Load<Sprite>("Image/Props/" + spiDA.pVO.icon);
        // This uses float division, so 3 sold against a target of 5 gives 0.6. Unity clamps
        // fillAmount to 0..1, so 7 of 5 shows a full bar.
        progress.fillAmount = (float)spiDA.totalSaleCount / (float)targetCount;
        txt_target.text = "<color=#ffffff>" + spiDA.totalSaleCount + "</color>/" + targetCount;
        // The check mark appears at or above the target, so 5/5 shows it and 4/5 does not.
        tog_checkMark.SetActive(spiDA.totalSaleCount >= targetCount);
    }
}
