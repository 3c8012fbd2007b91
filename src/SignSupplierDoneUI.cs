/*
 * Announces a newly signed supplier in two steps: first a conversation, then this confirm panel.
 * The static entry point opens ConversationUI with id 108. Only when that conversation hides does
 * it show this panel and fill it with the supplier through Instance. ShowUI takes a pooled NPC
 * head and HideUI returns it. Confirming hides the panel and then notifies OnConfirm subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignSupplierDoneUI: BaseCustomUI
{
  private static SignSupplierDoneUI Instance;

  public static void ShowSignSupplierDoneUI (SupplierVO supplierVO)
  {
    ConversationUI.ShowConversationUI (supplierVO, 108);
    // The panel is opened from this callback, so it appears only after the conversation closes.
    // RenderPanel runs after ShowUI, which is where npcUI is created.
    ConversationUI.OnHide.AddListener ((eda2) => {
      BaseSingle<UIManager>.GetInstance ().ShowUI(UIName);
      Instance.RenderPanel (supplierVO);
    });
  }

  private static EventDispatcher<EventData> onConfirmDispatcher;

  public static EventDispatcher<EventData> OnConfirm {
    get {
      if (onConfirmDispatcher == null) {
        onConfirmDispatcher = new EventDispatcher<EventData> ();
      }
      return onConfirmDispatcher;
    }
  }

  public const string UIName = "SignSupplierDoneUI";

  private UnityEngine.UI.Text txt_title;
  private UnityEngine.UI.Text txt_desc;
  private UnityEngine.UI.Button btn_confirm;

  private UnityEngine.UI.Text txt_name;
  private Transform npcCon;

  private NpcHeadItemUI npcUI;

  public SignSupplierDoneUI(GameObject _assets):base(_assets)
  {
  }

  protected override void InitUI ()
  {
    base.InitUI ();
    RectTransform panel = GetComponentByChild<RectTransform> ("panel");
    txt_title = panel.Find ("txt_title").GetComponent<Text> ();
    txt_desc = panel.Find ("pnl_content").Find ("ani_mask").Find ("txt_desc").GetComponent<Text> ();
    btn_confirm = UIUtility.GetComponentByChild<Button> (panel, "btn_confirm");

    txt_name = UIUtility.GetComponentByChild<Text> (panel, "txt_name");
    npcCon = panel.Find ("NPC");

    Instance = this;
  }

  protected override void RenderUIText ()
  {
    base.RenderUIText ();
    txt_title.text = configMgr.gameTextDic ["20_108"];
    txt_desc.text = configMgr.gameTextDic ["20_109"];
    btn_confirm.transform.Find ("Text").GetComponent<Text> ().text = configMgr.gameTextDic ["b_2"];
  }

  public override void ShowUI ()
  {
    base.ShowUI ();
    npcUI = NpcHeadItemUI.GetNewEntity ();
    npcUI.SetParent (npcCon);
    npcUI.transfrom.localScale = Vector3.one;
    npcUI.transfrom.anchoredPosition = Vector3.zero;
    // Called on every show, before RenderPanel supplies the supplier data.
    npcUI.SetNew ();
    BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect ("sfx_done2");
    AddListener ();
  }

  public override void HideUI ()
  {
    base.HideUI ();
    RemoveListener ();
    // The null check keeps HideUI from returning an entity that was never taken or was already
    // given back.
    if (npcUI != null) {
      UITools.RecoveryUIEntity (npcUI);
      npcUI = null;
    }
  }

  protected override void AddListener ()
  {
    // Removing first means the handler is never registered twice.
    RemoveListener ();
    btn_confirm.onClick.AddListener (OnBtnConfirmClickHandle);
  }

  protected override void RemoveListener ()
  {
    btn_confirm.onClick.RemoveListener (OnBtnConfirmClickHandle);
  }

  private void OnBtnConfirmClickHandle ()
  {
    UITools.PlayBtnClickSFX ();
    BaseSingle<UIManager>.GetInstance ().HideUI (SignSupplierDoneUI.UIName);
    if (onConfirmDispatcher != null) {
      onConfirmDispatcher.Dispatcher (null);
    }
  }

  public void RenderPanel (SupplierVO supplierVO)
  {
    // npcUI must exist, so this depends on ShowUI having run first.
    npcUI.SetData (supplierVO);
    txt_name.text = supplierVO.npcName;
  }
}
