/*
 * Draws one slot of the DIY combination panel. InitUI finds the child widgets by name and hides
 * the selection frame. SetData(-1) shows the empty placeholder: background on, text "19_8", no
 * icon, no cancel button. Any other ID loads that prop's config and shows its ColorName and icon
 * sprite, with the cancel button visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsShelfRegisterDiyItemUI : BaseCustomUI
{
    GameObject bg;
    Image icon_props;
    public Button btn_cancel;
    Text txt_name;
    public Button btn;
    GameObject select;

    /// <summary>
    /// Position of this slot in the owning panel's ID list, fixed when the slot is built.
    /// </summary>
    public int index;

    /// <summary>
    /// Prop ID shown in the slot; -1 means empty, and the owner reads it to decide what a click
    /// does.
    /// </summary>
    public int pID;

    public PropsShelfRegisterDiyItemUI(GameObject _assets, int _index) : base(_assets)
    {
        this.index = _index;
    }

    protected override void InitUI()
    {
        base.InitUI();
        this.bg = transfrom.Find("bg").gameObject;
        this.icon_props = transfrom.Find("icon_props").GetComponent<Image>();
        this.btn_cancel = transfrom.Find("btn_cancel").GetComponent<Button>();

        this.txt_name = transfrom.Find("txt_name").GetComponent<Text>();
        this.btn = this.gameObject.GetComponent<Button>();

        this.select = transfrom.Find("CommonSelect").gameObject;
        this.select.SetActive(false);


    }

    public void SetData(int _pID)
    {
        this.pID = _pID;
        if (_pID == -1)
        {
            this.btn_cancel.gameObject.SetActive(false);
            txt_name.text = configMgr.gameTextDic["19_8"];
            bg.SetActive(true);
            icon_props.gameObject.SetActive(false);
        }
        else
        {
            PropsVO pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(_pID);
            this.btn_cancel.gameObject.SetActive(true);
            // A null ColorName is shown as an empty string rather than passed to the text field.
            txt_name.text = pVO.ColorName == null ? "" : pVO.ColorName;
            bg.SetActive(false);
            icon_props.gameObject.SetActive(true);
            icon_props.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
            icon_props.SetNativeSize();
        }

    }

    public void SetSelect(bool boo)
    {
        select.SetActive(boo);
    }
}
