/*
 * Fills one list row from a ClerkData record. InitUI caches the row's child widgets through
 * InitClerkItemUI, and SetData then uses them to set the head sprite, the name, the star-level
 * prefab and an optional mood icon. SetSelect shows or hides the highlight, so both need InitUI to
 * have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClerkBaseListItemUI : CommonBaseListItemUI {
  public ClerkData clerkDA;
  protected GameObject img_select;
  protected RectTransform starCon;
  protected Image img_head;
  protected Text txt_name;
  protected Image img_mood;
  protected GameObject clerkLvObj;

  public ClerkBaseListItemUI(object _assets) : base(_assets as GameObject) { }

  protected override void InitUI() {
    base.InitUI();
    InitClerkItemUI();
  }

  /// <summary>
  /// 初始化家政基础UI
  /// </summary>
  protected virtual void InitClerkItemUI() {
    img_select = transfrom.Find("img_select").gameObject;
    img_head = UIUtility.GetComponentByChild<Image>(GetComponentByChild<RectTransform>("item"), "img_head");
    txt_name = GetComponentByChild<Text>("txt_name");
    starCon = UIUtility.GetComponentByChild<RectTransform>(txt_name.transform, "starCon");
    img_mood = GetComponentByChild<Image>("img_mood");
  }

  public override void SetData(BaseVO data) {
    // Callers must pass a ClerkData, because the as-cast gives null for any other type.
    clerkDA = data as ClerkData;
    img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
    img_head.SetNativeSize();

    txt_name.text = clerkDA.ColorName;
    
    // Sets the name rect to exactly the width its text needs.
    Vector2 size = txt_name.rectTransform.sizeDelta;
    size.x = txt_name.preferredWidth;
    txt_name.rectTransform.sizeDelta = size;

    // Destroys the previous star object so a reused row keeps only one.
    if (clerkLvObj != null) {
      GameObject.DestroyImmediate(clerkLvObj);
    }
    // Prefab follows the level, e.g. lv 3 loads "UI/StarCon/StarConLv3_list".
    clerkLvObj= GameObject.Instantiate(Resources.Load<GameObject>("UI/StarCon/StarConLv" + clerkDA.lv + "_list"));

    // SetParent keeps world position by default, so the position and scale are set again
    // afterwards.
    clerkLvObj.transform.SetParent(starCon);
    (clerkLvObj.transform as RectTransform).anchoredPosition =new Vector2(0, 66);
    clerkLvObj.transform.localScale = Vector3.one;
    Image[] ims = clerkLvObj.GetComponentsInChildren<Image>();
    // Loaded once and shared by every child named "star".
    Sprite sprite = Resources.Load<Sprite>(("Image/Frame/star" + clerkDA.EduLevel));
    foreach (Image img in ims) {
      if (img.name == "star") {
        img.sprite = sprite;
      } else if (img.name == "crown") {
        img.sprite = Resources.Load<Sprite>("Image/Frame/crown" + clerkDA.EduLevel);
      }
    }
    if (img_mood != null) {
      img_mood.sprite = Resources.Load<Sprite>("Image/Icon/" + clerkDA.MoodIcon);
    }
  }

  public override void SetSelect(bool boo) {
    img_select.SetActive(boo);
  }
}
