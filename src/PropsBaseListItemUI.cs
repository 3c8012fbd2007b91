/*
 * Base row for props lists. It holds the PropsVO it shows, loads that prop's icon and colored name
 * in SetData, and toggles a selection highlight. pVO is public, so list code can read which prop a
 * row shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsBaseListItemUI : CommonBaseListItemUI
{
    protected GameObject img_select;
    protected Image img_icon;
    protected Text txt_name;

    public PropsVO pVO;

    public PropsBaseListItemUI(object _assets) : base(_assets as GameObject)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_select = transfrom.Find("img_select").gameObject;
        img_icon = GetComponentByChild<Image>("img_icon");
        txt_name = GetComponentByChild<Text>("txt_name");
    }


    public override void SetData(BaseVO data)
    {
        // data must be a PropsVO, because pVO is used right after the cast.
        pVO = data as PropsVO;

        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
        img_icon.SetNativeSize();

        txt_name.text = pVO.ColorName;
    }

    public override void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }
}
