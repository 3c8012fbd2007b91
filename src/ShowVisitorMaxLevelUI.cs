/*
 * Shows a visitor that has reached its maximum level, on the black-screen layer, with the game
 * paused while it is open. The static entry point opens the panel and fills the icon, description
 * and name through Instance, which InitUI sets. The single button closes the panel. HideUI
 * notifies and then clears OnHide and sends PLAY_GAME.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class ShowVisitorMaxLevelUI : BaseCustomUI {
  private static ShowVisitorMaxLevelUI Instance;

  private Text txt_next;
  private Button btn;
  /// <summary>
  /// Needs InitUI to have run so Instance is set before SetData is called on it.
  /// </summary>
  public static void ShowShowVisitorMaxLevelUI (VisitorVO vVO)
  {
    BaseSingle<UIManager>.GetInstance ().ShowUI (UIName, UITools.BlackScreenLayer);
    Instance.SetData (vVO);
  }

  private Image img_icon;
  private Text txt_name;
  private Text txt_desc;

  private static EventDispatcher<EventData> onHideDispatcher;

  public static EventDispatcher<EventData> OnHide {
    get {
      if (onHideDispatcher == null) {
        onHideDispatcher = new EventDispatcher<EventData> ();
      }
      return onHideDispatcher;
    }
  }

  public const string UIName = "ShowVisitorMaxLevelUI";

  public ShowVisitorMaxLevelUI (GameObject _assets) : base (_assets)
  {
  }

  protected override void InitUI ()
  {
    base.InitUI ();

    txt_next = transfrom.Find ("txt_next").GetComponent<Text> ();
    btn = GetComponentByChild<Button> ("btn");
    txt_desc = GetComponentByChild<Text> ("txt_desc");
    txt_name = GetComponentByChild<Text> ("txt_name");
    img_icon = UIUtility.GetComponentByChild<Image> (GetComponentByChild<RectTransform> ("npcItem"), "img_icon");
    Instance = this;
  }

  protected override void RenderUIText ()
  {
    base.RenderUIText ();
    txt_next.text = configMgr.gameTextDic ["c_42"];
  }

  public override void ShowUI ()
  {
    base.ShowUI ();
    AddListener ();
    EventData ed = new EventData ("PAUSE_GAME");
    ed.SetParameter ("ui", this);
    ed.Send ();
    ed.CleanUp ();
  }


  public override void HideUI ()
  {
    base.HideUI ();
    RemoveListener ();

    // Listeners are told first and then all removed, so each subscription fires once, on the next
    // close.
    if (onHideDispatcher != null) {
      onHideDispatcher.Dispatcher (null);
      onHideDispatcher.RemoveAllListener ();
    }
    EventData ed = new EventData ("PLAY_GAME");
    ed.SetParameter ("ui", this);
    ed.Send ();
    ed.CleanUp ();
  }

  protected override void AddListener ()
  {
    // Removing first stops the handler from being registered twice across shows.
    RemoveListener ();
    btn.onClick.AddListener (OnBtnClickHnadle);
  }

  protected override void RemoveListener ()
  {
    btn.onClick.RemoveListener (OnBtnClickHnadle);
  }

  private void OnBtnClickHnadle ()
  {
    BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
  }

  private void SetData (VisitorVO vVO)
  {
    // The sprite is loaded from Resources by the visitor's icon name and then sized to its native
    // size.
    img_icon.sprite = Resources.Load<Sprite> ("Image/Npc/" + vVO.icon);
    img_icon.SetNativeSize ();
    txt_desc.text = vVO.lvMaxText;
    // Text 20_107 with "[name]" replaced by the visitor's name.
    string str = configMgr.gameTextDic ["20_107"].Replace ("[name]", vVO.name);
    txt_name.text = str;
  }
}
