/*
 * Shows a visitor portrait. InitUI finds the nested image and the Button on it, and SetImage loads
 * a texture from Image/Npc, activates the image and sizes it natively.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisitorImageUI : BaseUI
{
    public static VisitorImageUI GetNewEntity()
    {
        return UITools.GetUIEntity<VisitorImageUI>("VisitorImageUI");
    }

    public Button btn;
    public RawImage img_icon;
    public GameObject img_backet;

    public VisitorImageUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        // The RawImage is the img child under img_icon, and the Button sits on that same object.
        img_icon = GetComponentByChild<RectTransform>("img_icon").GetComponentByChild<RawImage>("img");
        btn = img_icon.GetComponent<Button>();
        img_backet = transfrom.Find("img_backet").gameObject;
    }

    public void SetImage(string icon)
    {
        img_icon.texture = Resources.Load<Texture>("Image/Npc/" + icon);
        img_icon.gameObject.SetActive(true);
        img_icon.SetNativeSize();
    }

    public override void HideUI()
    {
        base.HideUI();
        // img_backet is hidden here, and SetImage does not reactivate it.
        img_backet.SetActive(false);
    }


}
