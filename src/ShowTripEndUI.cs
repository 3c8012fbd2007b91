/*
 * Shows the end-of-trip popup for the current team trip and waits for the player to confirm it.
 * ShowUI takes a pooled clerk image, wires the button, fills the text and leader from
 * GameManager's station travel data, and sends PAUSE_GAME. HideUI returns the image and sends
 * PLAY_GAME. Confirming hides the panel and then notifies OnConfirm subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class ShowTripEndUI : BaseCustomUI {
  private static ShowTripEndUI Instance;

  public static void ShowShowTripEndUI ()
  {
    BaseSingle<UIManager>.GetInstance ().ShowUI (UIName, UITools.PopLayer);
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

  public const string UIName = "ShowTripEndUI";

  private UnityEngine.UI.Text txt_title;
  private TalkUI talkUI;
  private UnityEngine.UI.Button btn_confirm;
  private UnityEngine.UI.Text txt_content;
  private Transform clerkCon;

  private ClerkImageUI clerkUI;

  public ShowTripEndUI (GameObject _assets) : base (_assets)
  {
  }

  protected override void InitUI ()
  {
    base.InitUI ();
    RectTransform panel = GetComponentByChild<RectTransform> ("panel");
    txt_title = panel.Find ("txt_title").GetComponent<Text> ();
    talkUI = new TalkUI (panel.Find ("TalkUI").gameObject);
    btn_confirm = UIUtility.GetComponentByChild<UnityEngine.UI.Button> (panel, "btn_confirm");
    txt_content = panel.Find ("pnl_content").Find ("ani_mask").Find ("txt_content").GetComponent<Text> ();


    // Container under which ShowUI parents each pooled clerk image.
    clerkCon = panel.Find ("ClerkImageUI");

    Instance = this;
  }

  protected override void RenderUIText ()
  {
    base.RenderUIText ();
    txt_title.text = configMgr.gameTextDic ["20_104"];
    btn_confirm.transform.Find ("Text").GetComponent<Text> ().text = configMgr.gameTextDic ["b_2"];
    talkUI.SetTalkString (configMgr.gameTextDic ["20_106"]);
  }

  public override void ShowUI ()
  {
    base.ShowUI ();
    // Must be created before RenderPanel below, which calls SetData on it.
    clerkUI = ClerkImageUI.GetNewEntity ();
    clerkUI.SetParent (clerkCon);
    clerkUI.transfrom.localScale = Vector3.one;
    clerkUI.transfrom.anchoredPosition = Vector3.zero;
    AddListener ();
    RenderPanel ();
    BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect ("sfx_done2");
    // The pause event carries this panel as "ui", and HideUI sends the matching PLAY_GAME with the
    // same parameter.
    EventData ed = new EventData ("PAUSE_GAME");
    ed.SetParameter ("ui", this);
    ed.Send ();
    ed.CleanUp ();
  }

  public override void HideUI ()
  {
    base.HideUI ();
    UITools.RecoveryUIEntity (clerkUI);
    clerkUI = null;
    RemoveListener ();

    EventData ed = new EventData ("PLAY_GAME");
    ed.SetParameter ("ui", this);
    ed.Send ();
    ed.CleanUp ();
  }

  protected override void AddListener ()
  {
    // Removing first means repeated shows never leave the click handler registered twice.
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
    // The panel is hidden, and the game told to resume, before OnConfirm subscribers run.
    BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
    if (onConfirmDispatcher != null) {
      onConfirmDispatcher.Dispatcher (null);
    }
  }

  public void RenderPanel ()
  {
    TeamtravelData ttDA = BaseSingle<GameManager>.GetInstance ().GameStation.travelDA;
    // Replaces the "[name]" placeholder in text 20_105 with the trip's destination name.
    string str = configMgr.gameTextDic ["20_105"].Replace ("[name]", ttDA.siVO.destinationName);
    txt_content.text = str;
    // The clerk image shows the clerk whose id is the trip's leaderId.
    ClerkData cDA = BaseSingle<GameManager>.GetInstance ().GetClerk (ttDA.leaderId);
    clerkUI.SetData (cDA);
  }
}
