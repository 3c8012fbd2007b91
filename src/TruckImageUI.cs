/*
 * Shows a vehicle picture: SetAssets loads the named texture from Image/Vehicle into img_icon and
 * resizes it to the texture's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class TruckImageUI : BaseUI
{
    private RawImage img_icon;

    public static TruckImageUI GetNewEntity()
    {
        return UITools.GetUIEntity<TruckImageUI>("TruckImageUI");
    }
    public TruckImageUI(GameObject _assets)
        : base(_assets)
    {
    }
    protected override void InitUI()
    {
        base.InitUI();
        img_icon = GetComponentByChild<RawImage>("img_icon");
    }

    public void SetAssets(string str)
    {
        img_icon.texture = Resources.Load<Texture>("Image/Vehicle/" + str);
        img_icon.SetNativeSize();
    }
}
