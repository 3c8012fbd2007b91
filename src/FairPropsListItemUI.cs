/*
 * One selectable row in the fair props list, showing the prop's name, a score, a heat indicator,
 * an icon and an optional combo badge. SetData stores the FairPropsInfoData in the public fpiDA
 * field, which the owning list reads back for selection and combo lookup. HideUI clears that
 * field, so a hidden row carries no data. SetSelect toggles the highlight, and SetCombo shows,
 * hides or restyles the badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairPropsListItemUI : BaseUI
{
    public static FairPropsListItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<FairPropsListItemUI>("FairPropsListItemUI");
    }

    public Button btn;

    private GameObject img_select;
    private Text txt_name;
    private Text txt_score;
    private PopProcessUI popUI;
    private Image img_combo;
    private Image img_icon;
    private Image icon_effType;

    public FairPropsInfoData fpiDA;

    public FairPropsListItemUI(object _assets) : base(_assets as GameObject)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        // btn is public so the owning list can attach its own click handler.
        btn = base.gameObject.GetComponent<Button>();
        img_select = transfrom.Find("img_select").gameObject;
        txt_name = transfrom.Find("txt_name").GetComponent<Text>();
        txt_score = transfrom.Find("txt_score").GetComponent<Text>();
        img_combo = transfrom.Find("img_combo").GetComponent<Image>();
        img_icon = transfrom.Find("img_icon").GetComponent<Image>();
        // icon_effType is a child of img_combo, so it shows and hides together with the combo
        // badge.
        icon_effType = img_combo.transform.Find("icon_effType").GetComponent<Image>();

        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);

        // Rows start unselected; the owner turns the highlight on through SetSelect.
        img_select.SetActive(false);
    }

    public override void HideUI()
    {
        base.HideUI();

        // The owning list checks fpiDA != null in its click handler, so clearing it here makes
        // clicks on hidden rows do nothing.
        fpiDA = null;
    }

    public void SetData(FairPropsInfoData _fpiDA)
    {
        fpiDA = _fpiDA;
        txt_name.text = fpiDA.pVO.ColorName;
        // The score is price minus cost; for example, price 50 and cost 30 show "20". Joining with
        // "" turns the int into text.
        txt_score.text = "" + (fpiDA.pVO.price - fpiDA.pVO.cost);
        popUI.SetPop(fpiDA.pVO.heat);
        // The sprite is loaded by name from Resources under Image/Props, and SetNativeSize then
        // sizes the image to match the sprite.
        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + fpiDA.pVO.icon);
        img_icon.SetNativeSize();
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

    public void SetCombo(PropsComboVO pcVO)
    {
        if (pcVO == null)
        {
            img_combo.gameObject.SetActive(false);
        }
        else
        {
            img_combo.gameObject.SetActive(true);
            // A combo of exactly two ids uses the combo1 sprite with the blink animation off. Any
            // other count uses combo2 with the blink on.
            if (pcVO.comboIDList.Count == 2)
            {
                img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo1");
                img_combo.transform.Find("ani_Blink").gameObject.SetActive(false);
            }
            else
            {
                img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo2");
                img_combo.transform.Find("ani_Blink").gameObject.SetActive(true);
            }
            // The file name of the effect-type icon comes from the combo's effect.
            icon_effType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + pcVO.effect.GetComboEffectIcon());
        }
    }
}
