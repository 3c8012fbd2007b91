/*
 * Drives one selectable effect slot. InitUI binds the slot's child widgets. SetData switches it to
 * an open slot with a label and count, SetNull to a locked slot with a forbid mark, and SetSelect
 * toggles its highlight. Button clicks reach listeners only through the lazily created OnClick
 * dispatcher, and the button handler is attached while the slot is shown and detached when it is
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;




/// <summary>
/// 通用的选择效果描述UI格子
/// </summary> 
public class CommonModCaseEffItemUI : BaseUI
{
    protected EventDispatcher<EventData /*void */> onClickDispatcher;//点击事件
    /// <summary>
    /// Created on first access, so a slot that nobody subscribes to never allocates a dispatcher,
    /// and OnBtnClickHandle drops its clicks.
    /// </summary>
    public EventDispatcher<EventData /*void */> OnClick {
        get {
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    public CommonModCaseEffItemUI(GameObject _assets) : base(_assets) { }

    private GameObject select;
    private Text txt_content;//标准名称
    private Text txt_num;//数量
    private Image img_forbid;
    private Button btn;
    protected override void InitUI() {
        base.InitUI();
        select = transfrom.Find("select").gameObject;
        txt_content = GetComponentByChild<Text>("txt_content");
        txt_num = GetComponentByChild<Text>("txt_num");
        img_forbid = GetComponentByChild<Image>("img_forbid");
        btn = gameObject.GetComponent<Button>();
    }

    /// <summary>
    /// Zero-based position assigned by the owning panel; nothing in this class reads it.
    /// </summary>
    public int index;
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(string name) {
        txt_content.text = name;
        img_forbid.gameObject.SetActive(false);
        txt_num.gameObject.SetActive(true);
        btn.interactable = true;
    }

    /// <summary>
    /// Locked state: the button is made non-interactable so no click event can fire, and the
    /// content shows a red placeholder instead of a label.
    /// </summary>
    public void SetNull() {
        img_forbid.gameObject.SetActive(true);
        txt_num.gameObject.SetActive(false);
        txt_content.text = "<color=#ff0000>--</color>";
        btn.interactable = false;
    }

    public void SetSelect(bool boo) {
        select.SetActive(boo);
    }


    public override void ShowUI() {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener() {
        // Removing first means a second ShowUI without a HideUI in between does not register the
        // handler twice, which would dispatch each click twice.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener() {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle() {
        if (onClickDispatcher != null) {
            // The event carries no payload, so subscribers must know which slot fired from their
            // own closure.
            onClickDispatcher.Dispatcher(null);
        }
    }
}
