/*
 * Fills one props cell. With isUnlock it shows the props icon from ConfigManager and either the
 * coloured name (isShow) or the plain name in grey. Without isUnlock it shows only the locked
 * marker and ???.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupplierFreePropsItemUI : BaseUI {
    private Text txt_name;
    private Image icon_props;
    private GameObject txt_unlock;

    public SupplierFreePropsItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();

        this.txt_name = GetComponentByChild<Text>("txt_name");
        this.icon_props = transfrom.Find("item").Find("icon_props").GetComponent<Image>();
        this.txt_unlock = transfrom.Find("item").Find("txt_unlock").gameObject;
    }

    /// <summary>
    /// isShow is read only when isUnlock is true.
    /// </summary>
    public void SetData(int id,bool isUnlock,bool isShow) {
        if (isUnlock) {
            var pVO = ConfigManager.GetInstance().GetPropsVO(id);
            this.icon_props.gameObject.SetActive(true);
            this.txt_unlock.SetActive(false);
            this.icon_props.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
            this.icon_props.SetNativeSize();
            if (isShow) {
                this.txt_name.text = pVO.ColorName;
            } else {
                this.txt_name.text = "<color=#aaaaaa>" + pVO.name + "</color>";
            }
        } else {
            this.icon_props.gameObject.SetActive(false);
            this.txt_unlock.SetActive(true);
            this.txt_name.text = "???";
        }
    }
}
