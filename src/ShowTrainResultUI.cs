/*
 * Shows a popup with the result of training a clerk on a textbook, then closes it by itself after
 * a countdown. The static entry point opens the panel through UIManager and fills it through
 * Instance, which InitUI sets. RenderPanel shows the success or fail subtree, puts the textbook
 * icon in its six slots and starts the runner. RunnerHandle counts down, notifies OnComplete
 * subscribers and hides the panel. HideUI returns the pooled clerk image, stops the runner and
 * clears OnComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ShowTrainResultUI : BaseCustomUI {
  private static ShowTrainResultUI Instance;

  /// <summary>
  /// Needs InitUI to have set Instance and ShowUI to have created clerkUI, because RenderPanel
  /// parents and fills that image.
  /// </summary>
  public static void ShowShowTrainResultUI (
      ClerkData clerk, TextbookVO tbVO, ResultType res, string str)
  {
    BaseSingle<UIManager>.GetInstance ().ShowUI (UIName, UITools.PopLayer);
    Instance.RenderPanel (clerk, tbVO, res, str);
  }

  private static EventDispatcher<EventData> onCompleteDispatcher;

  /// <summary>
  /// Built lazily, so the null checks in HideUI and RunnerHandle skip work when nobody has
  /// subscribed.
  /// </summary>
  public static EventDispatcher<EventData> OnComplete {
    get {
      if (onCompleteDispatcher == null) {
        onCompleteDispatcher = new EventDispatcher<EventData> ();
      }
      return onCompleteDispatcher;
    }
  }

  public const string UIName = "ShowTrainResultUI";
  private UnityEngine.UI.Text txt_1;
  private UnityEngine.UI.Text txt_2;

  private RectTransform success;
  private RectTransform fail;
  private ClerkImageUI clerkUI;
  private List<Image> bookSuccList;
  private List<Image> bookFailList;
  private Text txt_success;


  public ShowTrainResultUI (GameObject _assets) : base (_assets)
  {

  }

  protected override void InitUI ()
  {
    base.InitUI ();
    success = GetComponentByChild<RectTransform> ("Success");
    txt_1 = success.Find ("txt").GetComponent<Text> ();
    fail = GetComponentByChild<RectTransform> ("Fail");
    txt_2 = fail.Find ("txt").GetComponent<Text> ();

    bookSuccList = new List<Image> ();
    // Each subtree has slots textbook1 to textbook6 with an icon child, and these are collected in
    // order.
    for (int i = 1; i <= 6; i++) {
      bookSuccList.Add (UIUtility.GetComponentByChild<UnityEngine.UI.Image> (UIUtility.GetComponentByChild<RectTransform> (success, "textbook" + i), "icon"));
    }

    bookFailList = new List<Image> ();
    for (int i = 1; i <= 6; i++) {
      bookFailList.Add (UIUtility.GetComponentByChild<UnityEngine.UI.Image> (UIUtility.GetComponentByChild<RectTransform> (fail, "textbook" + i), "icon"));
    }

    txt_success = success.transform.Find ("txt_resault").GetComponent<Text> ();
    runner = new GameRunner (RunnerHandle, 0f, 0f);
    Instance = this;
  }

  protected override void RenderUIText ()
  {
    base.RenderUIText ();
    txt_1.text = configMgr.gameTextDic ["20_102"];
    txt_2.text = configMgr.gameTextDic ["20_103"];
  }

  public override void ShowUI ()
  {
    base.ShowUI ();
    // Taken from a pool on each show and given back in HideUI. RenderPanel later moves it under
    // the chosen subtree.
    clerkUI = ClerkImageUI.GetNewEntity ();
    clerkUI.SetParent (this.transfrom);
    clerkUI.transfrom.localScale = Vector3.one;
    clerkUI.transfrom.anchoredPosition = Vector3.zero;
    BaseSingle<MusicManager>.GetInstance ().PlayOneShotSoundEffect ("sfx_processing");
  }

  public override void HideUI ()
  {
    base.HideUI ();
    UITools.RecoveryUIEntity (clerkUI);
    clerkUI = null;
    runner.Stop ();
    if (onCompleteDispatcher != null) {
      // Removing every listener makes an OnComplete subscription last for one showing, so each
      // caller must subscribe again after calling ShowShowTrainResultUI.
      onCompleteDispatcher.RemoveAllListener ();
    }
  }

  private void RenderPanel (ClerkData clerk, TextbookVO tbVO, ResultType res, string str)
  {
    clerkUI.SetData (clerk);
    Sprite img = Resources.Load<Sprite> ("Image/ProductIcon/Textbook/" + tbVO.icon);
    List<Image> ab;
    if (res == ResultType.Success) {
      success.gameObject.SetActive (true);
      fail.gameObject.SetActive (false);

      txt_success.text = str;
      // Only the width is changed, set to the label's preferred width so it fits the new string.
      Vector2 v2 = txt_success.rectTransform.sizeDelta;
      v2.x = txt_success.preferredWidth;
      txt_success.rectTransform.sizeDelta = v2;

      clerkUI.SetParent (UIUtility.GetComponentByChild<RectTransform> (success, "ClerkImageUI"));
      ab = bookSuccList;
    } else {
      success.gameObject.SetActive (false);
      fail.gameObject.SetActive (true);
      clerkUI.SetParent (UIUtility.GetComponentByChild<RectTransform> (fail, "ClerkImageUI"));
      ab = bookFailList;
    }
    foreach (Image im in ab) {
        im.sprite = img;
    im.SetNativeSize();
    }
    // Reset after the re-parenting so the image sits on its new parent's anchor.
    clerkUI.transfrom.anchoredPosition = Vector3.zero;
    // Six seconds. At a steady 60 frames per second each tick takes off about 0.0167, so the panel
    // closes after roughly 360 frames.
    this.time = 6f;
    runner.Start ();
  }

  private float time;

  private GameRunner runner;

  private void RunnerHandle (float t)
  {
    // Unscaled time keeps the countdown going even when Time.timeScale is 0.
    time -= Time.unscaledDeltaTime;
    if (time <= 0f) {
      // Dispatched before the hide, because HideUI removes all OnComplete listeners.
      if (onCompleteDispatcher != null) {
        onCompleteDispatcher.Dispatcher (null);
      }
      BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
    }
  }
}
